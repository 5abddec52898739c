/*
 * Converts between an enum value and a bool so that a checkable control can bind to one enum
 * member. Convert reports whether the bound value equals the member named by the string parameter.
 * ConvertBack turns that name into the target enum type. In both directions, a missing or
 * non-string parameter yields DependencyProperty.UnsetValue.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DorsaRel.Converters
{
    public class EnumBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            string parameterString = parameter as string;
            if (parameterString == null)
                return DependencyProperty.UnsetValue;

            // A value with no named member in its enum type, such as a cast number, gives
            // UnsetValue. A null value throws here, because GetType is called on it.
            if (Enum.IsDefined(value.GetType(), value) == false)
                return DependencyProperty.UnsetValue;

            // Parse throws if the parameter names no member of the value's enum type. A
            // comma-joined list of names parses as a flags combination.
            object parameterValue = Enum.Parse(value.GetType(), parameterString);

            return parameterValue.Equals(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            string parameterString = parameter as string;
            if (parameterString == null)
                return DependencyProperty.UnsetValue;

            // An unchecked button writes nothing back; a checked one gives its parameter parsed
            // into the target enum type.
            if (!true.Equals(value))
                return Binding.DoNothing;
            return Enum.Parse(targetType, parameterString);
        }
    }
}
