/*
 * Takes card details for the total set on the receipt-detail view model and pays it in order:
 * create the company order, fetch the card token, authorize the charge, register the ticked
 * periods, then open the receipt page. A failure before approval closes the loading popup, shows
 * an alert and stops, with nothing registered. The token is only asked for once an order exists,
 * since authorization needs the order's NroOrden.
 */
using CommunityToolkit.Maui.Views;
using DrareNia.Helpers;
using DrareNia.Services;
using DrareNia.ViewModels;

namespace DrareNia;

public partial class VisaPage : ContentPage
{
    private readonly PagarReciboDetalleViewModel _pagarReciboDetalleViewModel;
    private readonly VisaViewModel _visaViewModel;
    private readonly PagosService _pagosService;

    public VisaPage(PagarReciboDetalleViewModel pagarReciboDetalleViewModel)
    {
        InitializeComponent();
        _pagosService = ServiceProviderHelper.GetService<PagosService>();
        _pagarReciboDetalleViewModel = pagarReciboDetalleViewModel;
        _visaViewModel = new VisaViewModel();
        // Set once here, so this page charges the total the detail view model had when the page
        // was built.
        _visaViewModel.PagarTotal = pagarReciboDetalleViewModel.PagarTotal;
        BindingContext = _visaViewModel;
    }

    private async void BtnCancelar_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopAsync();
    }

    private async void BtnPagar_Clicked(object sender, EventArgs e)
    {
        // The expiry is typed as MM/AA, so it must hold the slash between month and year.
        var vencimiento = (TxtVencimiento.Text ?? string.Empty).Split('/');
        if (string.IsNullOrWhiteSpace(TxtTarjeta.Text) || string.IsNullOrWhiteSpace(TxtCvv.Text) || vencimiento.Length != 2)
        {
            await DisplayAlert("Advertencia", "Ingrese los datos de su tarjeta.", "OK");
            return;
        }

        // SUMINISTRO is read as a number for the order and passed as text to the registration and
        // the receipt.
        var suministro = _pagarReciboDetalleViewModel.userSuministroDto.SUMINISTRO;
        var loading = new Loading();
        this.ShowPopup(loading);

        var operacion = await _pagosService.CrearOperacion(Convert.ToInt64(suministro), _visaViewModel.PagarTotal);
        // A failed order leaves the token empty, so both failures end in the one alert below.
        var token = operacion == null ? string.Empty : await _pagosService.ObtenerToken();
        if (string.IsNullOrEmpty(token))
        {
            loading?.Close();
            await DisplayAlert("Error", "No se pudo iniciar el pago. Intente más tarde.", "OK");
            return;
        }

        // The expiry halves go as typed, e.g. "07/27" gives month "07" and year "27".
        var (aprobado, denegado) = await _pagosService.Autorizar(token, operacion.NroOrden, _visaViewModel.PagarTotal,
            TxtTarjeta.Text.Trim(), vencimiento[0].Trim(), vencimiento[1].Trim(), TxtCvv.Text.Trim());
        if (aprobado == null)
        {
            loading?.Close();
            // A denial explains its action code in Spanish; a service that did not answer gets the
            // same communication message as code 183.
            var mensaje = ErrorNiubizHelper.GetError(denegado?.data?.ACTION_CODE ?? "183");
            // When GetError gives no text for the code, the service's own errorMessage is shown
            // instead.
            await DisplayAlert("Error", string.IsNullOrEmpty(mensaje) ? denegado?.errorMessage : mensaje, "OK");
            return;
        }

        // Only the ticked periods are paid, the locked older ones among them.
        var periodos = _pagarReciboDetalleViewModel.parciales.Where(p => p.IsChecked).Select(p => p.Periodo).ToList();
        await _pagosService.RegistrarPago(suministro, operacion.NroOrden, aprobado.order.transactionId, _visaViewModel.PagarTotal, periodos);
        loading?.Close();

        aprobado.nroSuministro = suministro;
        await Navigation.PushAsync(new ConstanciaPagoPage(aprobado));
    }
}
