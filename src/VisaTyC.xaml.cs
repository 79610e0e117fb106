/*
 * Popup showing a web page sized to the screen; its buttons close it, handing the caller "1" when
 * accepted or "0" when cancelled.
 */
using System;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace DrareNia;

public partial class VisaTyC : Popup
{
    public VisaTyC()
    {
        InitializeComponent();
        webViewTyC.Source = "https://www1.terms.example/app/";
        DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

        // Extract the desired properties from DisplayInfo
        double deviceWidth = mainDisplayInfo.Width / mainDisplayInfo.Density; // Convert width to DIP
        double deviceHeight = mainDisplayInfo.Height / mainDisplayInfo.Density; // Convert height to DIP

        // Screen size in DIP minus fixed margins: a 1080x2340 pixel screen at density 3 yields
        // height 530 and width 300.
        webViewTyC.HeightRequest=deviceHeight-250;
        webViewTyC.WidthRequest= deviceWidth-60;

    }

    private void BtnCancelar_Clicked(object sender, EventArgs e)
    {
        Close("0");
    }

    private void BtnAceptar_Clicked(object sender, EventArgs e)
    {
        Close("1");
    }

}
