/*
 * Menu page for one supply number, offering the current bill, payment history, kWh consumption and
 * a way back to the contract list. The constructor gets the user service, builds a view model that
 * holds the supply, and fills a fixed four-item menu for the ListView. Selecting an item clears
 * the selection, then switches on its Tag to push the matching page or pop back.
 */
using DrareNia.Helpers;
using DrareNia.Models;
using DrareNia.Services;
using DrareNia.ViewModels;
using System;
using System.Collections.ObjectModel;

namespace DrareNia;

public partial class PerfilReciboActualPage : ContentPage
{

    ObservableCollection<MenuItemDto> _menuItems;
    public ObservableCollection<MenuItemDto> MenuItems
    {
        get => _menuItems;
        set
        {
            // Skips the change notification when the same or an equal collection is assigned
            // again.
            if (Equals(_menuItems, value)) return;
            _menuItems = value;
            OnPropertyChanged(nameof(MenuItems));
        }
    }

    private readonly UserService _userService;

    private readonly string _suministro;

    private readonly UserDto _userDto;

    private readonly PerfilReciboActualViewModel _perfilReciboActualViewModel;

    public PerfilReciboActualPage(string suministro, UserDto userDto)
    {
        InitializeComponent();
        _userService = ServiceProviderHelper.GetService<UserService>();
        _suministro = suministro;
        _userDto = userDto;

        _perfilReciboActualViewModel = new PerfilReciboActualViewModel();
        _perfilReciboActualViewModel.suministro = _suministro;
        this.BindingContext = _perfilReciboActualViewModel;

        MenuItems = new ObservableCollection<MenuItemDto>
        {
            new MenuItemDto { Title = "Recibo Actual", Icon = "ic_reciboactual", Tag = "ReciboActual" },
            new MenuItemDto { Title = "Historial de Pagos", Icon = "ic_historial", Tag = "Historial" },
            new MenuItemDto { Title = "Mis Consumos kW/h", Icon = "ic_consumo", Tag = "Consumos" },
            new MenuItemDto { Title = "Volver a mis contratos", Icon = "ic_volver", Tag = "Volver" },
        };

        // ItemsSource is set directly, so the list shows the menu even though the BindingContext
        // is the view model.
        MenuListView.ItemsSource = MenuItems;
    }

    protected override bool OnBackButtonPressed()
    {

        // Navigation is async but this override must return synchronously, so the pop is queued
        // on the main thread.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            // Back pops to the contract list page this page was opened from.
            await Navigation.PopAsync();
        });

        // Retornar true para evitar que el sistema realice la acción predeterminada de retroceso.
        return true; // Devuelve false si no quieres sobreescribir el comportamiento predeterminado.

    }


    /// <summary>
    /// Pops this page, like the Volver menu item and the hardware back button.
    /// </summary>
    private async void BtnVolver_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopAsync();
    }


    private async void MenuListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {

        // Clearing SelectedItem below raises this event again with null, and this guard ignores
        // that second call.
        if (e.SelectedItem == null) return;

        var item = e.SelectedItem as MenuItemDto;
        // Reseteo el seleccion
        ((ListView)sender).SelectedItem = null;

        switch (item.Tag)
        {
            case "ReciboActual":

                // The current-bill page needs the supply's details, so they are fetched through a
                // supply login first; the other pages take only the supply number.
                UserSuministroDto suministroDto = await _userService.LoginSuministro(_suministro);
                await Navigation.PushAsync(new ReciboActualPage(suministroDto));

                break;
            case "Historial":
                await Navigation.PushAsync(new HistorialPagosPage(_suministro));
                break;
            case "Consumos":
                await Navigation.PushAsync(new ConsumosPage(_suministro));
                break;
            // Returns to the contract list by popping this page.
            case "Volver":
                await Navigation.PopAsync();
                break;

        }
    }





}
