/*
 * Converts octal text between a bound string property and a WPF text box. Convert returns the
 * source text trimmed. ConvertBack strips spaces, accepts only octal digits, optionally
 * range-checks the value, and left-pads it with zeros to a fixed width. Rejected input falls back
 * to the last accepted value, which both directions share on this instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Data;


namespace arinc429.Helpers
{
    /// <summary>
    /// This converter class is used to convert values in a binding expression for Octal Binary number handling.
    /// Who likes the system generated wpf wpf window errors for octal digits values 8 & 9 ??.
    /// </summary>
    public class OctalToStringConverter : IValueConverter
    {
        /// <summary>
        /// Holds the last text accepted in either direction. It is returned in place of rejected
        /// input and starts as null.
        /// </summary>
        private string lastValidValue;
        public static bool IsOctal(string text)
        {
            // The pattern allows zero characters, so an empty string counts as octal.
            var reg = new Regex("^[0-7]*$");
            return reg.IsMatch(text);
        }

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            string result = null;

            if (value != null && value is string)
            {
                IEnumerable<string> octal = ((string)value).ToCharArray()
                     .Select((p, i) =>
                     {
                         // Both branches yield the character unchanged, so the joined string
                         // equals the input before Trim.
                         return (++i % 2 == 0) ? string.Format("{0}{1}", p.ToString(), "") : p.ToString();
                     });
                result = lastValidValue = string.Join(string.Empty, octal).Trim();
            }
            return result;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            Object result = null;

            if (value != null && value is string)
            {
                string text = ((string)value).Replace(" ", string.Empty).ToUpper();
                // The parameter is either "digits" or "digits,min:max", for example "3,0:255".
                string[] p = parameter.ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                int x; // For Digits Value
                int min = 0; // For Range check
                int max = 0; // For Range check

                // If the digit count is not numeric, the width falls back to 2.
                int n = (int.TryParse(p[0].ToString(), out x)) ? x : 2;
                if (p.Length > 1)
                {
                    p = p[1].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                    min = (int.TryParse(p[0], out x)) ? x : 0;
                    // min and max are decimal and are compared with the decimal value of the octal
                    // text. With "3,0:255", input "377" (255) is accepted, while "400" (256) keeps
                    // the previous value.
                    max = (int.TryParse(p[1], out x)) ? x : 0;

                    // Empty text, or text containing 8 or 9, keeps the previous value.
                    if (text.Length > 0 && IsOctal(text))
                    {
                        x = System.Convert.ToInt32(text, 8);
                        result = lastValidValue = (x >= min && x <= max) ? System.Convert.ToString(x, 8).PadLeft(n, '0') : lastValidValue;
                    }
                    else
                    {
                        result = lastValidValue;
                    }
                }
                else
                {
                    // Without a range, any octal text is accepted and padded: with width 3, "7"
                    // becomes "007", and empty text becomes "000".
                    result = lastValidValue = (IsOctal(text)) ? text.PadLeft(n, '0') : lastValidValue;
                }
            }
            return result;
        }
    }
}
