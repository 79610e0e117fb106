/*
 * Shows a loading popup each time this page appears, waits for its view model to load the
 * artefactos the bound page uses, closes the popup, and returns to the previous page on request.
 */
using DrareNia.Services;
using DrareNia.ViewModels;
using CommunityToolkit.Maui.Views;


namespace DrareNia;

public partial class CalculaConsumoPage : ContentPage
{
	private readonly CalculaConsumosViewModel _consumosViewModel;

	public CalculaConsumoPage()
	{
		InitializeComponent();

		_consumosViewModel = new();
		// The XAML bindings resolve against this single view model instance, which is kept for the
		// page's lifetime.
		BindingContext = _consumosViewModel;
	}

    protected async override void OnAppearing()
    {
        base.OnAppearing();

		var loading = new Loading();
		this.ShowPopup(loading);

		await _consumosViewModel.LoadArtefactos();

		// The popup closes only after the await, so it covers the whole load.
		loading?.Close();

	}

    private async void BtnVolverInicio_Clicked(object sender, EventArgs e)
    {
		await Navigation.PopAsync();
    }
}
