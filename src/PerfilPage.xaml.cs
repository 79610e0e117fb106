/*
 * Profile screen that binds a PerfilViewModel holding the user and reloads that user's supply
 * contracts behind an overlay each time the page appears. Tapping a contract opens its current
 * receipt, and the profile button opens the edit form with the same UserDto. Back and exit both
 * end in NavigateToNewPageAndClearStack, which forgets the userId and leaves MenuOpcionesPage
 * alone on the stack.
 */
using DrareNia.Models;
using DrareNia.ViewModels;


namespace DrareNia;

public partial class PerfilPage : ContentPage
{
    private readonly PerfilViewModel _perfilViewModel;
    private bool _isPopupClosed=false;
    public PerfilPage()
    {
        InitializeComponent();

        _perfilViewModel = new PerfilViewModel();

        _perfilViewModel.userDto = new UserDto();

        BindingContext = _perfilViewModel;

    }

    public PerfilPage(UserDto userDto)
    {
        InitializeComponent();

        _perfilViewModel = new PerfilViewModel();

        // Trims the name on the caller's own UserDto object, so the change is visible outside this
        // page; a null vNombre throws here.
        userDto.vNombre = userDto.vNombre.Trim();
        _perfilViewModel.userDto = userDto;

        BindingContext = _perfilViewModel;

    }


    protected async override void OnAppearing()
    {
        base.OnAppearing();
        await DrareNia.Helpers.OverlayHelper.ShowOverlayAndExecute(this, async () =>
        {
            await _perfilViewModel.GetAllSuministros();
        });
    }

    protected override bool OnBackButtonPressed()
    {
        // Prevent the app from going back
        MainThread.BeginInvokeOnMainThread(async () => await NavigateToNewPageAndClearStack());
        // Returning true cancels the default back navigation; the stack reset is queued on the
        // main thread instead.
        return true;
    }

    private async Task NavigateToNewPageAndClearStack()
    {
        Preferences.Remove("userId");
        // Navigate to the new page
        if (Application.Current.MainPage is NavigationPage navigationPage)
        {
            // Push the new page onto the navigation stack
            await navigationPage.PushAsync(new MenuOpcionesPage());

            // Clear the entire navigation stack except for the new page
            while (navigationPage.Navigation.NavigationStack.Count > 1)
            {
                // Runs after the push, so removing index 0 repeatedly strips the older pages and
                // stops with the new MenuOpcionesPage as the only one.
                navigationPage.Navigation.RemovePage(navigationPage.Navigation.NavigationStack[0]);
            }
        }
        else
        {
            // If the main page is not a NavigationPage, set the new page as the main page
            Application.Current.MainPage = new NavigationPage(new MenuOpcionesPage());
        }

    }

    private async void contratosListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        // Setting SelectedItem to null below fires this handler again with null, which this check
        // ignores.
        if (e.SelectedItem == null)
            return;

        var item = e.SelectedItem as SuministroDto;
        (sender as ListView).SelectedItem = null;

        await Navigation.PushAsync(new PerfilReciboActualPage(item.CONTRATO.ToString(), _perfilViewModel.userDto));
    }

    private async void BtnPerfil_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new PerfilFormPage(_perfilViewModel.userDto));
    }

    private async void BtnSalir_Clicked(object sender, EventArgs e)
    {
        // Keeps the remember-me key but sets it to "0", while the other saved login values are
        // removed.
        Preferences.Set("recuerdame", "0");

        Preferences.Remove("id");
        Preferences.Remove("correo");
        Preferences.Remove("clave");

        Preferences.Remove("tipoRegistro");
        Preferences.Remove("nroDni");
        Preferences.Remove("suministros");
        Preferences.Remove("nombres");
        Preferences.Remove("userId");
        await NavigateToNewPageAndClearStack();
    }
}
