/*
 * Runs an account-creation screen for the ID and supply values passed in, loading the client's
 * data behind a loading popup whenever the page appears. The create button checks the agreements
 * box and both password fields in order, and the first failure shows a toast and stops. If all
 * checks pass, a UserCreateDto built from the view model and the typed password goes to the user
 * service. Success leaves a login page as the only page in navigation, while failure shows a
 * toast. The other handlers open the terms and privacy links, animate floating labels over the two
 * password entries, and move focus or hide the keyboard when an entry is completed.
 */
namespace DrareNia
{
    using System.Diagnostics.CodeAnalysis;





    using CommunityToolkit.Maui.Alerts;
    using CommunityToolkit.Maui.Core;
    using CommunityToolkit.Maui.Core.Platform;
    using CommunityToolkit.Maui.Views;
    using Microsoft.Maui.ApplicationModel;
    using Microsoft.Maui.Controls;


    using DrareNia.Helpers;
    using DrareNia.Models;
    using DrareNia.Services;
    using DrareNia.ViewModels;

    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public partial class CrearCuentaPage : ContentPage
    {
        /// <summary>
        /// One view model instance is shared by the constructor, OnAppearing and the create button,
        /// so the ID, supply and loaded client data all live here.
        /// </summary>
        private readonly CrearCuentaViewModel _crearCuentaViewModel;
        private readonly UserService _userService;
        private HtmlWebViewSource _htmlSource;
        public CrearCuentaPage(string dni, string suministro)
        {
            InitializeComponent();
            // The page is shown without a navigation bar, so the cancel button's PopAsync is the
            // only way back.
            NavigationPage.SetHasNavigationBar(this, false); // Oculta la barra de navegación en esta página
            _crearCuentaViewModel = new CrearCuentaViewModel();
            // The ID and supply values are set before BindingContext is assigned, so the first
            // binding pass already sees them.
            _crearCuentaViewModel.dni = dni;
            _crearCuentaViewModel.suministro = suministro;
            BindingContext = _crearCuentaViewModel;
            // The service is resolved from the helper's provider rather than injected through the
            // constructor.
            _userService = ServiceProviderHelper.GetService<UserService>();
        }
        public HtmlWebViewSource HtmlSource
        {
            get => _htmlSource;
            set
            {
                // Assigning an equal source returns early, so no PropertyChanged event is raised
                // for it.
                if (Equals(_htmlSource, value))
                {
                    return;
                }

                _htmlSource = value;
                OnPropertyChanged(nameof(HtmlSource)); // Using nameof for better maintainability
            }
        }
        private async void BtnCancelar_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
        private void OnTermsAndConditionsTapped(object sender, EventArgs e)
        {
            try
            {
                var uri = new Uri("https://portal.example/Contenido?idPagina=98&idPagConte=3814");
                // The system-preferred launch mode lets the platform choose between an in-app
                // browser and the external browser.
                Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error opening Terms and Conditions link: " + ex.Message);
            }
        }
        private void OnPrivacyPolicyTapped(object sender, EventArgs e)
        {
            try
            {
                var uri = new Uri("https://portal.example/Contenido?idPagina=98&idPagConte=3815");
                Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error opening Privacy Policy link: " + ex.Message);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The popup stays open while LoadCliente runs and is closed only after it completes.
            // The load runs again each time the page reappears.
            Loading loading = new Loading();
            this.ShowPopup(loading);
            await _crearCuentaViewModel.LoadCliente();
            loading?.Close(null);
        }

        private async void BtnCrearCuenta_Clicked(object sender, EventArgs e)
        {
            // The checks run in a fixed order and each one returns after its toast, so only the
            // first problem is reported. The third argument to Toast.Make is the text size.
            if (CheckAcuerdos.IsChecked == false)
            {
                Toast t = Toast.Make("Debe activar el Check de los acuerdos", ToastDuration.Long, 12);
                await t.Show(); return;
            }
            if (string.IsNullOrEmpty(TxtClave.Text))
            {
                Toast t = Toast.Make("Ingrese clave", ToastDuration.Long, 12);
                await t.Show(); return;
            }
            if (string.IsNullOrEmpty(TxtClaveRepetir.Text))
            {
                Toast t = Toast.Make("Confirme clave", ToastDuration.Long, 12);
                await t.Show(); return;
            }
            // string.Equals is an ordinal, case-sensitive comparison, so "Abc" and "abc" count as
            // a mismatch.
            if (!TxtClave.Text.Equals(TxtClaveRepetir.Text))
            {
                Toast t = Toast.Make("Las claves no coinciden", ToastDuration.Long, 12);
                await t.Show(); return;
            }
            UserCreateDto user = new UserCreateDto();
            // The name comes from the view model's suministroDto. The account's usuario is the ID,
            // and the supply value goes into telefono.
            user.nombre = _crearCuentaViewModel.suministroDto.NOMBRES;
            user.clave = TxtClave.Text;
            user.usuario = _crearCuentaViewModel.dni;
            user.telefono = _crearCuentaViewModel.suministro;
            Loading loading = new Loading();
            this.ShowPopup(loading);
            bool creado = await _userService.CrearUsuario(user);
            loading?.Close(null);
            // A false result from CrearUsuario is always reported as an existing affiliated
            // account.
            if (creado)
            {
                Toast t = Toast.Make("Se registró nuevo usuario", ToastDuration.Long, 12);
                await t.Show();
                await NavigateToNewPageAndClearStack();
            }
            else
            {
                Toast t = Toast.Make("No se puede crear usuario, ya existe una cuenta afiliada", ToastDuration.Long, 12);
                await t.Show();
            }
        }
        private async Task NavigateToNewPageAndClearStack()
        {
            // Obtener la página principal actual
            var currentPage = Application.Current.MainPage;
            // The login page is pushed first, so the visible page is never the one being removed.
            // Example: a stack of [A, CrearCuenta] becomes [A, CrearCuenta, Login] after the push.
            // The loop then removes A and then CrearCuenta, which leaves [Login].
            if (currentPage is NavigationPage navigationPage)
            {
                // Iniciar la transición
                await navigationPage.PushAsync(new LoginPage());

                // Recorrer la pila de navegación y eliminar las páginas anteriores
                while (navigationPage.Navigation.NavigationStack.Count > 1)
                {
                    // Index 0 is removed on each pass until only the newly pushed page at the top
                    // remains.
                    navigationPage.Navigation.RemovePage(navigationPage.Navigation.NavigationStack[0]);
                }
            }
            else
            {
                // Si la página principal no es NavigationPage, crear una nueva NavigationPage
                Application.Current.MainPage = new NavigationPage(new LoginPage());
            }

        }
        private void TxtClave_Focused(object sender, FocusEventArgs e)
        {
            lblPlaceholder.FontSize = 11; // Text becomes smaller
            // The label shrinks to 11 and slides 20 units up over 80 ms, so it sits above the
            // typed text.
            lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
        }

        private void TxtClave_Unfocused(object sender, FocusEventArgs e)
        {
            // Text counts as present only when it has a non-whitespace character. In that case the
            // label stays raised; otherwise it returns to size 15 at its original position.
            if (!string.IsNullOrWhiteSpace(TxtClave.Text))
            {
                lblPlaceholder.FontSize = 11; // Mantén el texto pequeño cuando el control está fuera de foco y tiene texto
                lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
            }
            else
            {
                lblPlaceholder.FontSize = 15; // Text returns to its normal size
                lblPlaceholder.TranslateTo(0, 0, 80, Easing.Linear);
            }
        }

        private void TxtClaveRepetir_Focused(object sender, FocusEventArgs e)
        {
            lblPlaceholderConfirmar.FontSize = 11; // Text becomes smaller
            lblPlaceholderConfirmar.TranslateTo(0, -20, 80, Easing.Linear);
        }

        private void TxtClaveRepetir_Unfocused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(TxtClaveRepetir.Text))
            {
                lblPlaceholderConfirmar.FontSize = 11; // Mantén el texto pequeño cuando el control está fuera de foco y tiene texto
                lblPlaceholderConfirmar.TranslateTo(0, -20, 80, Easing.Linear);
            }
            else
            {
                lblPlaceholderConfirmar.FontSize = 15; // Text returns to its normal size
                lblPlaceholderConfirmar.TranslateTo(0, 0, 80, Easing.Linear);
            }
        }

        private void TxtClave_Completed(object sender, EventArgs e)
        {
            // Pressing return in the first password field moves straight to the confirmation
            // field.
            TxtClaveRepetir.Focus();
        }

        private void TxtClaveRepetir_Completed(object sender, EventArgs e)
        {
            ((Entry)sender).HideKeyboardAsync(CancellationToken.None);
        }
    }

}
