/*
 * Android application class whose only job is building the app through MauiProgram.CreateMauiApp.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace DrareNia;

[Application]
public class MainApplication : MauiApplication
{
	public MainApplication(IntPtr handle, JniHandleOwnership ownership)
		: base(handle, ownership)
	{
	}

	protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
