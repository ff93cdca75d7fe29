/*
 * Converts a hex field for display by inserting a space after every second digit and left-padding
 * the result. On the way back it pads the text to five characters and requires it all to be hex. A
 * fifth digit of F is replaced by E. Rejected text returns lastValidValue.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace arinc429.Helpers
{
    public class HexDataToStringConverter : IValueConverter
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
                // The first comma field of the parameter sets the pad width, defaulting to 6. The
                // padding counts the inserted spaces: "ABC" becomes "AB C" and then "00AB C".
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
                // Shorter text is zero-padded to five characters, for example "1F" becomes
                // "0001F"; longer text is kept whole. Empty input becomes "00000".
                string intvalue = ((string)value).Replace(" ", string.Empty).ToUpper().PadLeft(5, '0');

                // The whole text must be hex; the fifth character is then parsed on its own.
                if(IsHex(intvalue) && ushort.TryParse(intvalue[4].ToString(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ushort num))
                    {
                    // A single hex digit is at most 0xF, so this matches only F. For example,
                    // "1234F" becomes "1234E", and any characters after the fifth are kept.
                    if (num >= 0xf)
                    {
                        System.Text.StringBuilder sb = new System.Text.StringBuilder(intvalue);
                        sb.Remove(4, 1);
                        sb.Insert(4, "E");
                        result = lastValidValue = sb.ToString();
                    }
                    else
                    {
                        result = lastValidValue = intvalue;
                    }
                }
                else
                {
                    result = lastValidValue;
                }
            }
            return result;
        }
    }
}
