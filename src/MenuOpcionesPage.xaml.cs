using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using DrareNia.Models;
using DrareNia.Helpers;
using Serilog;
using System.Runtime;
using System.Text.Json;
using Microsoft.Maui;

#if ANDROID
using Android;
using Android.Content.PM;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
#else
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
#endif

namespace DrareNia;
public partial class MenuOpcionesPage : ContentPage
{
    VersionDto versionDto;
    public MenuOpcionesPage()
    {
        InitializeComponent();
        Preferences.Remove("userId");
        NavigationPage.SetHasNavigationBar(this, false);
        LoadMenuItems();

#if ANDROID
        if (!ConnectionHelper.IsConnectedToInternet())
        {
            SinInternet notificacionPopup = new SinInternet();
            this.ShowPopup(notificacionPopup);


        }
#endif


    }

    protected async override void OnAppearing()
    {


#if ANDROID
        base.OnAppearing();
        string version = AppInfo.BuildString;
        Log.Information("Versión de la app: " + version);
        versionDto = await GetVersionMiDordelix();

        if (versionDto == null)
        {
            return;
        }

        if (versionDto.bloqueo.Equals("0"))
        {
            if (Convert.ToInt16(version) < Convert.ToInt16(versionDto.version))
            {
                if (!await DisplayAlert("App Mi DORDELIX", "Hay una nueva versión disponible. ¿Desea actualizarla ahora?", "Aceptar", "Cancelar"))
                    return;
                var storeLink = ConfigHelper.URL_PLAY_STORE;
                try
                {
                    // Abrir el enlace en el navegador predeterminado
                    await Microsoft.Maui.ApplicationModel.Launcher.OpenAsync(new Uri(storeLink));
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Error opening Store link: " + ex.Message);
                }
            }
        }
        else if (versionDto.bloqueo.Equals("1"))
        {
            this.ShowPopup(new MensajeBloqueo(versionDto.msjbloqueo));
        }

#endif
    }

    private void LoadMenuItems()
    {
        var menuItems = new List<MenuItemDto>
        {
           
            new MenuItemDto { Icon = "ic_mielor", Title = "Mi Dordelix", Tag = "MiDordelix" },
            new MenuItemDto { Icon = "ic_pago.png", Title = "Pagar mi recibo", Tag = "PagarRecibo" },
            new MenuItemDto { Icon = "ic_agente", Title = "Agentes", Tag = "Agentes" },
            new MenuItemDto { Icon = "ic_fonoservicio", Title = "Fonoservicio", Tag = "FonoServicio" },
            new MenuItemDto { Icon = "ic_calculadora", Title = "Calcula tu consumo", Tag = "CalculaConsumo" },
            new MenuItemDto { Icon = "ic_compartir", Title = "Compartir app", Tag = "Compartir" },
            new MenuItemDto { Icon = "ic_acerca", Title = "Acerca Mi Dordelix", Tag = "Acerca" },
            new MenuItemDto { Icon = "ic_afiliar", Title = "Afiliación al Recibo Digital", Tag = "Afiliacion" },
       };

        menuListView.ItemsSource = menuItems;
    }

    private async void menuListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        if (e.SelectedItem == null)
        {
            return;
        }

        var item = e.SelectedItem as MenuItemDto;

        // Deseleccionar el elemento seleccionado
        ((ListView)sender).SelectedItem = null;
        string tag = item.Tag;

        switch (tag)
        {
            case "MiDordelix":
                await Navigation.PushAsync(new LoginPage());
                break;
            case "PagarRecibo":
                await Navigation.PushAsync(new PagarReciboPage());
                break;
            case "Agentes":
                await Navigation.PushAsync(new AgentesPage());
                break;
            case "FonoServicio":
                await Navigation.PushAsync(new FonoServicioPage());
                break;
            case "Comunicados":
                await Navigation.PushAsync(new ComunicadosPage());
                break;
            case "Compartir":
                try
                {
                    var shareService = Share.Default;
                    var request = new ShareTextRequest
                    {
                        Title = "Compartir texto",
                        Text = "¡Descarga el app Mi Dordelix y consulta tus recibos y muchas cosas más! - https://www.dordelix.example"
                    };

                    await shareService.RequestAsync(request);
                }
                catch (Exception ex)
                {
                    // Manejar excepción, por ejemplo, mostrar mensaje de error
                    await DisplayAlert("Error", "Ocurrió un error al intentar compartir: " + ex.Message, "OK");
                }
                break;
            case "Notificaciones":
                await Navigation.PushAsync(new NotificacionesPage());
                break;
            case "Acerca":
                await Navigation.PushAsync(new AcercaPage());
                break;
            case "Afiliacion":
                await Navigation.PushAsync(new AfiliacionReciboDigital());
                break;
            case "CalculaConsumo":
                await Navigation.PushAsync(new CalculaConsumoPage());
                break;
            default:
                break;
        }
    }

    async Task<VersionDto> GetVersionMiDordelix()
    {
        VersionDto versionDto = null;
        try
        {
            var client = new HttpClient();
            var response = await client.GetAsync(ConfigHelper.URL_VERSION_APP);

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                versionDto = JsonSerializer.Deserialize<VersionDto>(content);
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }
        return versionDto;
    }
}
