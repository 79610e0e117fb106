/*
 * Saving shows an alert and then returns to the navigation root, while cancelling pops only this
 * page.
 */
using Microsoft.Maui.Controls;
using System;

namespace DrareNia
{
    public partial class ConfirmationPage : ContentPage
    {
        public ConfirmationPage()
        {
            InitializeComponent();
        }

        private async void OnSaveButtonClicked(object sender, EventArgs e)
        {
            // For simulation, let's display a message
            await DisplayAlert("Confirmation", "Save button clicked", "OK");
            // Runs only after the alert is dismissed, because DisplayAlert is awaited.
            await Navigation.PopToRootAsync();
        }

        private async void OnCancelButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
