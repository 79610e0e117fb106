/*
 * Fills the about page's labels with the app name, version and build number from AppInfo.
 */
namespace DrareNia;

public partial class AcercaPage : ContentPage
{
    public AcercaPage()
    {
        InitializeComponent();
        LblNombre.Text = AppInfo.Name;
        LblVersion.Text = $"Versión {AppInfo.VersionString} ({AppInfo.BuildString})";
    }
}
