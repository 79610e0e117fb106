/*
 * Checks that a customer's contract number and DNI match an existing client before account
 * creation starts. The continue handler requires both entries to be non-blank and shows a loading
 * popup around `UserService.VerificarCliente`. It opens `CrearCuentaPage` only when the call
 * returns 1, and shows a toast otherwise. The other handlers move focus from the contract entry to
 * the DNI entry and float each entry's label above it.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core.Platform;
using CommunityToolkit.Maui.Views;
using DrareNia.Helpers;
using DrareNia.Services;

using Microsoft.Maui.Graphics;

namespace DrareNia;

public partial class RegistrationPage : ContentPage
{
    private readonly UserService _userService;
    public RegistrationPage()
    {
        InitializeComponent();
        NavigationPage.SetHasNavigationBar(this, false);
        // Page construction fails with an exception when the service cannot be resolved, so
        // `UserService` must be registered before this page is created.
        _userService = ServiceProviderHelper.GetService<UserService>() ?? throw new ArgumentNullException(nameof(_userService));
    }

    private async void OnValidateAndContinueButtonClicked(object sender, EventArgs e)
    {
        Loading _loading = new();

        // Whitespace-only input counts as empty, so no popup or service call happens.
        if (string.IsNullOrWhiteSpace(TxtSuministro.Text) || string.IsNullOrWhiteSpace(TxtDni.Text))
        {
            await Toast.Make("Por favor ingrese su Contrato y DNI para validar su cuenta.", CommunityToolkit.Maui.Core.ToastDuration.Long, 12).Show();
            return;
        }

        this.ShowPopup(_loading);
        int respuesta = await _userService.VerificarCliente(TxtDni.Text.Trim(), TxtSuministro.Text.Trim());
        _loading?.Close();
        // Any result other than 1 is treated as "client not found".
        if (respuesta == 1)
        {
            // The same trimmed values that were verified are handed to account creation.
            await Navigation.PushAsync(new CrearCuentaPage(TxtDni.Text.Trim(), TxtSuministro.Text.Trim()));
        }
        else
        {
            await Toast.Make("No existen datos del cliente con el Contrato y DNI ingresados, por favor acercarse a la oficina más cercana", CommunityToolkit.Maui.Core.ToastDuration.Long, 12).Show();
        }


    }
    private async void OnCancelButtonClicked(object sender, EventArgs e)
    {
        await Navigation.PopAsync();
    }

    private void TxtSuministro_Completed(object sender, EventArgs e)
    {
        TxtDni.Focus();
    }

    private void TxtDni_Completed(object sender, EventArgs e)
    {
        ((Entry)sender).HideKeyboardAsync(CancellationToken.None);
    }

    private void TxtSuministro_Focused(object sender, FocusEventArgs e)
    {
        // While focused, the label shrinks from 15 to 11 and slides up 20 units over 80 ms.
        lblPlaceholder.FontSize = 11;

        lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
    }

    private void TxtSuministro_Unfocused(object sender, FocusEventArgs e)
    {
        // The label stays raised if the entry holds text; otherwise it returns to full size and
        // its original position.
        if (!string.IsNullOrWhiteSpace(TxtSuministro.Text))
        {
            lblPlaceholder.FontSize = 11;

            lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
        }
        else
        {
            lblPlaceholder.FontSize = 15;

            lblPlaceholder.TranslateTo(0, 0, 80, Easing.Linear);
        }
    }

    private void TxtDni_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholderDni.FontSize = 11;

        lblPlaceholderDni.TranslateTo(0, -20, 80, Easing.Linear);
    }

    private void TxtDni_Unfocused(object sender, FocusEventArgs e)
    {
        // Mirrors the contract label logic for the DNI label.
        if (!string.IsNullOrWhiteSpace(TxtDni.Text))
        {
            lblPlaceholderDni.FontSize = 11;

            lblPlaceholderDni.TranslateTo(0, -20, 80, Easing.Linear);
        }
        else
        {
            lblPlaceholderDni.FontSize = 15;

            lblPlaceholderDni.TranslateTo(0, 0, 80, Easing.Linear);
        }
    }
}
