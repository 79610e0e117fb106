using System;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace DrareNia
{
    public partial class NotificacionesPage : ContentPage
    {
        public NotificacionesPage()
        {
            // Loads the XAML and wires btnNotificaciones to its Clicked handler.
            InitializeComponent();
        }

        /// <summary>
        /// Async void matches the Clicked signature, but nothing awaits it, so any exception must
        /// be caught here.
        /// </summary>
        private async void btnNotificaciones_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Intenta abrir la configuración del sistema
                AppInfo.ShowSettingsUI();
            }
            catch (Exception ex)
            {
                // Muestra un mensaje de error si no se puede abrir la configuración
                await DisplayAlert("Error", "Ocurrió un error al intentar abrir la configuración: " + ex.Message, "OK");
            }
        }
    }
}
