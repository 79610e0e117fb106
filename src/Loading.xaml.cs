using CommunityToolkit.Maui.Views;

namespace DrareNia;

/// <summary>
/// Shown over a page while a service call runs; the caller closes it when the call returns.
/// </summary>
public partial class Loading : Popup
{
	public Loading()
	{
		InitializeComponent();
	}
}
