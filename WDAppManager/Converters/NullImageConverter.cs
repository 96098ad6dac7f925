/*
 * Binding converter that passes each value through unchanged, except null, which becomes
 * DependencyProperty.UnsetValue.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace WDAppManager.Converters
{
    public class NullImageConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                // UnsetValue makes the binding use its FallbackValue or the property's default
                // instead of null.
                return DependencyProperty.UnsetValue;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only source-to-target conversion is supported.
            throw new NotImplementedException();
        }

        #endregion
    }
}
