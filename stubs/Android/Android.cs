// Stand-in for the Android platform API (Mono.Android) and MAUI's Android entry classes, which
// cannot be had here. Only the members the app calls; the host stand-in (stubs/Host) plays the
// device: it creates the application and the activity and drives their lifecycle.
using Microsoft.Maui.Hosting;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0 }

    public static class ResourceIdManager
    {
        // On a device this rebinds resource ids to the APK's; here the generated ids stand as they are.
        public static void UpdateIdValues() { }
    }
}

namespace Android.OS
{
    public class Bundle { }
}

namespace Android.Graphics
{
    public readonly struct Color
    {
        public Color(byte r, byte g, byte b, byte a) { R = r; G = g; B = b; A = a; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400,
        SmallestScreenSize = 0x800, Density = 0x1000
    }
}

namespace Android.Content
{
    public class Intent
    {
        public Intent(string action) { Action = action; }
        public string Action { get; }
    }

    public class IntentFilter
    {
        public IntentFilter(string action) { Actions.Add(action); }
        public List<string> Actions { get; } = new();
        public bool HasAction(string action) => Actions.Contains(action);
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    public class Context
    {
        public const string ConnectivityService = "connectivity";

        // Receivers registered by any context of the process, as the system keeps them.
        private static readonly List<(Context Owner, BroadcastReceiver Receiver, IntentFilter Filter)> Registered = new();

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (Registered) Registered.Add((this, receiver, filter));
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (Registered)
            {
                int i = Registered.FindIndex(r => r.Receiver == receiver);
                if (i < 0) throw new ArgumentException("Receiver not registered: " + receiver);
                Registered.RemoveAt(i);
            }
        }

        /// <summary>Delivers the intent to every registered receiver whose filter has its action.</summary>
        public void SendBroadcast(Intent intent)
        {
            List<(Context Owner, BroadcastReceiver Receiver, IntentFilter Filter)> targets;
            lock (Registered) targets = Registered.Where(r => r.Filter.HasAction(intent.Action)).ToList();
            foreach (var t in targets) t.Receiver.OnReceive(t.Owner, intent);
        }

        public object GetSystemService(string name) =>
            name == ConnectivityService ? new Android.Net.ConnectivityManager() : null;
    }
}

namespace Android.Net
{
    public class NetworkInfo
    {
        public bool IsConnected { get; init; }
    }

    public class ConnectivityManager
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";

        /// <summary>The device's network state, which the host keeps in its Connectivity; null when offline.</summary>
        public NetworkInfo ActiveNetworkInfo =>
            Microsoft.Maui.Networking.Connectivity.Current.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.None
                ? null
                : new NetworkInfo { IsConnected = Microsoft.Maui.Networking.Connectivity.Current.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.Internet };
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { }
    }

    public class Application : Android.Content.Context
    {
        public Application(IntPtr handle, Android.Runtime.JniHandleOwnership ownership) { }
        public virtual void OnCreate() { }
    }

    public class Activity : Android.Content.Context
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }

        internal void PerformCreate(Android.OS.Bundle state) => OnCreate(state);
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
    }

    /// <summary>How the system drives the lifecycle; the host calls it as Android would.</summary>
    public class Instrumentation
    {
        public void CallApplicationOnCreate(Application app) => app.OnCreate();
        public void CallActivityOnCreate(Activity activity, Android.OS.Bundle icicle) => activity.PerformCreate(icicle);
        public void CallActivityOnResume(Activity activity) => activity.PerformResume();
        public void CallActivityOnPause(Activity activity) => activity.PerformPause();
    }
}

namespace Microsoft.Maui
{
    /// <summary>MAUI's Android application: builds the MauiApp on create and serves its services.</summary>
    public abstract class MauiApplication : Android.App.Application, IPlatformApplication
    {
        protected MauiApplication(IntPtr handle, Android.Runtime.JniHandleOwnership ownership) : base(handle, ownership) { }

        protected abstract MauiApp CreateMauiApp();

        public IServiceProvider Services { get; protected set; }
        public IApplication Application { get; protected set; }

        public override void OnCreate()
        {
            IPlatformApplication.Current = this;
            Services = CreateMauiApp().Services;
            Application = (IApplication)Services.GetService(typeof(IApplication));
            base.OnCreate();
        }
    }

    public class MauiAppCompatActivity : Android.App.Activity { }
}

namespace Microsoft.Maui.Platform
{
    public static class AndroidPlatformExtensions
    {
        public static Android.Graphics.Color ToPlatform(this Microsoft.Maui.Graphics.Color color)
        {
            color.ToRgba(out byte r, out byte g, out byte b, out byte a);
            return new Android.Graphics.Color(r, g, b, a);
        }

        /// <summary>A platform view's background; the stand-in views draw nothing, so it is only accepted.</summary>
        public static void SetBackgroundColor(this object platformView, Android.Graphics.Color color) { }
    }
}
