using System.Globalization;

namespace DrareNia.Helpers
{
    /// <summary>
    /// Colours a checkbox by whether it can be changed: the app's blue when enabled, gray when
    /// locked.
    /// </summary>
    public class BoolToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool enabled && enabled ? Color.FromArgb("#0F63AC") : Colors.Gray;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
