/*
 * Binds a check control to an enum property: Convert gives true when the bound value is the member
 * named in the parameter. EnumType must be set first.
 */
using System;
using System.Windows.Data;

namespace arinc429.Helpers
{
    public class EnumToBooleanConverter : IValueConverter
    {
        public Type EnumType { get; set; }
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {

            var enumString = parameter as string;
            if (enumString != null)
            {
                // The value must be a defined member of EnumType; a null value or a value of
                // another type fails before the comparison.
                if (!Enum.IsDefined(EnumType, value))
                    throw new ArgumentException("value must be an Enum!");

                // Enum.Parse matches the name case-sensitively and throws on an unknown name.
                var enumValue = Enum.Parse(EnumType, enumString);
                return enumValue.Equals(value);
            }
            throw new ArgumentException("parameter must be an Enum name!");
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            var enumString = parameter as string;
            // Only a checked button writes its member back; an unchecked one leaves the source.
            if (enumString != null)
                return value is true ? Enum.Parse(EnumType, enumString) : Binding.DoNothing;
            throw new ArgumentException("parameter must be an Enum name!");
        }


    }
}
