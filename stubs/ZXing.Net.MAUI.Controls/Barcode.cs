// Stand-in for ZXing.Net.MAUI.Controls (not served here): a plain barcode view that keeps the format
// and value it is given; drawing the bars is the renderer's part, which the stand-in device lacks.
using Microsoft.Maui.Hosting;

namespace ZXing.Net.Maui
{
    public enum BarcodeFormat { Code39 }
}

namespace ZXing.Net.Maui.Controls
{
    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseBarcodeReader(this MauiAppBuilder builder) => builder;
    }

    public class BarcodeGeneratorView : View
    {
        public ZXing.Net.Maui.BarcodeFormat Format { get; set; }
        public string Value { get; set; }
    }
}
