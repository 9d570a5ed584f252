namespace Webtid_Install
{
	partial class ConnStrFm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tbOdbc = new System.Windows.Forms.TextBox();
			this.tbOdbcRes = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.rb32 = new System.Windows.Forms.RadioButton();
			this.rb64 = new System.Windows.Forms.RadioButton();
			this.rbSql = new System.Windows.Forms.RadioButton();
			this.tbDataPath = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbCompany = new System.Windows.Forms.TextBox();
			this.cbCompany = new System.Windows.Forms.CheckBox();
			this.cmbCompany = new System.Windows.Forms.ComboBox();
			this.toolTipConnStr = new System.Windows.Forms.ToolTip( this.components );
			this.tbScanLev = new System.Windows.Forms.TextBox();
			this.tbIntern = new System.Windows.Forms.TextBox();
			this.tbExtern = new System.Windows.Forms.TextBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnDataPath = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.menyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.väljKatalogFörDATAPATHToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.angeExempelFörFTPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.visaDiverseExempelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.kopieraTillKlippbordetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.kopieraTillNyttFöretagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.raderaFöretagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point( 19, 96 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 37, 13 );
			this.label1.TabIndex = 0;
			this.label1.Text = "ODBC";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point( 19, 127 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 65, 13 );
			this.label2.TabIndex = 1;
			this.label2.Text = "ODBC_RES";
			// 
			// tbOdbc
			// 
			this.tbOdbc.Location = new System.Drawing.Point( 119, 94 );
			this.tbOdbc.Name = "tbOdbc";
			this.tbOdbc.Size = new System.Drawing.Size( 672, 20 );
			this.tbOdbc.TabIndex = 6;
			this.toolTipConnStr.SetToolTip( this.tbOdbc, "Anslutningssträng för vald databas." );
			this.tbOdbc.TextChanged += new System.EventHandler( this.tbOdbc_TextChanged );
			// 
			// tbOdbcRes
			// 
			this.tbOdbcRes.Location = new System.Drawing.Point( 119, 125 );
			this.tbOdbcRes.Name = "tbOdbcRes";
			this.tbOdbcRes.Size = new System.Drawing.Size( 672, 20 );
			this.tbOdbcRes.TabIndex = 7;
			this.toolTipConnStr.SetToolTip( this.tbOdbcRes, "Anslutningssträng för vald databas. \r\n\r\nOm SQL: sätt samma som för ODBC." );
			this.tbOdbcRes.TextChanged += new System.EventHandler( this.tbOdbcRes_TextChanged );
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOK.Location = new System.Drawing.Point( 830, 9 );
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size( 97, 42 );
			this.btnOK.TabIndex = 12;
			this.btnOK.Text = "&Spara && Stäng";
			this.toolTipConnStr.SetToolTip( this.btnOK, "Sparar den aktuella uppsättningen. \r\nStänger sedan dialogen/fönstret." );
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler( this.btnOK_Click );
			// 
			// rb32
			// 
			this.rb32.AutoSize = true;
			this.rb32.Location = new System.Drawing.Point( 119, 60 );
			this.rb32.Name = "rb32";
			this.rb32.Size = new System.Drawing.Size( 89, 17 );
			this.rb32.TabIndex = 3;
			this.rb32.TabStop = true;
			this.rb32.Text = "Access 32-bit";
			this.toolTipConnStr.SetToolTip( this.rb32, "Välj Databas-typ" );
			this.rb32.UseVisualStyleBackColor = true;
			this.rb32.CheckedChanged += new System.EventHandler( this.rb32_CheckedChanged );
			this.rb32.Click += new System.EventHandler( this.rb32_Click );
			// 
			// rb64
			// 
			this.rb64.AutoSize = true;
			this.rb64.Location = new System.Drawing.Point( 218, 60 );
			this.rb64.Name = "rb64";
			this.rb64.Size = new System.Drawing.Size( 89, 17 );
			this.rb64.TabIndex = 4;
			this.rb64.TabStop = true;
			this.rb64.Text = "Access 64-bit";
			this.toolTipConnStr.SetToolTip( this.rb64, "Välj Databas-typ" );
			this.rb64.UseVisualStyleBackColor = true;
			this.rb64.CheckedChanged += new System.EventHandler( this.rb64_CheckedChanged );
			this.rb64.Click += new System.EventHandler( this.rb64_Click );
			// 
			// rbSql
			// 
			this.rbSql.AutoSize = true;
			this.rbSql.Location = new System.Drawing.Point( 317, 59 );
			this.rbSql.Name = "rbSql";
			this.rbSql.Size = new System.Drawing.Size( 46, 17 );
			this.rbSql.TabIndex = 5;
			this.rbSql.TabStop = true;
			this.rbSql.Text = "SQL";
			this.toolTipConnStr.SetToolTip( this.rbSql, "Välj Databas-typ" );
			this.rbSql.UseVisualStyleBackColor = true;
			this.rbSql.CheckedChanged += new System.EventHandler( this.rbSql_CheckedChanged );
			this.rbSql.Click += new System.EventHandler( this.rbSql_Click );
			// 
			// tbDataPath
			// 
			this.tbDataPath.Location = new System.Drawing.Point( 119, 170 );
			this.tbDataPath.Name = "tbDataPath";
			this.tbDataPath.Size = new System.Drawing.Size( 672, 20 );
			this.tbDataPath.TabIndex = 8;
			this.toolTipConnStr.SetToolTip( this.tbDataPath, "Ange sökvägen till BYGGsamordnarens datafiler. \r\n\r\nOm FTP: ange adressen till ftp-servern, inkl 'ftp://'." );
			this.tbDataPath.TextChanged += new System.EventHandler( this.tbDataPath_TextChanged );
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point( 19, 172 );
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size( 71, 13 );
			this.label3.TabIndex = 8;
			this.label3.Text = "DATA_PATH";
			// 
			// tbCompany
			// 
			this.tbCompany.Enabled = false;
			this.tbCompany.Location = new System.Drawing.Point( 119, 12 );
			this.tbCompany.Name = "tbCompany";
			this.tbCompany.Size = new System.Drawing.Size( 188, 20 );
			this.tbCompany.TabIndex = 1;
			this.toolTipConnStr.SetToolTip( this.tbCompany, "Ange nytt företag" );
			this.tbCompany.TextChanged += new System.EventHandler( this.tbCompany_TextChanged );
			// 
			// cbCompany
			// 
			this.cbCompany.AutoSize = true;
			this.cbCompany.Location = new System.Drawing.Point( 22, 14 );
			this.cbCompany.Name = "cbCompany";
			this.cbCompany.Size = new System.Drawing.Size( 62, 17 );
			this.cbCompany.TabIndex = 0;
			this.cbCompany.Text = "Företag";
			this.toolTipConnStr.SetToolTip( this.cbCompany, "Kryssa i om WEBTID skall stödja inloggning mot olika databaser/företag." );
			this.cbCompany.UseVisualStyleBackColor = true;
			this.cbCompany.CheckedChanged += new System.EventHandler( this.cbCompany_CheckedChanged );
			// 
			// cmbCompany
			// 
			this.cmbCompany.BackColor = System.Drawing.Color.White;
			this.cmbCompany.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCompany.Enabled = false;
			this.cmbCompany.FormattingEnabled = true;
			this.cmbCompany.Location = new System.Drawing.Point( 317, 10 );
			this.cmbCompany.Name = "cmbCompany";
			this.cmbCompany.Size = new System.Drawing.Size( 165, 21 );
			this.cmbCompany.TabIndex = 2;
			this.toolTipConnStr.SetToolTip( this.cmbCompany, "Välj redan angivet företag för att läsa dess anslutningssträngar." );
			this.cmbCompany.SelectedIndexChanged += new System.EventHandler( this.cmbCompany_SelectedIndexChanged );
			// 
			// toolTipConnStr
			// 
			this.toolTipConnStr.AutoPopDelay = 10000;
			this.toolTipConnStr.InitialDelay = 50;
			this.toolTipConnStr.ReshowDelay = 100;
			// 
			// tbScanLev
			// 
			this.tbScanLev.Location = new System.Drawing.Point( 119, 207 );
			this.tbScanLev.Name = "tbScanLev";
			this.tbScanLev.Size = new System.Drawing.Size( 672, 20 );
			this.tbScanLev.TabIndex = 9;
			this.toolTipConnStr.SetToolTip( this.tbScanLev, "Ange sökvägen till BYGGsamordnarens fakturafiler. \r\n\r\nt ex\r\nC:\\ByggData\\000Levfakturor\\<faktbild;trimright03tkn>000\\<faktbild>.PDF\r\n\r\nftp:\r\n000Levfakturor\\<faktbild;trimright03tkn>000\\<faktbild>.PDF" );
			this.tbScanLev.TextChanged += new System.EventHandler( this.tbScanLev_TextChanged );
			// 
			// tbIntern
			// 
			this.tbIntern.Location = new System.Drawing.Point( 119, 246 );
			this.tbIntern.Name = "tbIntern";
			this.tbIntern.Size = new System.Drawing.Size( 672, 20 );
			this.tbIntern.TabIndex = 10;
			this.toolTipConnStr.SetToolTip( this.tbIntern, "Internet-addressen för att nå WEBTID från din dator som du kör BYGGsamordnarenen på, \r\nnär du är inne på kontoret.\r\n" );
			this.tbIntern.TextChanged += new System.EventHandler( this.tbIntern_TextChanged );
			this.tbIntern.Leave += new System.EventHandler( this.tbIntern_Leave );
			// 
			// tbExtern
			// 
			this.tbExtern.Location = new System.Drawing.Point( 119, 276 );
			this.tbExtern.Name = "tbExtern";
			this.tbExtern.Size = new System.Drawing.Size( 672, 20 );
			this.tbExtern.TabIndex = 11;
			this.toolTipConnStr.SetToolTip( this.tbExtern, "Internet-addressen för att nå WEBTID när du INTE är inkopplad på företagets nätverk.\r\nT ex från din telefon när du inte är inne på kontoret." );
			this.tbExtern.TextChanged += new System.EventHandler( this.tbExtern_TextChanged );
			this.tbExtern.Leave += new System.EventHandler( this.tbExtern_Leave );
			// 
			// btnSave
			// 
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSave.Location = new System.Drawing.Point( 830, 60 );
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size( 97, 42 );
			this.btnSave.TabIndex = 13;
			this.btnSave.Text = "Spara";
			this.toolTipConnStr.SetToolTip( this.btnSave, "Sparar den aktuella uppsättningen. " );
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler( this.btnSave_Click );
			// 
			// btnDataPath
			// 
			this.btnDataPath.Location = new System.Drawing.Point( 797, 170 );
			this.btnDataPath.Name = "btnDataPath";
			this.btnDataPath.Size = new System.Drawing.Size( 27, 20 );
			this.btnDataPath.TabIndex = 20;
			this.btnDataPath.Text = "... ";
			this.btnDataPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTipConnStr.SetToolTip( this.btnDataPath, "Visar en katalog-väljar-kontroll för att välja katalog för DATA_PATH\r\noch sätter sedan rättigheter för IUSR och IIS_IUSRS." );
			this.btnDataPath.UseVisualStyleBackColor = true;
			this.btnDataPath.Click += new System.EventHandler( this.btnDataPath_Click );
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point( 19, 209 );
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size( 93, 13 );
			this.label4.TabIndex = 15;
			this.label4.Text = "ScanLevFaktPath";
			// 
			// menuStrip1
			// 
			this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.menuStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this.menyToolStripMenuItem} );
			this.menuStrip1.Location = new System.Drawing.Point( 830, 116 );
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size( 73, 24 );
			this.menuStrip1.TabIndex = 14;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// menyToolStripMenuItem
			// 
			this.menyToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this.väljKatalogFörDATAPATHToolStripMenuItem,
			this.angeExempelFörFTPToolStripMenuItem,
			this.toolStripSeparator2,
			this.visaDiverseExempelToolStripMenuItem,
			this.kopieraTillKlippbordetToolStripMenuItem,
			this.toolStripSeparator1,
			this.kopieraTillNyttFöretagToolStripMenuItem,
			this.raderaFöretagToolStripMenuItem} );
			this.menyToolStripMenuItem.Image = global::Webtid_Install.Properties.Resources.debug;
			this.menyToolStripMenuItem.Name = "menyToolStripMenuItem";
			this.menyToolStripMenuItem.Size = new System.Drawing.Size( 65, 20 );
			this.menyToolStripMenuItem.Text = "Meny";
			// 
			// väljKatalogFörDATAPATHToolStripMenuItem
			// 
			this.väljKatalogFörDATAPATHToolStripMenuItem.Name = "väljKatalogFörDATAPATHToolStripMenuItem";
			this.väljKatalogFörDATAPATHToolStripMenuItem.Size = new System.Drawing.Size( 216, 22 );
			this.väljKatalogFörDATAPATHToolStripMenuItem.Text = "Välj katalog för DATA_PATH";
			this.väljKatalogFörDATAPATHToolStripMenuItem.ToolTipText = "Visar en katalog-väljar-kontroll för att välja katalog för DATA_PATH\r\noch sätter sedan rättigheter för IUSR och IIS_IUSRS.";
			this.väljKatalogFörDATAPATHToolStripMenuItem.Click += new System.EventHandler( this.väljKatalogFörDATAPATHToolStripMenuItem_Click );
			// 
			// angeExempelFörFTPToolStripMenuItem
			// 
			this.angeExempelFörFTPToolStripMenuItem.Name = "angeExempelFörFTPToolStripMenuItem";
			this.angeExempelFörFTPToolStripMenuItem.Size = new System.Drawing.Size( 216, 22 );
			this.angeExempelFörFTPToolStripMenuItem.Text = "Ange exempel för FTP";
			this.angeExempelFörFTPToolStripMenuItem.ToolTipText = "Fyller i DATA_PATH med ett exempel för FTP.";
			this.angeExempelFörFTPToolStripMenuItem.Click += new System.EventHandler( this.angeExempelFörFTPToolStripMenuItem_Click );
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size( 213, 6 );
			// 
			// visaDiverseExempelToolStripMenuItem
			// 
			this.visaDiverseExempelToolStripMenuItem.Name = "visaDiverseExempelToolStripMenuItem";
			this.visaDiverseExempelToolStripMenuItem.Size = new System.Drawing.Size( 216, 22 );
			this.visaDiverseExempelToolStripMenuItem.Text = "Visa diverse exempel";
			this.visaDiverseExempelToolStripMenuItem.ToolTipText = "Visar en ej modal dialog med diverse exempel.";
			this.visaDiverseExempelToolStripMenuItem.Click += new System.EventHandler( this.visaDiverseExempelToolStripMenuItem_Click );
			// 
			// kopieraTillKlippbordetToolStripMenuItem
			// 
			this.kopieraTillKlippbordetToolStripMenuItem.Name = "kopieraTillKlippbordetToolStripMenuItem";
			this.kopieraTillKlippbordetToolStripMenuItem.Size = new System.Drawing.Size( 216, 22 );
			this.kopieraTillKlippbordetToolStripMenuItem.Text = "Kopiera till klippbordet";
			this.kopieraTillKlippbordetToolStripMenuItem.ToolTipText = "Kopierar alla fälten till klippbordet.";
			this.kopieraTillKlippbordetToolStripMenuItem.Click += new System.EventHandler( this.kopieraTillKlippbordetToolStripMenuItem_Click );
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size( 213, 6 );
			// 
			// kopieraTillNyttFöretagToolStripMenuItem
			// 
			this.kopieraTillNyttFöretagToolStripMenuItem.Name = "kopieraTillNyttFöretagToolStripMenuItem";
			this.kopieraTillNyttFöretagToolStripMenuItem.Size = new System.Drawing.Size( 216, 22 );
			this.kopieraTillNyttFöretagToolStripMenuItem.Text = "Kopiera till nytt företag";
			this.kopieraTillNyttFöretagToolStripMenuItem.ToolTipText = "Kopiera/klonar alla inställningar för valt företag till ett nytt företag, \r\nmed det namnet som du anger.\r\n";
			this.kopieraTillNyttFöretagToolStripMenuItem.Click += new System.EventHandler( this.kopieraTillNyttFöretagToolStripMenuItem_Click );
			// 
			// raderaFöretagToolStripMenuItem
			// 
			this.raderaFöretagToolStripMenuItem.Name = "raderaFöretagToolStripMenuItem";
			this.raderaFöretagToolStripMenuItem.Size = new System.Drawing.Size( 216, 22 );
			this.raderaFöretagToolStripMenuItem.Text = "Radera Företag";
			this.raderaFöretagToolStripMenuItem.ToolTipText = "Radera valt företag från Registret.";
			this.raderaFöretagToolStripMenuItem.Click += new System.EventHandler( this.raderaFöretagToolStripMenuItem_Click );
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point( 19, 249 );
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size( 89, 13 );
			this.label5.TabIndex = 17;
			this.label5.Text = "Intern URL (LAN)";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point( 19, 279 );
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size( 97, 13 );
			this.label6.TabIndex = 19;
			this.label6.Text = "Extern URL (WAN)";
			// 
			// ConnStrFm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size( 939, 311 );
			this.Controls.Add( this.btnDataPath );
			this.Controls.Add( this.btnSave );
			this.Controls.Add( this.tbExtern );
			this.Controls.Add( this.label6 );
			this.Controls.Add( this.tbIntern );
			this.Controls.Add( this.label5 );
			this.Controls.Add( this.tbScanLev );
			this.Controls.Add( this.label4 );
			this.Controls.Add( this.cmbCompany );
			this.Controls.Add( this.cbCompany );
			this.Controls.Add( this.tbCompany );
			this.Controls.Add( this.tbDataPath );
			this.Controls.Add( this.label3 );
			this.Controls.Add( this.rbSql );
			this.Controls.Add( this.rb64 );
			this.Controls.Add( this.rb32 );
			this.Controls.Add( this.btnOK );
			this.Controls.Add( this.tbOdbcRes );
			this.Controls.Add( this.tbOdbc );
			this.Controls.Add( this.label2 );
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.menuStrip1 );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MainMenuStrip = this.menuStrip1;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConnStrFm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Ange Anslutningssträng";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.ConnStrFm_FormClosing );
			this.Load += new System.EventHandler( this.ConnStrFm_Load );
			this.menuStrip1.ResumeLayout( false );
			this.menuStrip1.PerformLayout();
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbOdbc;
		private System.Windows.Forms.TextBox tbOdbcRes;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.RadioButton rb32;
		private System.Windows.Forms.RadioButton rb64;
		private System.Windows.Forms.RadioButton rbSql;
		private System.Windows.Forms.TextBox tbDataPath;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbCompany;
		public System.Windows.Forms.CheckBox cbCompany;
		private System.Windows.Forms.ToolTip toolTipConnStr;
		private System.Windows.Forms.ComboBox cmbCompany;
		private System.Windows.Forms.TextBox tbScanLev;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem menyToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem väljKatalogFörDATAPATHToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem angeExempelFörFTPToolStripMenuItem;
		private System.Windows.Forms.TextBox tbIntern;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbExtern;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ToolStripMenuItem visaDiverseExempelToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem kopieraTillNyttFöretagToolStripMenuItem;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.ToolStripMenuItem kopieraTillKlippbordetToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem raderaFöretagToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.Button btnDataPath;
	}
}
