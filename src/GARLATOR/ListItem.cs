namespace GARLATOR
{
	// ListBoxEx with integrated sort
	// Dependend on sorted items
	class ListItem
	{
		private string _text  = "";
		private string _value = "";

		/// <summary>
		///		Creates a new <see cref="ListItem"/> instance.
		/// </summary>
		public ListItem(string text, string value)
		{
			_text = text;
			_value = value;
		}

		/// <summary>
		///		Creates a new <see cref="ListItem"/> instance.
		/// </summary>
		public ListItem(string text)
		{
			_text = text;
		}
		
		/// <summary>
		/// Displayed text on ListBoxEx
		/// </summary>
		public string Text 
		{
			get { return _text; } 
			set { _text = value; } 
		}

		/// <summary>
		/// Underlaying value on GARLATOR
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Localizable(true)]
		public string Value 
		{
			get { return _value; }
			set { _value = value; }
		}

		/// <summary>
		/// List controls show ToString, so the Text is what is displayed.
		/// </summary>
		public override string ToString() 
		{
			return Text;
		}
	}

}
