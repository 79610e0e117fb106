/*
 * Shows one supply's payment history: the constructor binds a view model holding the supply value,
 * and each appearance shows a loading popup until that view model finishes loading the history.
 */
using CommunityToolkit.Maui.Views;
using DrareNia.ViewModels;

namespace DrareNia;

public partial class HistorialPagosPage : ContentPage
{
    private readonly string _suministro;
    private readonly HistorialPagoViewModel _historialPagoViewModel;
    public HistorialPagosPage(string suministro)
    {
        InitializeComponent();
        _suministro = suministro;
        _historialPagoViewModel = new HistorialPagoViewModel();
        _historialPagoViewModel.suministro = _suministro;
        BindingContext = _historialPagoViewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        var loading = new Loading();
        this.ShowPopup(loading);
        // Runs on every appearance, so returning to the page reloads the history.
        await _historialPagoViewModel.LoadHistorialPagos();
        loading?.Close();
    }
}
