/*
 * Lets the user tick partial payments of one supply's receipt, enter a DNI and go on to card
 * payment. The page owns its view model and binds to it; checkbox changes keep the total in step,
 * and the pay button checks the input and the terms popup before passing that same view model on.
 */
using CommunityToolkit.Maui.Core.Platform;
using CommunityToolkit.Maui.Views;
using DrareNia.Helpers;
using DrareNia.Models;
using DrareNia.ViewModels;

namespace DrareNia;

public partial class PagarReciboDetallePage : ContentPage
{
    private readonly PagarReciboDetalleViewModel _pagarReciboDetalleViewModel;

    public PagarReciboDetallePage(UserSuministroDto userSuministroDto)
    {
        InitializeComponent();
        _pagarReciboDetalleViewModel = new();
        _pagarReciboDetalleViewModel.userSuministroDto = userSuministroDto;
        BindingContext = _pagarReciboDetalleViewModel;
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Runs on every appearance, including the return from a pushed page.
        _pagarReciboDetalleViewModel.LoadParciales();
    }
    private void ChkParcial_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        if (sender is not CheckBox checkbox) return;

        if (checkbox.BindingContext is PARCIAL item)
        {
            if (e.Value)
            {
                // Ticking then unticking an item of 12.50 adds then subtracts 12.50, leaving the
                // total where it started.
                _pagarReciboDetalleViewModel.PagarTotal += Convert.ToDecimal(item.Importe);
            }
            else
            {
                _pagarReciboDetalleViewModel.PagarTotal -= Convert.ToDecimal(item.Importe);
            }
            // BtnPagar_Clicked counts selections by IsChecked, so the flag must follow the box.
            item.IsChecked = e.Value; // Importante: marcar realmente
            _pagarReciboDetalleViewModel.UpdatePagarTotal();
        }
    }

    private async void BtnAhoraNo_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopAsync();
    }

    private void EntryDNI_Completed(object sender, EventArgs e)
    {
        ((Entry)sender).HideKeyboardAsync(CancellationToken.None);
    }
    private async void BtnPagar_Clicked(object sender, EventArgs e)
    {
        var selectItem = _pagarReciboDetalleViewModel.parciales.ToList().Where(item => item.IsChecked).Count();
        if (selectItem == 0)
        {
            await DisplayAlert("Advertencia", "Seleccione uno o varios pagos.", "OK");
            return;
        }

        if (string.IsNullOrWhiteSpace(EntryDNI.Text))
        {
            await DisplayAlert("Advertencia", "Ingrese DNI.", "OK");
            return;
        }
        var respPopUp = await this.ShowPopupAsync(new VisaTyC());
        // A null result or "0" means the terms were not accepted, so no navigation happens.
        if (respPopUp == null || respPopUp.ToString() == "0") { return; }
        // The same view model goes on, carrying the selected items and the total.
        await Navigation.PushAsync(new VisaPage(_pagarReciboDetalleViewModel));
    }
}
