/*
 * Drives an onboarding carousel: Skip jumps to the last slide, Next moves forward until the end,
 * and Finish opens the options menu, stores that first launch is over and removes this page from
 * the stack.
 */
using DrareNia.ViewModels;

namespace DrareNia;

public partial class SwiperPage : ContentPage
{
    private SwiperViewModel viewModel;

    public SwiperPage()
    {
        InitializeComponent();
        NavigationPage.SetHasNavigationBar(this, false);

        this.viewModel = new SwiperViewModel();
        this.BindingContext = viewModel;
    }

    private int GetCurrentIndex()
    {
        return this.mainCarouselView.Position;
    }

    private void BtnSkip_Clicked(object? sender, EventArgs e)
    {
        this.mainCarouselView.Position = viewModel.Items.Count - 1;
    }

    private void BtnNext_Clicked(object? sender, EventArgs e)
    {
        var index = GetCurrentIndex();

        // On the last slide, for example index 2 of 3 items, Next leaves the position unchanged.
        if (index < viewModel.Items.Count - 1)
        {
            this.mainCarouselView.Position = index + 1;
        }
    }

    private void BtnFinish_Clicked(object? sender, EventArgs e)
    {
        Navigation.PushAsync(new MenuOpcionesPage());

        // Guardar la preferencia del usuario
        Preferences.Set("isFirstOpenApp", false);

        // Eliminar esta pantalla del stack
        Navigation.RemovePage(this.Navigation.NavigationStack.FirstOrDefault(x => x.GetType().Name == "SwiperPage"));
    }
}
