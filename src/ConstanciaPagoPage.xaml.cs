/*
 * Shows a payment receipt built from a response DTO and lets the user share it as an image or go
 * back to the options menu. The constructor puts the DTO in a view model that serves as the
 * binding context. The back button and the home button both call the same routine, which makes the
 * menu page the only page on the navigation stack. Sharing captures the `ContentToCapture` view,
 * re-encodes it as PNG with SkiaSharp into a cache file, and opens the system share sheet.
 */
using DrareNia.ViewModels;
using SkiaSharp;

namespace DrareNia;
public partial class ConstanciaPagoPage : ContentPage
{
    private readonly ConstanciaPagoViewModel _constanciaPagoViewModel;


    public ConstanciaPagoPage(Models.VisaResponseDto visaResponseDto)
    {
        InitializeComponent();
        NavigationPage.SetHasNavigationBar(this, false);

        _constanciaPagoViewModel = new ConstanciaPagoViewModel();

        // The DTO is set before `BindingContext`, so the first binding pass already reads it.
        _constanciaPagoViewModel.visaResponseDto = visaResponseDto;

        BindingContext = _constanciaPagoViewModel;
    }

    /// <summary>
    /// Returning true consumes the back press, so the default pop does not run. The navigation is
    /// queued on the main thread because this override cannot await.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            await NavigateToNewPageAndClearStack();
        });
        return true;
    }

    private async Task NavigateToNewPageAndClearStack()
    {
        // Pushing the menu first keeps a page visible while the older pages are removed from the
        // bottom. For example, [A, Receipt] becomes [A, Receipt, Menu] and then [Menu].
        if (Application.Current.MainPage is NavigationPage navigationPage)
        {
            // Navega a la nueva página
            await navigationPage.PushAsync(new MenuOpcionesPage());

            // Limpiar la pila de navegación
            while (navigationPage.Navigation.NavigationStack.Count > 1)
            {
                navigationPage.Navigation.RemovePage(navigationPage.Navigation.NavigationStack[0]);
            }
        }
        else
        {
            // Si no hay NavigationPage, simplemente cambia MainPage
            Application.Current.MainPage = new NavigationPage(new MenuOpcionesPage());
        }
    }

    private async void BtnInicio_Clicked(object sender, EventArgs e)
    {
        await NavigateToNewPageAndClearStack();
    }
    private async void BtnCompartir_Clicked(object sender, EventArgs e)
    {
        await CompartirControlComoImagenAsync(ContentToCapture);
    }

    /// <summary>
    /// Works on any view; the share button passes `ContentToCapture`.
    /// </summary>
    public async Task CompartirControlComoImagenAsync(View view)
    {
        try
        {
            // Capturar el contenido del control como imagen
            var screenshot = await view.CaptureAsync();
            if (screenshot == null)
            {
                await Application.Current.MainPage.DisplayAlert("Error", "No se pudo capturar la imagen.", "OK");
                return;
            }

            using (var stream = new MemoryStream())
            {
                // The capture stream is copied into a `MemoryStream` so it can be rewound before
                // decoding.
                await screenshot.CopyToAsync(stream);  // Copiar el Stream a un MemoryStream

                // Establecer la posición del stream para leer desde el inicio
                stream.Seek(0, SeekOrigin.Begin);

                using var bitmap = SKBitmap.Decode(stream);

                using (var image = SKImage.FromBitmap(bitmap))
                using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
                {
                    // Guardar la imagen en un archivo temporal
                    var imagePath = Path.Combine(FileSystem.Current.CacheDirectory, "constancia_pago.png");
                    // The file name is fixed, so each share overwrites the previous image.
                    using (var fileStream = File.Create(imagePath))
                    {
                        data.SaveTo(fileStream);
                        fileStream.Close();

                        // Compartir la imagen
                        var shareFile = new ShareFileRequest
                        {
                            Title = "Compartir Imagen",
                            File = new ShareFile(imagePath)
                        };
                        // The file is closed above, so the receiving app gets the whole image.
                        await Share.Default.RequestAsync(shareFile);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Manejo de errores
            Console.WriteLine("Error al compartir el control: " + ex.Message);
            // Exceptions from capturing, decoding, writing the file or sharing all end here and
            // are shown to the user.
            await Application.Current.MainPage.DisplayAlert("Error", "Ocurrió un error al intentar compartir: " + ex.Message, "OK");
        }
    }
}
