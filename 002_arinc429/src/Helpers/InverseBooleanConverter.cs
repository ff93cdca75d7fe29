/*
 * Negates a bool for one-way bindings; the target type must be bool, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace arinc429.Helpers
{
    [ValueConversion(typeof(bool), typeof(bool))]

    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(bool))
                throw new InvalidOperationException("The target must be a boolean");

            // The unboxing cast throws when the value is null or not a bool.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
