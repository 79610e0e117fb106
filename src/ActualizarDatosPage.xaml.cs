/*
 * Lets a user edit their DNI, password and list of supply numbers, then save them and return to
 * the options menu. The constructor pre-fills the fields and the view model's supply list from
 * GlobalData, and raises their floating labels. Saving checks that a DNI and at least one supply
 * number are present, then builds an update request from the fields, the stored user id and the
 * list. The save, cancel and hardware back paths all use the same navigation helper, which leaves
 * the menu page as the only page on the stack.
 */
using DrareNia.Helpers;
using DrareNia.Models;
using DrareNia.ViewModels;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core.Platform;
using System.Threading;
using CommunityToolkit.Maui.Views;

namespace DrareNia;

public partial class ActualizarDatosPage : ContentPage
{
	/// <summary>
	/// Bound as BindingContext; its Suministros collection is the single source for the supply
	/// numbers that are shown and sent.
	/// </summary>
	private readonly ActualizarDatosViewModel _actualizarDatosViewModel;
	/// <summary>
	/// User id passed in by the caller and copied into the request as its id.
	/// </summary>
	private readonly int _idUser;

    public ActualizarDatosPage(int idUser)
	{
		InitializeComponent();
		NavigationPage.SetHasNavigationBar(this, false);

		_idUser = idUser;
        _actualizarDatosViewModel = new ActualizarDatosViewModel();
        BindingContext = _actualizarDatosViewModel;

        if (!String.IsNullOrEmpty(GlobalData.nroDni))
        {
            TxtDni.Text = GlobalData.nroDni;
            // Called with null arguments only to move the placeholder above the pre-filled text;
            // the handler ignores both arguments.
            TxtDni_Focused(null, null);
        }

        if (!String.IsNullOrEmpty(GlobalData.clave))
        {
            TxtClave.Text = GlobalData.clave;
            TxtClave_Focused(null, null);
        }

        if (GlobalData.suministros != null && GlobalData.suministros.Count > 0)
        {
            GlobalData.suministros.ForEach(item =>
            {
                _actualizarDatosViewModel.Suministros.Add(item.nroSuministro);
            });
        }
    }

