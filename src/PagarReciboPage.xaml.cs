/*
 * Page that takes a supply number, checks it through UserService while a loading popup shows, and
 * opens the detail page for a successful response or otherwise shows a no-debt notice.
 */
using CommunityToolkit.Maui.Core.Platform;
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.DependencyInjection;
using DrareNia.Helpers;
using DrareNia.Services;

namespace DrareNia;

public partial class PagarReciboPage : ContentPage
{
    private readonly UserService _userService;

    public PagarReciboPage()
	{
		InitializeComponent();
        _userService = ServiceProviderHelper.GetService<UserService>();
    }

    /// <summary>
    /// Same setup as the parameterless constructor, with the supply number prefilled so the user
    /// can continue straight away.
    /// </summary>
    public PagarReciboPage(string suministro)
    {
        InitializeComponent();
        _userService = ServiceProviderHelper.GetService<UserService>();
        NroSuministroEntry.Text = suministro;
    }

    private async void BtnContinuar_Clicked(object sender, EventArgs e)
    {
        var suministro = NroSuministroEntry.Text;
        if (String.IsNullOrWhiteSpace(suministro))
        {
            await DisplayAlert("Advertencia", "Suministro es requerido.", "OK");
            return;
        }

        Loading _loading = new Loading();
        this.ShowPopup(_loading);

        var response = await _userService.LoginSuministro(suministro.Trim());

        _loading?.Close(null);

        // Only a non-null response whose RESPUESTA code is "0000" opens the detail page; a null
        // response, a missing RESPUESTA or any other code falls through to the no-debt message.
        if ((response != null && response.RESPUESTA?.Codigo == "0000"))
        {
            await Navigation.PushAsync(new PagarReciboDetallePage(response));
        }
        else
        {
            await DisplayAlert("Advertencia", "Suministro sin deuda. Gracias por ser un cliente puntual.", "OK");
        }
    }

    private void NroSuministroEntry_Completed(object sender, EventArgs e)
    {
        var entry = (Entry)sender;
        // The returned task is not awaited, so completion returns at once.
        entry.HideKeyboardAsync(CancellationToken.None);
    }
}
