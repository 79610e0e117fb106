/*
 * Shows one supply's current receipt: a view model is seeded with the supply record, reloads its
 * data each time the page appears, and backs buttons for paying, downloading and showing a
 * barcode.
 */
using DrareNia.Helpers;
using DrareNia.Models;
using DrareNia.ViewModels;

namespace DrareNia;

public partial class ReciboActualPage : ContentPage
{
    readonly ReciboActualViewModel _reciboActualViewModel;
	public ReciboActualPage(UserSuministroDto userSuministroDto)
	{
		InitializeComponent();
        _reciboActualViewModel = new ReciboActualViewModel();
        _reciboActualViewModel.userSuministroDto = userSuministroDto;
        // The barcode value is set here, but whether it shows depends on IsVisibleBarcode, which
        // the generate button sets to true.
        barcode.Value = _reciboActualViewModel.userSuministroDto.SUMINISTRO;
        BindingContext = _reciboActualViewModel;
    }

    async void BtnPagar_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new PagarReciboPage(_reciboActualViewModel.userSuministroDto.SUMINISTRO));
    }

    async void BtnDescargar_Clicked(object sender, EventArgs e)
    {
        // The supply number is appended directly to the configured base URL.
        await Microsoft.Maui.ApplicationModel.Launcher.OpenAsync(new Uri($"{ConfigHelper.URL_DOWNLOAD_RECIBO_ACTUAL}{_reciboActualViewModel.userSuministroDto.SUMINISTRO}"));
    }

    void BtnGenerarCodigo_Clicked(object sender, EventArgs e)
    {
        _reciboActualViewModel.IsVisibleBarcode = true;
    }

    protected override async void OnAppearing()
    {
        // The load runs on every appearance, including a return from the payment page, and is
        // awaited before base.OnAppearing.
        await _reciboActualViewModel.LoadReciboActual();
        base.OnAppearing();
    }
}