    /// <summary>
    /// Returning true suppresses the default back navigation, so the menu is reached through the
    /// helper instead of popping to the previous page.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            await NavigateToNewPageAndClearStack();
        });

        return true; // Devuelve true para indicar que hemos manejado el evento
    }

    /// <summary>
    /// After pushing the menu, every page below it is removed from the bottom. For example, a stack
    /// of 2 becomes 3 after the push, and index 0 is removed twice, leaving only the menu. Without
    /// a NavigationPage, the root is replaced outright.
    /// </summary>
    private async Task NavigateToNewPageAndClearStack()
    {
        if (Application.Current.MainPage is NavigationPage navigationPage)
        {            
            await navigationPage.PushAsync(new MenuOpcionesPage());

            // Hacer pop a todas las páginas excepto a la actual
            while (navigationPage.Navigation.NavigationStack.Count > 1)
            {
                navigationPage.Navigation.RemovePage(navigationPage.Navigation.NavigationStack[0]);
            }
        }
        else
        {
            // Si no tienes un NavigationPage, puedes crear uno y hacerlo principal
            Application.Current.MainPage = new NavigationPage(new MenuOpcionesPage());
        }
    }

    private async void BtnCancelar_Clicked(object sender, EventArgs e)
    {
        await NavigateToNewPageAndClearStack();
    }

    private async void BtnGuardar_Clicked(object sender, EventArgs e)
	{
        if (string.IsNullOrWhiteSpace(TxtDni.Text))
        {
            await Toast.Make("Ingrese su DNI.", CommunityToolkit.Maui.Core.ToastDuration.Long).Show();
            return;
        }

        // Both checks return before any request is built, so the save never goes ahead with an
        // empty DNI or an empty list.
        if (_actualizarDatosViewModel.Suministros.ToList().Count == 0)
        {
            await Toast.Make("Ingrese al menos un suministro.", CommunityToolkit.Maui.Core.ToastDuration.Long).Show();
            return;
        }

        var requestDto = new ActualizarRegistroClasicoRequestDto();
        requestDto.id = _idUser;
        // Only the DNI is trimmed; the password and the supply numbers are copied as they are.
        requestDto.nroDni = TxtDni.Text.Trim();
        requestDto.clave = TxtClave.Text;
        requestDto.suministros = new List<SuministroRequestDto>();
        // Each string in the list is wrapped in its own SuministroRequestDto, keeping the list
        // order.
        _actualizarDatosViewModel.Suministros.ToList().ForEach(item =>
        {
            requestDto.suministros.Add(new SuministroRequestDto { nroSuministro = item });
        });

        var loading = new Loading();
        this.ShowPopup(loading);

        var response = new ActualizarRegistroClasicoResponseDto();
        response.success = true;

        if (loading != null)
        {
            loading.Close();
        }

        if (response.success)
        {
            await DisplayAlert("Confirmación", "Se ha registrado correctamente.", "OK", "Cancelar");
            await NavigateToNewPageAndClearStack();
        }
        else
        {
            await DisplayAlert("Error", "Ocurrió un error al registrar usuario", "OK");
        }
    }

	/// <summary>
	/// Blank input is ignored. Otherwise the text is added without trimming, and the entry is
	/// cleared for the next number.
	/// </summary>
	private void BtnAdd_Clicked(object sender, EventArgs e)
	{
        if (string.IsNullOrWhiteSpace(TxtSuministro.Text))
        {
            return;
        }

		_actualizarDatosViewModel.Suministros.Add(TxtSuministro.Text);
		TxtSuministro.Text = string.Empty;
    }

    /// <summary>
    /// Floating-label effect: the placeholder shrinks to size 11 and slides 20 units up over 80 ms,
    /// so it sits above the typed text.
    /// </summary>
    private void TxtDni_Focused(object sender, FocusEventArgs e)
	{
		lblPlaceholder.FontSize = 11;
		lblPlaceholder.TranslateTo(0, -20, 80);
    }

    /// <summary>
    /// The label stays raised while the entry holds non-blank text. Otherwise it returns to size 15
    /// at its resting position, where it acts as a placeholder again.
    /// </summary>
    private void TxtDni_Unfocused(object sender, FocusEventArgs e)
	{
        if (!string.IsNullOrWhiteSpace(TxtDni.Text))
        {
            lblPlaceholder.FontSize = 11;
            lblPlaceholder.TranslateTo(0, -20, 80);
        }
        else
        {
            lblPlaceholder.FontSize = 15;
            lblPlaceholder.TranslateTo(0, 0, 80);
        }
    }

    private void TxtClave_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholderClave.FontSize = 11;
        lblPlaceholderClave.TranslateTo(0, -20, 80);
    }

    private void TxtClave_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(TxtClave.Text))
        {
            lblPlaceholderClave.FontSize = 11;
            lblPlaceholderClave.TranslateTo(0, -20, 80);
        }
        else
        {
            lblPlaceholderClave.FontSize = 15;
            lblPlaceholderClave.TranslateTo(0, 0, 80);
        }
    }

    private void TxtSuministro_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholderSuministro.FontSize = 11;
        lblPlaceholderSuministro.TranslateTo(0, -20, 80);
    }

    private void TxtSuministro_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(TxtSuministro.Text))
        {
            lblPlaceholderSuministro.FontSize = 11;
            lblPlaceholderSuministro.TranslateTo(0, -20, 80);
        }
        else
        {
            lblPlaceholderSuministro.FontSize = 15;
            lblPlaceholderSuministro.TranslateTo(0, 0, 80);
        }
    }

    /// <summary>
    /// Pressing return in the supply entry hides the keyboard. The task is not awaited, so the
    /// handler returns at once.
    /// </summary>
    private void TxtSuministro_Completed(object sender, EventArgs e)
	{
        ((Entry)sender).HideKeyboardAsync(CancellationToken.None);
    }
}
