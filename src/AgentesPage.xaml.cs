using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using DrareNia.ViewModels;
using DrareNia.Models;
using Maui.GoogleMaps;
using Map = Maui.GoogleMaps.Map;
using Layout = Microsoft.Maui.Controls.Layout;
using Microsoft.Maui.Layouts;





namespace DrareNia;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AgentesPage : ContentPage
{
    private readonly AgentesViewModel _agentesViewModel;
    /// <summary>
    /// Both pan handlers share this start position and the dragging flag. Each gesture resets them
    /// on Started.
    /// </summary>
    private double _startingY; // Posición inicial
    private bool _isDragging;
    private System.Diagnostics.Stopwatch _stopwatch;
    private const int SwipeThreshold = 500; // in milliseconds

    

    public AgentesPage()
    {
        InitializeComponent();

        _agentesViewModel = new AgentesViewModel();

    
        // Pasar la referencia de Navigation a ViewModel.
        _agentesViewModel.Navigation = Navigation;
        // SlidingFrame and SlidingGrid are the same element, so changes made through the view
        // model and through this page affect one panel.
        _agentesViewModel.SlidingFrame = SlidingGrid;

        BindingContext = _agentesViewModel;

        _stopwatch = new System.Diagnostics.Stopwatch();


        _map.MapType = Maui.GoogleMaps.MapType.Street;

        if (_agentesViewModel.SlidingFrame.BindingContext != null)
        {
            PrintProperties(_agentesViewModel.SlidingFrame.BindingContext);
        }



    }

    private void PrintProperties(object obj)
    {
        if (obj == null)
        {
            Console.WriteLine("El objeto es nulo.");
            return;
        }

        var properties = obj.GetType().GetProperties();

        Console.WriteLine($"Propiedades del objeto {obj.GetType().Name}:");

        foreach (var property in properties)
        {
            object value = property.GetValue(obj);
            Console.WriteLine($"{property.Name}: {value}");
        }

    }

    //Metodo que ira a un boton de cerrar el frame
    private void OnAgentInfoBlockSwiped(object sender, SwipedEventArgs e)
    {
        // Only a downward swipe hides the panel. Other directions leave it as it is.
        if (e.Direction == SwipeDirection.Down)
        {
            _agentesViewModel.SlidingFrame.IsVisible = false;
        }
    }

    protected override async void OnAppearing()
    {
        _agentesViewModel.LoadSedes();
        _agentesViewModel.LoadAgentes();

        var currentPosition = await _agentesViewModel.GetCurrentLocationAsync(_map);

        //LOCACION PARA PRUEBAS RAPIDAS
        Position position = new Position(-3.743673, -73.251632);
        // Without a location fix the camera goes to this fixed position instead.
        if (currentPosition == null)
            await _map.MoveCamera(CameraUpdateFactory.NewPositionZoom(position, 15));

        base.OnAppearing();
    }


    // Activaciones de localizacion
    private async Task<PermissionStatus> CheckAndRequestLocationPermission()
    {
        PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
        if (status == PermissionStatus.Granted)
            return status;

        // On iOS a denied permission is returned without asking again.
        if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
        {
            // Prompt the user to turn on in settings
            // On iOS once a permission has been denied it may not be requested again from the application
            return status;
        }

        if (Permissions.ShouldShowRationale<Permissions.LocationWhenInUse>())
        {
            // Prompt the user with additional information as to why the permission is needed
        }

        status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();

        return status;
    }



    //Cada vez que se selecciona una sede, se llama a este metodo para cargar sus unidades correspondientes
    private void PickerSede_SelectedIndexChanged(object sender, EventArgs e)
    {

        // SelectedItem is null when the picker has no selection, for example after its list is
        // reloaded, hence the check below.
        var selectedSede = (SedeDto)((Picker)sender).SelectedItem;
        if (selectedSede != null)
        {
            _agentesViewModel.LoadUnidades(selectedSede.Pag_idPagina);

        }
    }

    private void BtnFiltrar_Clicked(object sender, EventArgs e)
    {
        var selectedUnidad = PickerUnidad.SelectedItem as AgenteDto;

        if (selectedUnidad != null)
        {

            // A unit is itself an AgenteDto. The agents shown are those whose idAgUbicPrincipal
            // equals the chosen unit's idAgUbic.
            List<AgenteDto> agentesFiltrados = _agentesViewModel.lstAgentes.Where(x => x.idAgUbicPrincipal == selectedUnidad.idAgUbic).ToList();

            _agentesViewModel.LoadPlaces(_map, agentesFiltrados); //Ubica los agentes filtrados
        }


    }


