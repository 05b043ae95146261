/*
 * Turns a bool into a WPF Visibility for bindings: true shows the element and false gives
 * FalseValue, which defaults to Collapsed. A converter parameter of "true" swaps the two cases,
 * and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SafeGateConfigurator.Converters
{
    public class BooleanVisibilityConverter : IValueConverter
    {
        private Visibility _falseValue = Visibility.Collapsed;

        public Visibility FalseValue
        {
            get
            {
                return _falseValue;
            }
            set
            {
                _falseValue = value;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool reverse = false;
            // Any parameter that is not a string parsing as a boolean, such as null or "yes",
            // leaves reverse false; a value that is not a boxed bool throws at the cast below.
            if (!bool.TryParse(parameter as string, out reverse))
                reverse = false;

            if (reverse)
                return (bool)value ? FalseValue : Visibility.Visible;
            else
                return (bool)value ? Visibility.Visible : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
