/*
 * Shows a numeric string with a space after every second character and turns edited text back into
 * a number. When the parameter carries a min:max range, the value is checked against it and
 * formatted with a fixed number of decimals; otherwise the text is kept as typed. Text that fails
 * these checks falls back to lastValidValue, which both directions update.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace arinc429.Helpers
{
    public class DecimalToStringConverter : IValueConverter
    {
        private string lastValidValue;
        public static bool IsDecimal(string text)
        {
            double num = 0.0;
            return double.TryParse(text, out num);
        }

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            string result = null;

            if (value != null && value is string)
            {
                var src = ((string)value).ToCharArray()
                           .Select((p, i) => (i + 1) % 2 != 0 ? $"{p}" : $"{p} ");

                result = string.Join(string.Empty, src).Trim();
                lastValidValue = (string)value;
            }
            else
            {
                // Values that are not strings are shown through ToString, and null stays null.
                result = value?.ToString();
            }
                return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object result = null;
            if (value != null && value is string)
            {
                var s = ((string)value).Replace(" ", string.Empty).ToUpper();
                var parametros = parameter.ToString().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                int intresult = 0;
                double minvalue = 0;
                double maxvalue = 0;
                // With no number in the first field, the default of 0 gives format "F0", so no
                // decimals are shown.
                int length = int.TryParse(parametros[0].ToString(), out intresult) ? intresult : 0;
                if (parametros.Length > 1)
                {
                    double dnum = 0;
                    parametros = parametros[1].Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                    minvalue = double.TryParse(parametros[0], out dnum) ? dnum : 0;
                    maxvalue = double.TryParse(parametros[1], out dnum) ? dnum : 0;

                    if (IsDecimal(s))
                    {
                        dnum = System.Convert.ToDouble(s);
                        var format = "F" + length.ToString();
                        // With "2,0:100", input "3.14159" is in range and is returned as "3.14" in
                        // current-culture formatting; "150" is out of range and returns the
                        // previous text.
                        result = lastValidValue = dnum >= minvalue && dnum <= maxvalue ? dnum.ToString(format) : lastValidValue;
                    }
                    else
                    {
                        result = lastValidValue;
                    }
                }
                else
                {
                    // Without a range, the text is kept as typed, minus spaces and upper-cased,
                    // and is not reformatted.
                    result = lastValidValue = IsDecimal(s) ? s : lastValidValue;
                }
            }
            return result;
        }
    }
}
