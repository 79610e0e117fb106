/*
 * Main launcher activity that listens for connectivity changes only while it is in the foreground.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;

namespace DrareNia;

[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
public class MainActivity : MauiAppCompatActivity
{
    private ConnectivityReceiver _connectivityReceiver;

    protected override void OnResume()
    {
        base.OnResume();

        // Registering in OnResume and unregistering in OnPause keeps the two calls paired, since
        // unregistering a receiver that isn't registered throws.
        _connectivityReceiver = new ConnectivityReceiver();
        RegisterReceiver(_connectivityReceiver, new IntentFilter(ConnectivityManager.ConnectivityAction));
    
    }

    protected override void OnPause()
    {
        base.OnPause();
        UnregisterReceiver(_connectivityReceiver);
    }
}
