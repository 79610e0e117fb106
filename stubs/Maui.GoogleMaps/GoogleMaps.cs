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
    public enum MapType { Street }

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
        internal BitmapDescriptor() { }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBundle(string bundleName) => new BitmapDescriptor();
        public static BitmapDescriptor FromStream(Stream stream) => new BitmapDescriptor();
        public static BitmapDescriptor DefaultMarker(Color color) => new BitmapDescriptor();
    }

    public class Pin : BindableObject
    {
        public string Label { get; set; }
        public Position Position { get; set; }
        public BitmapDescriptor Icon { get; set; }
    }

    public class PinClickedEventArgs : EventArgs
    {
        public PinClickedEventArgs(Pin pin) { Pin = pin; }
        public Pin Pin { get; }
    }

    public class Map : View
    {
        public MapType MapType { get; set; }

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
