/*
 * Shows a binary string with a space after every second digit, and on the way back strips the
 * spaces, checks the text and left-pads it with zeros. An optional min:max range in the parameter
 * is checked on the parsed value. Convert and ConvertBack share lastValidValue, so a rejected edit
 * returns the last text either direction accepted.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace arinc429.Helpers
{
    public class BinToStringConverter : IValueConverter
    {
        private string lastValidValue;
        public static bool IsBinary(string text)
        {
            // An empty string also matches.
            Regex regex = new Regex(@"^[0-1]*$");
            return regex.IsMatch(text);
        }

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            string result = null;

            if (value != null && value is string)
            {
                // Each character at an odd index gets a trailing space, and Trim drops the space
                // after the last pair: "10110" gives "10 11 0".
                var src = ((string)value).ToCharArray()
                           .Select((p, i) => (i + 1) % 2 != 0 ?
                           $"{p}" : $"{p} ");
                result = string.Join(string.Empty, src).Trim();
                lastValidValue = (string)value;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object result = null;
            if (value != null && value is string)
            {
                var s = ((string)value).Replace(" ", string.Empty).ToUpper();
                // The parameter reads "length[,min:max]", for example "8,0:255".
                var parametros = parameter.ToString().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                int intresult = 0;
                int minvalue = 0;
                int maxvalue = 0;
                // The pad length is 2 when the first field is not a number.
                int length = int.TryParse(parametros[0].ToString(), out intresult) ? intresult : 2;
                if (parametros.Length > 1)
                {
                    parametros = parametros[1].Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                    minvalue = int.TryParse(parametros[0], out intresult) ? intresult : 0;
                    maxvalue = int.TryParse(parametros[1], out intresult) ? intresult : 0;

                    if (s.Length > 0 && IsBinary(s))
                    {
                        // An empty string passes IsBinary, so it is excluded before Convert.ToInt32;
                        // more than 32 binary digits overflow.
                        intresult = System.Convert.ToInt32(s, 2);
                        // With "8,0:255", input "1 01" becomes "101", which is 5 and in range, so
                        // the result is "00000101"; "100000000" is 256, so the previous text comes
                        // back.
                        result = lastValidValue = intresult >= minvalue && intresult <= maxvalue ? s.PadLeft(length, '0') : lastValidValue;
                    }
                    else
                    {
                        result = lastValidValue;
                    }
                }
                else
                {
                    // With no range, empty input is accepted and padded to all zeros.
                    result = lastValidValue = IsBinary(s) ? s.PadLeft(length, '0') : lastValidValue;
                }
            }
            return result;
        }
    }
}
