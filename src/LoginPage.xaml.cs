/*
 * Drives a login screen with two modes chosen by a picker: ID number plus a 4-digit PIN, or a
 * supply number alone. Each mode is checked through UserService, and a successful login opens the
 * matching page. The PIN field is built in code rather than XAML and is rebuilt whenever the
 * show/hide button is pressed. A floating placeholder label rises above the PIN field and drops
 * back as the field gains and loses focus.
 */
using Microsoft.Maui.Controls;
using System;
using DrareNia.Services; // Asegúrate de tener la referencia correcta a tu servicio
using DrareNia.Models;
using CommunityToolkit.Maui.Views;
using DrareNia.Helpers;
using DrareNia.ViewModels;
using System.Threading;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core.Platform;

namespace DrareNia
{
    public partial class LoginPage : ContentPage
    {
        private readonly UserService _userService;
        
        private readonly LoginViewModel _loginViewModel;
        
        /// <summary>
        /// Replaced by ReemplazarEntry on every visibility toggle, so handlers read this field
        /// instead of keeping a reference to the old Entry.
        /// </summary>
        private Entry _passwordEntry;

        public LoginPage()
        {
            InitializeComponent();
            // Throws on construction if the service isn't registered, so later handlers can call
            // _userService without a null check.
            _userService = ServiceProviderHelper.GetService<UserService>() ?? throw new ArgumentNullException(nameof(_userService));

            // Starts with the supply row hidden, matching the first picker option, until
            // OnAppearing selects index 0.
            gridSuministro.IsVisible = false;
            dniEntry.Text = string.Empty;

            _loginViewModel = new LoginViewModel();
            BindingContext = _loginViewModel;

            // Must run after the view model is assigned, because the new Entry reads IsPassword
            // from it.
            CrearPasswordEntry();
        }


        // Método para crear y configurar el Entry
        private void CrearPasswordEntry()
        {
            // Crear el nuevo Entry con todas las propiedades correctas
            _passwordEntry = new Entry
            {
                TextColor = Colors.White,
                IsPassword = _loginViewModel.IsPassword,
                Keyboard = Microsoft.Maui.Keyboard.Numeric,
                MaxLength = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            // Suscribir los eventos necesarios
            _passwordEntry.Completed += passwordEntry_Completed;
            _passwordEntry.Focused += passwordEntry_Focused;
            _passwordEntry.Unfocused += passwordEntry_Unfocused;

            // Añadir el Entry al contenedor (en la fila 0 del grid)
            var passwordEntryContainer = this.FindByName<Grid>("passwordEntryContainer");
            // Insert at index 0 places the Entry first in the container's children, ahead of the
            // other children in the container.
            passwordEntryContainer.Children.Insert(0, _passwordEntry);
        }

        private async void OnLoginButtonClicked(object sender, EventArgs e)
        {
            if (clientTypePicker.SelectedItem == null)
            {
                await DisplayAlert("Advertencia", "Seleccione tipo de Cliente", "OK");
                return;
            }

            Loading _loading = new Loading();

            // The branch is chosen by the item's text: only "Titular" takes the ID and PIN path,
            // and any other selection takes the supply path.
            if (clientTypePicker.SelectedItem.ToString() == "Titular")
            {
                string _dni = dniEntry?.Text ?? string.Empty;
                string _clave = _passwordEntry?.Text ?? string.Empty;

                if (string.IsNullOrWhiteSpace(_dni) || string.IsNullOrWhiteSpace(_clave))
                {
                    await DisplayAlert("Advertencia", "Dni y clave son requeridos.", "OK");
                    return;
                }

                // Unfocusing first lets the Unfocused handler reset the placeholder before the
                // popup covers the page.
                _passwordEntry.Unfocus();
                this.ShowPopup(_loading);

                var user = await _userService.LoginUser(_dni, _clave);

                // The popup is closed before any alert or toast so the result isn't hidden behind
                // it.
                if (_loading != null)
                {
                    _loading.Close();
                }

                if (user != null)
                {
                    // The third argument is the toast's text size.
                    var toast = Toast.Make("Acceso correcto!", ToastDuration.Long, 12);
                    await toast.Show();

                    // Stores the user id as a string in persistent app preferences, so it outlives
                    // this page.
                    Preferences.Set("userId", user.iId.ToString());

                    await Navigation.PushAsync(new PerfilPage(user));
                    return;
                }
                else
                {
                    await DisplayAlert("Error", "Acceso incorrecto.", "OK");
                    return;
                }
            }
            else
            {
                string _suministro = suministroEntry?.Text ?? string.Empty;

                if (string.IsNullOrWhiteSpace(_suministro))
                {
                    await DisplayAlert("Advertencia", "Suministro es requerido.", "OK");
                    return;
                }

                suministroEntry.Unfocus();
                this.ShowPopup(_loading);

                var user = await _userService.LoginSuministro(_suministro);

                if (_loading != null)
                {
                    _loading.Close();
                }

                // Success needs both a response and a RESPUESTA code of exactly "0000". A null
                // user, a missing RESPUESTA or any other code falls through to the toast below.
                if (user != null && user.RESPUESTA?.Codigo == "0000")
                {
                    var toast = Toast.Make("Login suministro correcto.", ToastDuration.Long, 12);
                    await toast.Show();

                    await Navigation.PushAsync(new ReciboActualPage(user));
                    return;
                }
                else
                {
                    var toast = Toast.Make("Suministro sin deuda.", ToastDuration.Long, 12);
                    await toast.Show();
                }
            }
        }

        private async void OnAppleSignInButtonClicked(object sender, EventArgs e)
        {
            try
            {
                var result = await WebAuthenticator.AuthenticateAsync(
                    new Uri("https://appleid.apple.com/auth/authorize"),
                    new Uri("myapp://auth"));

                var idToken = result?.IdToken;
            }
            catch (Exception ex)
            {
                // Any exception from the browser flow is reported in an alert instead of escaping
                // the async void handler, where it would be unobserved.
                await DisplayAlert("Error", $"Authentication failed: {ex.Message}", "OK");
            }
        }

        private async void OnCreateAccountButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new RegistrationPage());
        }

