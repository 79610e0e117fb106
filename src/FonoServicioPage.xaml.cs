/*
 * Binds the page to its own view model and, each time the page appears, runs LoadFonosServicio
 * behind a loading popup that closes when the load returns.
 */
using CommunityToolkit.Maui.Views;
using DrareNia.ViewModels;

namespace DrareNia;

public partial class FonoServicioPage : ContentPage
{
    private readonly FonoServicioViewModel _fonoServicioViewModel;

    public FonoServicioPage()
    {
        InitializeComponent();
        _fonoServicioViewModel = new FonoServicioViewModel();
        BindingContext = _fonoServicioViewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        var loading = new Loading();
        this.ShowPopup(loading);
        await _fonoServicioViewModel.LoadFonosServicio();
        loading?.Close();
    }
}
