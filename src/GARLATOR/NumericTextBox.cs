/*
 * A TextBox that filters typed characters so that only digits reach the text. It can also let
 * through a dot, the current culture's decimal separator, group separator and negative sign, and a
 * space, each controlled by a switch property that should be set before the user types. IntValue
 * and DecimalValue parse whatever Text holds. Pasted text is not filtered, so Text may still be
 * non-numeric.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

namespace GARLATOR
{

    public class NumericTextBox : System.Windows.Forms.TextBox
    {

        /// <summary>
        /// Each switch starts false, so a new box accepts only digits and control characters until
        /// the matching property is set.
        /// </summary>
        private bool allowSpace = false;
        private bool allowDots = false;
        private bool allowDecimal = false;

        // Restricts the entry of characters to digits, and optionally dots, the decimal and group separators,
        // the negative sign and space, plus editing keystrokes (backspace) and control-key combinations.
        protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            // The base call raises KeyPress for subscribers first. This method only ever sets
            // Handled to true, so a subscriber's rejection always stands.
            base.OnKeyPress(e);

            // The culture is read on every key press, so a culture change applies at once; under a
            // culture whose decimal separator is "," a comma passes only when AllowDecimal is set.
            NumberFormatInfo numberFormatInfo = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
            string decimalSeparator = numberFormatInfo.NumberDecimalSeparator;
            string groupSeparator = numberFormatInfo.NumberGroupSeparator;
            string negativeSign = numberFormatInfo.NegativeSign;

            // Separators are compared as strings, so a separator longer than one character can
            // never match a single typed character.
            string keyInput = e.KeyChar.ToString();

            // Char.IsDigit accepts any Unicode decimal digit, not only 0-9.
            if (Char.IsDigit(e.KeyChar))
            {
                // Digits are OK
            }
            else if (allowDots && "." == keyInput)
            {
                // allowDots = "." is separator OK
            }
            else if (allowDecimal && (keyInput.Equals(decimalSeparator) || keyInput.Equals(groupSeparator) || keyInput.Equals(negativeSign)))
            {
                // decimalSeparator, groupSeparator, and negativeSign are OK
            }
            else if (Char.IsControl(e.KeyChar))
            {
                // Backspace and control-key combinations (copy, paste, cut, select-all) are OK
            }
            else if (allowSpace && (e.KeyChar == ' '))
            {
                // Space is OK
            }
            else
            {
                // Consume this invalid key
                e.Handled = true;
            }
        }

        /// <summary>
        /// int.Parse throws on empty, non-numeric or out-of-range text, so callers must handle
        /// that.
        /// </summary>
        public int IntValue
        {
            get { return (int.Parse(this.Text)); }
        }

        public decimal DecimalValue
        {
            get { return (decimal.Parse(this.Text)); }
        }

        public bool AllowSpace
        {
            set { this.allowSpace = value; }
            get { return this.allowSpace; }
        }

        public bool AllowDots
        {
            set { this.allowDots = value; }
            get { return this.allowDots; }
        }

        public bool AllowDecimal
        {
            set { this.allowDecimal = value; }
            get { return this.allowDecimal; }
        }
    }

}
