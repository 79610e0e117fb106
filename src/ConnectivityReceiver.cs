/*
 * Watches the Android connectivity-change broadcast and shows or closes a no-internet popup to
 * match. Each broadcast reads the active network from the system connectivity service, and all
 * popup work is queued on the main thread. The popup field records whether this receiver already
 * has one open, so repeated broadcasts neither stack popups nor try to close one that isn't there.
 */
using Android.Content;
using Android.Net;
using CommunityToolkit.Maui.Views;

namespace DrareNia;

[BroadcastReceiver(Enabled = true, Exported = true)]
[Android.App.IntentFilter(new[] { ConnectivityManager.ConnectivityAction })]
public class ConnectivityReceiver : BroadcastReceiver
{
    private SinInternet _sinInternetPopup;

    public override void OnReceive(Context context, Intent intent)
    {
        if (intent.Action != ConnectivityManager.ConnectivityAction) return;

        ConnectivityManager cm = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
        NetworkInfo activeNetwork = cm.ActiveNetworkInfo;

        // A null active network means no network at all, which counts as disconnected.
        bool isConnected = activeNetwork != null && activeNetwork.IsConnected;

        if (isConnected)
        {
           
            // Asegúrate de cerrar en el hilo principal
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (_sinInternetPopup != null)
                {
                    _sinInternetPopup.Close();
                    _sinInternetPopup = null;
                }
            });
        }
        else
        {
            
            // Mostrar el popup desde el hilo principal
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (_sinInternetPopup == null)
                {
                    _sinInternetPopup = new SinInternet();
                    Application.Current.MainPage.ShowPopup(_sinInternetPopup);
                }
            });
           
        }
    }
}
