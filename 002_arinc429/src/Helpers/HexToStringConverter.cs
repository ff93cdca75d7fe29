/*
 * Shows a hex string with a space after every second digit and left-pads it, then on the way back
 * strips the spaces, upper-cases the text and checks that it is hex. With a min:max parameter, the
 * parsed unsigned value must lie in that range. Accepted text is returned unpadded; rejected text
 * returns lastValidValue, which both directions share.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace arinc429.Helpers
{
    public class HexToStringConverter : IValueConverter
    {
        private string lastValidValue;
        public static bool IsHex(string text)
        {
            Regex regex = new Regex(@"^[0-9A-Fa-f]*$");
            return regex.IsMatch(text);
        }

        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            string result = null;
            int intresult = 0;

            if (value != null && value is string)
            {
                // The first comma field of the parameter sets the pad width, defaulting to 6, and
                // the padding counts spaces: "1A2" becomes "1A 2" and then "001A 2".
                int length = int.TryParse(parameter.ToString().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[0].ToString(), out intresult) ? intresult : 6;
                var src = ((string)value).ToCharArray()
                           .Select((p, i) => (i + 1) % 2 != 0 ?
                           $"{p}" : $"{p} ");
                result = string.Join(string.Empty, src).Trim().PadLeft(length, '0');
                lastValidValue = (string)value;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object result = null;
            if (value != null && value is string)
            {
                var s = ((string)value).Replace(" ", string.Empty).ToUpper();
                var parametros = parameter.ToString().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                int intresult = 0;
                uint intvalue = 0;
                uint minvalue = 0;
                uint maxvalue = 0;

                int length = int.TryParse(parametros[0].ToString(), out intresult) ? intresult : 0;
                if (parametros.Length > 1)
                {

                    parametros = parametros[1].Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                    minvalue = uint.TryParse(parametros[0], out intvalue) ? intvalue : 0;
                    // The bounds are parsed as decimal, not hex: "6,0:16777215" allows up to
                    // FFFFFF.
                    maxvalue = uint.TryParse(parametros[1], out intvalue) ? intvalue : 0;

                    // The length check keeps an empty field out of the parse; a value that does
                    // not fit in eight hex digits is rejected.
                    if (s.Length > 0 && IsHex(s) && uint.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out intvalue))
                    {
                        // With "6,0:255", input "ff" becomes "FF" (255), which is in range and is
                        // returned as is; "1 00" is 256, so the previous text comes back.
                        result = lastValidValue = intvalue >= minvalue && intvalue <= maxvalue ? s : lastValidValue;
                    }
                    else
                    {
                        result = lastValidValue;
                    }
                }
                else
                {
                    // Without a range, any hex text is accepted unpadded, including empty text.
                    result = lastValidValue = IsHex(s) ? s : lastValidValue;
                }
            }
            return result;
        }
    }
}
