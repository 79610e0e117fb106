// Stand-in for ZXing.Net.MAUI.Controls (not served here): a plain barcode view that keeps the format
// and value it is given; drawing the bars is the renderer's part, which the stand-in device lacks.
using Microsoft.Maui.Hosting;

namespace ZXing.Net.Maui
{
    public enum BarcodeFormat { Code39, Code93, Code128, Ean8, Ean13, QrCode, Pdf417, DataMatrix, Itf }
}

namespace ZXing.Net.Maui.Controls
{
    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseBarcodeReader(this MauiAppBuilder builder) => builder;
    }

    public class BarcodeGeneratorView : View
    {
        public static readonly BindableProperty FormatProperty = BindableProperty.Create(nameof(Format), typeof(ZXing.Net.Maui.BarcodeFormat), typeof(BarcodeGeneratorView), ZXing.Net.Maui.BarcodeFormat.QrCode);
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(BarcodeGeneratorView));

        public ZXing.Net.Maui.BarcodeFormat Format { get => (ZXing.Net.Maui.BarcodeFormat)GetValue(FormatProperty); set => SetValue(FormatProperty, value); }
        public string Value { get => (string)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    }
}
