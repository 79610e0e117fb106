/*
 * Code-behind for a page that loads its XAML layout and, when the logout button is clicked,
 * navigates Shell to the LoginPage route.
 */
using CommunityToolkit.Maui.Views;
using Maui.GoogleMaps;
using DrareNia.Models;
using DrareNia.Services;
using ZXing.Net.Maui.Controls;
using ZXing.Net.Maui;
using System;
using Microsoft.Maui;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Controls;
using System.Runtime.Intrinsics.X86;
using DrareNia.Helpers;
using System.Text.Json;
using Serilog;

namespace DrareNia;

public partial class MainPage : ContentPage
{
   
    public MainPage()
    {
		
        InitializeComponent();     
        


    }

    private async void OnLogoutButtonClicked(object sender, EventArgs e)
    {
        // The leading "//" makes this an absolute Shell route, which resets the navigation stack
        // instead of pushing onto it.
        await Shell.Current.GoToAsync("//LoginPage");
    }

}
