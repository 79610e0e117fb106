/*
 * A popup whose retry button closes it only once the connection check reports internet access.
 */
using CommunityToolkit.Maui.Views;
using DrareNia.Helpers;

namespace DrareNia;

public partial class SinInternet : Popup
{
	public SinInternet()
	{
		InitializeComponent();
	}

	private void BtnReintentar_Clicked(object sender, EventArgs e)
	{
		// If still offline, the popup stays open so the user can retry.
		if(ConnectionHelper.IsConnectedToInternet())
		{
			Close();
		}
	}
}
