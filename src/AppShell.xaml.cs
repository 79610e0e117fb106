/*
 * Registers three page routes for Shell navigation and sets MenuOpcionesPage as the initial
 * content.
 */
namespace DrareNia
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();

            // Registro de rutas para navegación
            Routing.RegisterRoute(nameof(MenuOpcionesPage), typeof(MenuOpcionesPage));
            Routing.RegisterRoute(nameof(LoginPage), typeof(LoginPage));
            Routing.RegisterRoute(nameof(RegistrationPage), typeof(RegistrationPage));

            // Through the DataTemplate, the page is created when the content is shown, not when it
            // is assigned.
            CurrentItem = new ShellContent { ContentTemplate = new DataTemplate(typeof(MenuOpcionesPage)) };
        }
    }
}
