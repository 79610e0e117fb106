/*
 * Sets up the app's root at startup. It locks the theme to Light and the culture to Peruvian
 * Spanish, keeps the injected service provider, and picks the first page from a stored preference.
 * That page is wrapped in a NavigationPage whose Popped event is used on iOS to rename the back
 * button. Handler mappings make the native entry and picker backgrounds transparent. The Serilog
 * logger is built last, writing to the console and to a UDP syslog sink.
 */
using System.Globalization;
using System.Net.Sockets;
using Microsoft.Maui.Platform;
using Serilog;
using Serilog.Core;
using Serilog.Events;

namespace DrareNia
{
    public partial class App : Application
    {
        /// <summary>
        /// Hides Application.Current with a typed view; it is null when the running application is
        /// not an App.
        /// </summary>
        public static new App Current => Application.Current as App;
        public IServiceProvider Services { get; }
        public App(IServiceProvider serviceProvider)
        {
            InitializeComponent();
            Current.UserAppTheme = AppTheme.Light;
            // Reapplying Light on every system theme change stops the device's dark mode from
            // taking over.
            Current.RequestedThemeChanged += (sender, args) =>
            {
                Current.UserAppTheme = AppTheme.Light;
            };
            var cultureInfo = new CultureInfo("es-PE");
            // Only the constructing thread gets this culture; other threads keep their defaults.
            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
            Services = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
            // The value is true when the key is missing, so a fresh install starts on SwiperPage.
            // Nothing here ever sets it to false.
            bool isFirstOpenApp = Preferences.Get("isFirstOpenApp", true);
            if (isFirstOpenApp)
            {
                MainPage = new NavigationPage(new SwiperPage())
                {
                    BarBackgroundColor = Color.FromArgb("#0f63ac"),
                    BarTextColor = Colors.White
                };
            }
            else
            {
                MainPage = new NavigationPage(new MenuOpcionesPage())
                {
                    BarBackgroundColor = Color.FromArgb("#0f63ac"),
                    BarTextColor = Colors.White
                };
            }
            #region Dialogs Fix
            //for entry input background
            Microsoft.Maui.Handlers.EntryHandler.Mapper.AppendToMapping("Entry", (handler, view) =>
            {
                if (view is Entry)
                {
                    // A transparent native background lets the MAUI-level styling show through.
                    handler.PlatformView.SetBackgroundColor(Colors.Transparent.ToPlatform());
                }
            });
            //for picker input background
            Microsoft.Maui.Handlers.PickerHandler.Mapper.AppendToMapping("Picker", (handler, view) =>
            {
                if (view is Picker)
                {
                    handler.PlatformView.SetBackgroundColor(Colors.Transparent.ToPlatform());
                }
            });
            #endregion

            ((NavigationPage)MainPage).Popped += OnPagePopped;

            // Setup log sinks
            Serilog.Log.Logger = new LoggerConfiguration()
                     .Enrich.FromLogContext()
                     .WriteTo.Console(
                         restrictedToMinimumLevel: LogEventLevel.Verbose,
                         outputTemplate: "[{Timestamp:yyyy-MM-dd HH:mm:ss}] [UserId: {UserId}] {Level:u3} - {Message:lj}{NewLine}{Exception}"
                     )
                     .WriteTo.Syslog("logs4.papertrailapp.com", 52026, ProtocolType.Udp, false, null, "MyApp")  // Papertrail Syslog
                     .CreateLogger();
        }

        /// <summary>
        /// Runs after each pop. The page now on top gets the label "Regresar", which the back
        /// button shows on pages pushed above it.
        /// </summary>
        private void OnPagePopped(object sender, NavigationEventArgs e)
        {
            // Ajustar el título del botón de retroceso solo para iOS
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                // The as cast yields null if the sender is not a NavigationPage, and the null
                // check then skips the call.
                var currentPage = (sender as NavigationPage)?.CurrentPage;
                if (currentPage != null)
                {
                    NavigationPage.SetBackButtonTitle(currentPage, "Regresar");
                }
            }
        }
    }
}
