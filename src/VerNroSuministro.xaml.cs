/*
 * Popup that shows an Image the user can pinch to zoom between 1x and 4x, drag to move, and
 * double-tap to reset. The pinch, pan and double-tap handlers share the scale and offset fields,
 * and each gesture records a base value when it starts and saves its final value when it ends.
 */
namespace DrareNia;

public partial class VerNroSuministro : CommunityToolkit.Maui.Views.Popup
{
    // Variables para el zoom y la traslación
    double currentScale = 1;
    /// <summary>
    /// Base scale for the running pinch, because e.Scale is relative to when the gesture began.
    /// </summary>
    double startScale = 1;
    double xOffset = 0;
    double yOffset = 0;
    double xStart = 0;
    double yStart = 0;
    const double minScale = 1;
    const double maxScale = 4;

    public VerNroSuministro()
    {
        InitializeComponent();
    }

    private void BtnCerrar_Clicked(object sender, EventArgs e)
    {
        Close();
    }

    void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
    {
        if (e.Status == GestureStatus.Started)
        {
            startScale = currentScale;
        }
        else if (e.Status == GestureStatus.Running)
        {
            // Calcula la nueva escala
            currentScale = startScale * e.Scale;
            // Clamps the result, so a start of 2 with e.Scale 3 gives 6, capped to 4.
            currentScale = Math.Max(minScale, Math.Min(currentScale, maxScale));
            ((Image)sender).Scale = currentScale;
        }
        else if (e.Status == GestureStatus.Completed || e.Status == GestureStatus.Canceled)
        {
            startScale = currentScale;
        }
    }

    void OnPanUpdated(object sender, PanUpdatedEventArgs e)
    {
        if (e.StatusType == GestureStatus.Started)
        {
            xStart = e.TotalX;
            yStart = e.TotalY;
        }
        else if (e.StatusType == GestureStatus.Running)
        {
            // Adds this drag's movement to the saved offset, so an offset of 10 plus a 25 drag
            // gives 35.
            double newTranslationX = xOffset + (e.TotalX - xStart);
            double newTranslationY = yOffset + (e.TotalY - yStart);
            ((Image)sender).TranslationX = newTranslationX;
            ((Image)sender).TranslationY = newTranslationY;
        }
        else if (e.StatusType == GestureStatus.Completed || e.StatusType == GestureStatus.Canceled)
        {
            // Saving the final position lets the next drag continue from here.
            xOffset = ((Image)sender).TranslationX;
            yOffset = ((Image)sender).TranslationY;
        }
    }

    void OnDoubleTap(object sender, EventArgs e)
    {
        // Restablece el zoom y la posición al hacer doble toque
        currentScale = 1;
        // The next pinch starts from this reset scale, because Started copies currentScale.
        xOffset = 0;
        yOffset = 0;
        ((Image)sender).Scale = currentScale;
        ((Image)sender).TranslationX = 0;
        ((Image)sender).TranslationY = 0;
    }
}
