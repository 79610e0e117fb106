using System.Globalization;

namespace DrareNia
{
    /// <summary>
    /// Turns a hex colour string such as "#067dc1" into a Color; an empty value gives transparent.
    /// </summary>
    public class HexToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string hex && !string.IsNullOrWhiteSpace(hex) ? Color.FromArgb(hex) : Colors.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as Color)?.ToArgbHex();
        }
    }
}
