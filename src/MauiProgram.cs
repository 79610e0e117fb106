/*
 * Builds the single MauiApp by registering the App type, the community toolkit, fonts, Google Maps
 * and the barcode reader. It then adds one shared HttpClient, pointed at the auth base URL, and
 * the data services to the container. The built app is kept in a static field so that Current can
 * return it later. Current throws until CreateMauiApp has run.
 */
using Android.Content.PM;
using Maui.GoogleMaps.Hosting;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Hosting;
using DrareNia.Helpers;
using DrareNia.Services;
using ZXing.Net.Maui.Controls;
using CommunityToolkit.Maui;

namespace DrareNia;

public static class MauiProgram
{
    private static MauiApp _mauiApp;

    public static MauiApp CreateMauiApp()
    {

        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
                // XAML refers to each font by its alias, the second argument, such as
                // FontFamily="Icons".
                fonts.AddFont("fontello.ttf", "Icons");
            });
        builder.UseGoogleMaps();
        builder.UseBarcodeReader();
        // Registrando el HttpClient
        builder.Services.AddSingleton<HttpClient>(new HttpClient
        {
            BaseAddress = new Uri(ConfigHelper.URL_BASE_AUTH)
        });

        // Registrando los servicios
        builder.Services.AddSingleton<UserService>();
        // As singletons, each service is created on first resolution and then reused for the app's
        // lifetime.
        builder.Services.AddSingleton<FonoServicioService>();
        builder.Services.AddSingleton<ArtefactosService>();
        builder.Services.AddSingleton<SuministrosService>();
        builder.Services.AddSingleton<AgentesService>();
        builder.Services.AddSingleton<ClientesService>();
        builder.Services.AddSingleton<PagosService>();
        _mauiApp = builder.Build();

             
        return _mauiApp;
    }


    public static MauiApp Current =>
           _mauiApp ?? throw new InvalidOperationException("MauiApp is not initialized");
}
