/*
 * Loads sedes and agents from the agents service, filters the agents of one sede into the Unidades
 * list, and draws agents as pins on a Google map. LoadAgentes must finish before LoadUnidades,
 * which filters the cached lstAgentes. LoadPlaces tags each pin with its agent, so a tap routed
 * through OnPinClicked binds and shows SlidingFrame, which the page must assign first.
 * GetCurrentLocationAsync centres the same map on the device position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DrareNia.Helpers;
using DrareNia.Models;
using DrareNia.Services;
using Maui.GoogleMaps;
using SkiaSharp;
using PropertyChanged;
using System.Collections.ObjectModel;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;
using Map = Maui.GoogleMaps.Map;

namespace DrareNia.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class AgentesViewModel
    {
        private readonly AgentesService _agentesService;

        public ObservableCollection<SedeDto> Sedes { get; set; }
        public ObservableCollection<AgenteDto> Unidades { get; set; }
        /// <summary>
        /// Cache of every agent from the service; null until LoadAgentes has completed.
        /// </summary>
        public List<AgenteDto> lstAgentes { get; set; }
        public INavigation Navigation { get; set; }
        public Grid SlidingFrame { get; set; }

        public AgentesViewModel()
        {
            _agentesService = ServiceProviderHelper.GetService<AgentesService>();
        }

        public async void LoadSedes()
        {
            List<SedeDto> lstSedes = await _agentesService.GetSedes();
            Sedes = new ObservableCollection<SedeDto>(lstSedes);
        }

        public async void LoadAgentes()
        {
            lstAgentes = await _agentesService.GetAgentes();
        }

        /// <summary>
        /// Keeps agents whose idPagina equals idSede and whose idAgUbicPrincipal is null or 0; e.g.
        /// for idSede 3, an agent with idPagina 3 and idAgUbicPrincipal 0 is kept, one with
        /// idAgUbicPrincipal 7 is not.
        /// </summary>
        public void LoadUnidades(int idSede)
        {
            var unidades = lstAgentes
                .Where(x => x.idPagina == idSede && (x.idAgUbicPrincipal == null || x.idAgUbicPrincipal == 0))
                .ToList();
            Unidades = new ObservableCollection<AgenteDto>(unidades);
        }

        /// <summary>
        /// Reads a packaged image, resizes it to width by height with high-quality filtering,
        /// re-encodes it as PNG and wraps the bytes in a map marker; any failure is logged and
        /// yields a white default marker.
        /// </summary>
        private async Task<BitmapDescriptor> LoadAndScaleMarkerIconAsync(string fileName, int width, int height)
        {
            try
            {
                using var stream = await FileSystem.OpenAppPackageFileAsync(fileName);
                using var bitmap = SKBitmap.Decode(stream);

                var resizedBitmap = bitmap.Resize(new SKImageInfo(width, height), SKFilterQuality.High);

                using var image = SKImage.FromBitmap(resizedBitmap);
                using var data = image.Encode(SKEncodedImageFormat.Png, 100);

                var memoryStream = new MemoryStream();
                data.SaveTo(memoryStream);
                // Rewinds the stream so the descriptor reads the PNG from its first byte.
                memoryStream.Position = 0;

                return BitmapDescriptorFactory.FromStream(memoryStream);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine($"No se pudo cargar o escalar el ícono {fileName}: {ex.Message}");
                return BitmapDescriptorFactory.DefaultMarker(Color.FromArgb("#FFFFFF"));
            }
        }

        public async void LoadPlaces(Map map, List<AgenteDto> lstMarcadores)
        {
            // Clearing first makes each call replace the pins instead of adding to them.
            map.Pins.Clear();
            // Detached first, so calling LoadPlaces again on the same map keeps one handler.
            map.PinClicked -= OnPinClicked;
            map.PinClicked += OnPinClicked;

            // With no markers the map is left empty and the camera does not move.
            if (lstMarcadores == null || lstMarcadores.Count == 0)
                return;

            // Cargar el icono predeterminado desde el bundle
            var mapIcon = BitmapDescriptorFactory.FromBundle("marker");

            foreach (var marcador in lstMarcadores)
            {
                var pin = new Maui.GoogleMaps.Pin
                {
                    Label = marcador.Nombre,
                    Position = new Position(
                        Convert.ToDouble(marcador.Latitud),
                        Convert.ToDouble(marcador.Longitud)),
                    Icon = mapIcon // Icono predeterminado desde bundle
                };

                // Lets OnPinClicked recover the agent behind a tapped pin.
                pin.BindingContext = marcador;
                map.Pins.Add(pin);
            }

            // Centrar en el último marcador
            var lastPosition = new Position(
                Convert.ToDouble(lstMarcadores[^1].Latitud),
                Convert.ToDouble(lstMarcadores[^1].Longitud));
            await map.MoveCamera(CameraUpdateFactory.NewPositionZoom(lastPosition, 15));
        }

        private void OnPinClicked(object sender, PinClickedEventArgs e)
        {
            // Pins without an agent as binding context are ignored; SlidingFrame must already be
            // assigned for this branch to run.
            if (e.Pin.BindingContext is AgenteDto agenteSeleccionado)
            {
                SlidingFrame.BindingContext = agenteSeleccionado;
                SlidingFrame.IsVisible = true;
            }
        }

        public async Task<Position?> GetCurrentLocationAsync(Map map)
        {
            try
            {
                // Medium accuracy with a 10-second timeout; a null location or any exception
                // returns null and leaves the camera where it was.
                var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10));
                var location = await Geolocation.GetLocationAsync(request);
                if (location != null)
                {
                    var position = new Position(location.Latitude, location.Longitude);
                    await map.MoveCamera(CameraUpdateFactory.NewPositionZoom(position, 15));
                    return position;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error obtaining location: " + ex.Message);
            }
            return null;
        }
    }
}
