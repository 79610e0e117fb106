/*
 * Edits a user's email, phone and password. The constructor takes a UserDto, wraps it in a
 * PerfilFormViewModel as the binding context, fills the three entries from it and raises each
 * floating placeholder label. The modify button sends the entries' current text and the user's id
 * to UserService, then shows a toast with the result. Cancel and the back button pop the page, and
 * the focus handlers move each placeholder label up or down.
 */
namespace DrareNia;

using DrareNia.ViewModels;

using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Maui.Core.Platform;
using DrareNia.Models;
using DrareNia.Helpers;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Controls;
using DrareNia.Services;
using Microsoft.Maui.Graphics;


public partial class PerfilFormPage : ContentPage
{
    /// <summary>
    /// The user being edited: its fields seed the entries and its iId names the record to update.
    /// </summary>
    private readonly UserDto _userDto;
    private readonly PerfilFormViewModel _perfilFormViewModel;
    private readonly UserService _userService;


    public PerfilFormPage(UserDto userDto)
    {
        InitializeComponent();

        // UserService comes from the app's service provider, so the page can be built with only
        // the user.
        _userService = ServiceProviderHelper.GetService<UserService>();
        _perfilFormViewModel = new PerfilFormViewModel();
        _userDto     = userDto;
        _perfilFormViewModel.userDto = _userDto;
        BindingContext = _perfilFormViewModel;

        TxtEmail.Text = _userDto.vEmail;
        TxtClave.Text = _userDto.vClave;
        TxtTelefono.Text = _userDto.vTelefono;

        // The handlers ignore their arguments, so null works here; labels start raised so they
        // don't overlap the prefilled text, even when a field is empty.
        TxtEmail_Focused(null, null);
        TxtClave_Focused(null, null);
        TxtTelefono_Focused(null, null);
    }

    protected override bool OnBackButtonPressed()
    {
        
        // Returning true cancels the default pop; the page pops itself back to its PerfilPage.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            await Navigation.PopAsync();
        });

        // Returning true tells the platform the back press is already handled.
        return true;
    }

    async private void BtnCancelar_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopAsync();
    }

    async private void BtnModificar_Clicked(object sender, EventArgs e)
    {
        var loading = new Loading();
        this.ShowPopup(loading);

        // The id goes as a string, along with the entries' current text. The boolean result picks
        // one of two toasts, and 12 is the toast's text size.
        var retorno = await _userService.ActualizarUsuario(_userDto.iId.ToString(), TxtEmail.Text, TxtTelefono.Text, TxtClave.Text);
        loading?.Close();
        if (retorno == true)
            await Toast.Make("Se actualizaron los datos con éxito.", CommunityToolkit.Maui.Core.ToastDuration.Long, 12).Show();
        else
            await Toast.Make("No se pudo actualizar los datos.", CommunityToolkit.Maui.Core.ToastDuration.Long, 12).Show();

 
    }

    /// <summary>
    /// Completed moves focus email → phone → password, the form's order.
    /// </summary>
    private void TxtEmail_Completed(object sender, EventArgs e)
    {
        TxtTelefono.Focus();
    }

    private void TxtTelefono_Completed(object sender, EventArgs e)
    {
        TxtClave.Focus();
    }

    private void TxtClave_Completed(object sender, EventArgs e)
    {
        // The cast needs this handler attached to an Entry. The last field hides the keyboard
        // instead of moving focus, without awaiting it.
        var txtClave = (Entry)sender;
        txtClave.HideKeyboardAsync(CancellationToken.None);
    }

    #region Control TxtEmail
    /// <summary>
    /// Shrinks the label to 11 and slides it 20 units up over 80 ms.
    /// </summary>
    private void TxtEmail_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholderCorreo.FontSize = 11;
        lblPlaceholderCorreo.TranslateTo(0, -20, 80, Easing.Linear);
    }

    private void TxtEmail_Unfocused(object sender, FocusEventArgs e)
    {
        // Whitespace-only text counts as empty: "  " drops the label back to 15 at its original
        // position.
        if (!string.IsNullOrWhiteSpace(TxtEmail.Text))
        {
            lblPlaceholderCorreo.FontSize = 11;
            lblPlaceholderCorreo.TranslateTo(0, -20, 80, Easing.Linear);
        }
        else
        {
            lblPlaceholderCorreo.FontSize = 15;
            lblPlaceholderCorreo.TranslateTo(0, 0, 80, Easing.Linear);
        }
    }
    #endregion Control txtEmail

    #region Control TxtTelefono
    /// <summary>
    /// Same floating-label rule as the email entry, applied to the phone label.
    /// </summary>
    private void TxtTelefono_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholderTelefono.FontSize = 11;
        lblPlaceholderTelefono.TranslateTo(0, -20, 80, Easing.Linear);
    }

    private void TxtTelefono_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(TxtTelefono.Text))
        {
            lblPlaceholderTelefono.FontSize = 11;
            lblPlaceholderTelefono.TranslateTo(0, -20, 80, Easing.Linear);
        }
        else
        {
            lblPlaceholderTelefono.FontSize = 15;
            lblPlaceholderTelefono.TranslateTo(0, 0, 80, Easing.Linear);
        }
    }
    #endregion Control TxtTelefono

    #region Control TxtClave
    /// <summary>
    /// Same floating-label rule again, for the password label.
    /// </summary>
    private void TxtClave_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholderClave.FontSize = 11;
        lblPlaceholderClave.TranslateTo(0, -20, 80, Easing.Linear);
    }

    private void TxtClave_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(TxtClave.Text))
        {
            lblPlaceholderClave.FontSize = 11;
            lblPlaceholderClave.TranslateTo(0, -20, 80, Easing.Linear);
        }
        else
        {
            lblPlaceholderClave.FontSize = 15;
            lblPlaceholderClave.TranslateTo(0, 0, 80, Easing.Linear);
        }
    }
    #endregion
}