    private void OnInfoButtonTapped(object sender, EventArgs e)
    {
        // This placeholder text shows in the panel until an agent is chosen. It matches the
        // FallbackValue used in the XAML bindings.
        _agentesViewModel.SlidingFrame.BindingContext = new AgenteDto
        {
            Nombre = "Elegir un agente para ver esta información",
            Direccion = "Elegir un agente para ver esta información",
            Descripcion = "Elegir un agente para ver esta información"
        };

        _agentesViewModel.SlidingFrame.IsVisible = true;

    }


    void OnInfoButtonPanUpdated(object sender, PanUpdatedEventArgs e)
    {
        Console.WriteLine("Inicio OnInfoButtonPanUpdated");

        switch (e.StatusType)
        {

            case GestureStatus.Started:
                // Record where the panel sits when the drag starts. TotalY is measured from the
                // gesture's start, so each Running update adds it to this base.
                _startingY = SlidingGrid.TranslationY;
                _isDragging = true;
                _stopwatch.Restart();  // Start the stopwatch
                SlidingGrid.IsVisible = true;
                break;

            case GestureStatus.Running:
                if (_isDragging)
                {
                    double newY = _startingY + e.TotalY;

                    // Only negative offsets are applied, which moves the panel upward from its
                    // rest position. Downward movement in this handler is ignored.
                    if (newY < 0)
                    {
                        SlidingGrid.TranslationY = newY;

                    }
                }
                break;

            case GestureStatus.Completed:
            case GestureStatus.Canceled:
                _isDragging = false;
                _stopwatch.Stop();  // Stop the stopwatch

                // Check if the Frame has been moved and if it was a significant swipe
                if (_stopwatch.ElapsedMilliseconds > SwipeThreshold && SlidingGrid.TranslationY > 50)
                {
                    
                    SlidingGrid.IsVisible = false; // Hide the Frame
                    SlidingGrid.TranslationY = 0;
                }

                // After an upward drag the panel snaps back to its rest offset and stays visible,
                // so release never leaves it floating half-raised.
                if(SlidingGrid.TranslationY < 0)
                {
                    SlidingGrid.TranslationY = 0;
                    _agentesViewModel.SlidingFrame.IsVisible = true;

                }

                break;
        }
    


}


    // Supongamos que movableContent es el contenido que deseas mover hacia arriba y hacia abajo.
    void OnPanUpdated(object sender, PanUpdatedEventArgs e)
    {
        switch (e.StatusType)
        {
            case GestureStatus.Started:
                _startingY = MovableContent.TranslationY;
                _isDragging = true;
                _stopwatch.Restart();

                break;

            case GestureStatus.Running:
                if (_isDragging)
                {
                    double newY = _startingY + e.TotalY;

                    // Limitar el movimiento
                    if (newY < 0)
                    {
                        MovableContent.TranslationY = Math.Max(newY, -SlidingGrid.Height);
                    }

                    //Deslizar en la direccion correcta
                    if (newY > 0)
                    {
                        MovableContent.TranslationY = newY;
                        SlidingGrid.TranslationY = newY;
                        MyStackLayout.TranslationY = newY;

                        // Umbral alcanzado
                        if (newY >= 10)
                        {
                            SlidingGrid.IsVisible = false;
                            SlidingGrid.TranslationY = 0;
                            MovableContent.TranslationY = 0;
                            MyStackLayout.TranslationY = 0;
                        }
                    }
                }
                break;

            case GestureStatus.Completed:
            case GestureStatus.Canceled:
                _isDragging = false;

                _stopwatch.Stop();

                // Ajustar la posición final
                if (MovableContent.TranslationY > 0)
                {
                    MovableContent.TranslationY = 0;
                    SlidingGrid.TranslationY = 0;
                    MyStackLayout.TranslationY = 0;

                }
                else if (MovableContent.TranslationY < -SlidingGrid.Height)
                {
                    MovableContent.TranslationY = -SlidingGrid.Height;

                }
                break;
        }
    }


    private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
    {
        ScrollView scrollView = sender as ScrollView;

        // Si estás en el límite superior
        if (e.ScrollY <= 0)
        {
            Console.WriteLine("Estás en el límite superior");

            // Poner el contenido del visor a su estado superior
            MovableContent.TranslationY = 0;
            SlidingGrid.TranslationY = 0;
            MyStackLayout.TranslationY = 0;
            SlidingGrid.IsVisible = false;
            SlidingGrid.TranslationY = 0;
            MovableContent.TranslationY = 0;
            MyStackLayout.TranslationY = 0;
        }

        // Si estás en el límite inferior
        if (scrollView != null && e.ScrollY >= (scrollView.ContentSize.Height - scrollView.Height))
        {
            Console.WriteLine("Estás en el límite inferior");
        }

    }


}
