using System;
using System.Threading;
using CommunityToolkit.Maui.Core.Platform;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;

namespace DrareNia;

public partial class RecuperarClavePage : ContentPage
{
    public RecuperarClavePage()
    {
        // Se inicializa el componente de la vista
        InitializeComponent();
    }

    // Método que se ejecuta cuando el campo de texto recibe el foco
    private void TxtCorreo_Focused(object sender, FocusEventArgs e)
    {
        // Se ajustan las propiedades de animación y apariencia del label
        lblPlaceholderCorreo.FontSize = 11;
        // The font shrinks at once, but the move is not awaited and runs over 80 ms, so the label
        // rises above the entry instead of covering the typed text.
        lblPlaceholderCorreo.TranslateTo(0, -20, 80, Easing.Linear);
    }

    // Método que se ejecuta cuando el campo de texto pierde el foco
    private void TxtCorreo_Unfocused(object sender, FocusEventArgs e)
    {
        // Si el campo de texto no está vacío, se disminuye el tamaño del label
        if (!string.IsNullOrWhiteSpace(TxtCorreo.Text))
        {
            // Se ajustan las propiedades de animación y apariencia del label
            lblPlaceholderCorreo.FontSize = 11;
            // With text present the label stays raised, even after losing focus, so it never
            // overlaps what was typed.
            lblPlaceholderCorreo.TranslateTo(0, -20, 80, Easing.Linear);
        }
        // Si el campo de texto está vacío, se aumenta el tamaño del label
        else
        {
            // Se ajustan las propiedades de animación y apariencia del label
            lblPlaceholderCorreo.FontSize = 15;
            // An empty field puts the label back over the entry at size 15 so it acts as a
            // placeholder; this differs from the "Small" size set in XAML.
            lblPlaceholderCorreo.TranslateTo(0, 0, 80, Easing.Linear);
        }
    }

    // Método que se ejecuta cuando el campo de texto se completa
    private void TxtCorreo_Completed(object sender, EventArgs e)
    {
        // Ocultar el teclado
        _ = ((Entry)sender).HideKeyboardAsync(CancellationToken.None);
    }

    // Método que se ejecuta cuando se hace clic en el botón "Recuperar Clave"
    private async void BtnRecuperarClave_Clicked(object sender, EventArgs e)
    {
        // Verificar si el correo está vacío
        if (string.IsNullOrWhiteSpace(TxtCorreo.Text))
        {
            // Mostrar un mensaje de advertencia si el campo de correo está vacío
            await DisplayAlert("Advertencia", "Ingrese su correo", "OK");
        }
        else
        {
            var popup = new Loading();

            this.ShowPopup(popup);

            // The popup is closed right after it is shown, so it only appears briefly before the
            // confirmation alert.
            popup?.Close();

            // Mostrar un mensaje de confirmación
            await DisplayAlert("Confirmación", "Se ha enviado un correo de recuperación de clave.", "OK", "Cancelar");

            // Regresar a la página anterior
            await Navigation.PopAsync();
        }
    }
}
