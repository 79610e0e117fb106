using System.Globalization;

namespace DrareNia
{
    /// <summary>
    /// Maps a bool to IsVisible; MAUI has no separate visibility type, so true stays visible.
    /// </summary>
    public class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool visible && visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool visible && visible;
        }
    }
}
