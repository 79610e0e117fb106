/*
 * Yes/no popup whose close result, "1" for yes or "0" for no, tells the caller which button was
 * tapped.
 */
using System;
using CommunityToolkit.Maui.Views;

namespace DrareNia;

public partial class VolverAfiliarCliente : Popup
{
	public VolverAfiliarCliente()
	{
		InitializeComponent();

    }

	private void BtnNo_Clicked(object sender, EventArgs e)
	{
		Close("0");
    }

    private void BtnSi_Clicked(object sender, EventArgs e)
    {
        Close("1");
    }
}
