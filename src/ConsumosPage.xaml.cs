/*
 * Displays consumption data for one supply string: the constructor stores it on a new view model
 * bound to the page, and each appearance awaits that model's load behind a loading popup.
 */
using DrareNia.ViewModels;
using CommunityToolkit.Maui.Views;

namespace DrareNia
{
    public partial class ConsumosPage : ContentPage
    {
        private readonly ConsumoViewModel _consumoViewModel;

        public ConsumosPage(string suministro)
        {
            InitializeComponent();
            _consumoViewModel = new ConsumoViewModel();
            _consumoViewModel.suministro = suministro;
            BindingContext = _consumoViewModel;
        }
        protected override async void OnAppearing()
        {
            Loading loading = new Loading();

            this.ShowPopup(loading);

            // The popup stays open until this load completes; base.OnAppearing runs only
            // afterwards.
            await _consumoViewModel.LoadConsumos();
            if (loading != null)
            {
                loading.Close();
            }
            base.OnAppearing();
        }
    }
}