        private void clientTypePicker_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // Index 0 shows the ID and PIN rows, and every other index shows the supply row. Both
            // the entries and their grids are toggled.
            var picker = (Picker)sender;

            if (picker.SelectedIndex == 0)
            {
                dniEntry.IsVisible = true;
                _passwordEntry.IsVisible = true;
                suministroEntry.IsVisible = false;

                gridDni.IsVisible = true;
                gridPassword.IsVisible = true;
                gridSuministro.IsVisible = false;
            }
            else
            {
                dniEntry.IsVisible = false;
                _passwordEntry.IsVisible = false;
                suministroEntry.IsVisible = true;

                gridDni.IsVisible = false;
                gridPassword.IsVisible = false;
                gridSuministro.IsVisible = true;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            // Runs each time the page appears, so returning from a pushed page resets the picker
            // to its first option.
            clientTypePicker.SelectedIndex = 0;
        }

        private void dniEntry_Completed(object sender, EventArgs e)
        {
            // Moves focus to the current PIN Entry after the ID is confirmed.
            _passwordEntry.Focus();
        }

        private void passwordEntry_Completed(object sender, EventArgs e)
        {
            ((Entry)sender).HideKeyboardAsync(CancellationToken.None);
        }

        private void suministroEntry_Completed(object sender, EventArgs e)
        {
            ((Entry)sender).HideKeyboardAsync(CancellationToken.None);
        }

        private void BtnOjo_Clicked(object sender, EventArgs e)
        {
            // Unfocusing before the swap fires the Unfocused handler, so an empty field's
            // placeholder returns to rest before the Entry is replaced.
            _passwordEntry.Unfocus();

            // For example, if IsPassword is true, it becomes false, the icon switches to
            // ojo_open.png and the rebuilt Entry shows the digits in plain text.
            _loginViewModel.IsPassword = !_loginViewModel.IsPassword;

            if (_loginViewModel.IsPassword)
            {
                BtnOjo.Source = "ojo_close.png";
            }
            else
            {
                BtnOjo.Source = "ojo_open.png";
            }

            ReemplazarEntry();
        }

        // Método para reemplazar el Entry conservando su texto
        private void ReemplazarEntry()
        {
            // Guardar el texto actual
            var currentText = _passwordEntry.Text;
            
            // Eliminar el Entry anterior
            if (passwordEntryContainer.Children.Contains(_passwordEntry))
            {
                // Removing the old Entry keeps the container from holding two PIN fields.
                passwordEntryContainer.Children.Remove(_passwordEntry);
            }
            
            // Crear un nuevo Entry con propiedades actualizadas
            _passwordEntry = new Entry
            {
                Text = currentText,
                IsPassword = _loginViewModel.IsPassword,
                TextColor = Colors.White,
                Keyboard = Microsoft.Maui.Keyboard.Numeric,
                MaxLength = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            
            // Volver a suscribir los eventos
            _passwordEntry.Completed += passwordEntry_Completed;
            // The handlers are wired again because they were attached to the old instance, not to
            // the field.
            _passwordEntry.Focused += passwordEntry_Focused;
            _passwordEntry.Unfocused += passwordEntry_Unfocused;
            
            // Añadir el nuevo Entry a la colección
            passwordEntryContainer.Children.Insert(0, _passwordEntry);

            // The new Entry is unfocused and its Focused handler hasn't run, so existing text
            // would overlap the label. It is set straight to the floated position with no
            // animation.
            if (!string.IsNullOrWhiteSpace(currentText))
            {
                lblPlaceholder.FontSize = 11;
                lblPlaceholder.TranslationY = -20;
            }
        }

        private void passwordEntry_Focused(object sender, FocusEventArgs e)
        {
            // The label rises only when the field is empty. With text present it is already
            // floated and stays put.
            if (string.IsNullOrWhiteSpace(_passwordEntry.Text))
            {
                lblPlaceholder.FontSize = 11;
                // The label animates 20 units up over 80 ms. Unfocused reverses this to 0 and
                // restores font size 15.
                lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
            }
        }

        private void passwordEntry_Unfocused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(_passwordEntry.Text))
            {
                lblPlaceholder.FontSize = 15;
                lblPlaceholder.TranslateTo(0, 0, 80, Easing.Linear);
            }
        }

        private async void BtnRecuperarClave_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new RecuperarClavePage());
        }
    }
}
