/*
 * Popup that shows the message passed to its constructor in its label.
 */
using CommunityToolkit.Maui.Views;

namespace DrareNia;

public partial class MensajeBloqueo : Popup
{
	public MensajeBloqueo(string mensaje)
	{
		InitializeComponent();
		LblMensaje.Text = mensaje;

    }
}
