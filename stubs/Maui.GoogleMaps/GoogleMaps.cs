// Stand-in for Maui.GoogleMaps, a map renderer that cannot be had here: a plain map view that keeps
// its pins and camera and draws nothing. The host stand-in (stubs/Host) shows them as text and
// raises a pin tap through SendPinClicked, as the renderer does when a marker is touched.
using System.Collections.ObjectModel;
using Microsoft.Maui.Hosting;

namespace Maui.GoogleMaps.Hosting
{
    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseGoogleMaps(this MauiAppBuilder builder) => builder;
    }
}

namespace Maui.GoogleMaps
{
    public enum MapType { Street, Satellite, Hybrid, None }

    public readonly struct Position
    {
        public Position(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
        public override string ToString() => FormattableString.Invariant($"{Latitude}, {Longitude}");
    }

    public sealed class CameraUpdate
    {
        internal CameraUpdate(Position position, double zoom) { Position = position; Zoom = zoom; }
        public Position Position { get; }
        public double Zoom { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewPositionZoom(Position position, double zoom) => new CameraUpdate(position, zoom);
    }

    public sealed class BitmapDescriptor
    {
        internal BitmapDescriptor(string id) { Id = id; }
        public string Id { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBundle(string bundleName) => new BitmapDescriptor("bundle:" + bundleName);
        public static BitmapDescriptor FromStream(Stream stream) => new BitmapDescriptor("stream:" + stream.Length + " bytes");
        public static BitmapDescriptor DefaultMarker(Color color) => new BitmapDescriptor("default:" + color.ToArgbHex());
    }

    public class Pin : BindableObject
    {
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(Pin));
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(Position), typeof(Pin), default(Position));
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(BitmapDescriptor), typeof(Pin));

        public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public Position Position { get => (Position)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public BitmapDescriptor Icon { get => (BitmapDescriptor)GetValue(IconProperty); set => SetValue(IconProperty, value); }
    }

    public class PinClickedEventArgs : EventArgs
    {
        public PinClickedEventArgs(Pin pin) { Pin = pin; }
        public Pin Pin { get; }
    }

    public class Map : View
    {
        public static readonly BindableProperty MapTypeProperty = BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);

        public MapType MapType { get => (MapType)GetValue(MapTypeProperty); set => SetValue(MapTypeProperty, value); }

        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

        /// <summary>Where the camera looks, once it has been moved.</summary>
        public CameraUpdate CameraPosition { get; private set; }

        public event EventHandler<PinClickedEventArgs> PinClicked;

        public Task MoveCamera(CameraUpdate cameraUpdate)
        {
            CameraPosition = cameraUpdate;
            OnPropertyChanged(nameof(CameraPosition));
            return Task.CompletedTask;
        }

        /// <summary>What the renderer does when a marker is touched; false when the pin is not on this map.</summary>
        public bool SendPinClicked(Pin pin)
        {
            if (!Pins.Contains(pin)) return false;
            PinClicked?.Invoke(this, new PinClickedEventArgs(pin));
            return true;
        }
    }
}
