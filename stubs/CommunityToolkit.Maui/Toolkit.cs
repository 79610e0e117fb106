// Stand-in for CommunityToolkit.Maui (not served here): popups, toasts, the keyboard helper and the
// builder hook, with only the members the app calls. What a device would draw (the open popups and
// the toasts shown) is kept where the host stand-in (stubs/Host) reads it.
using System.Collections.ObjectModel;
using Microsoft.Maui.Hosting;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]

namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
    }
}

namespace CommunityToolkit.Maui.Core
{
    public enum ToastDuration { Short, Long }
}

namespace CommunityToolkit.Maui.Core.Platform
{
    public static class KeyboardExtensions
    {
        /// <summary>Hides the soft keyboard; the stand-in device has none, so there is nothing to hide.</summary>
        public static Task<bool> HideKeyboardAsync(this ITextInput targetView, CancellationToken token) => Task.FromResult(true);
    }
}

namespace CommunityToolkit.Maui.Alerts
{
    using CommunityToolkit.Maui.Core;

    public class Toast
    {
        /// <summary>Every toast shown, in order, for the screen that shows them.</summary>
        public static event Action<Toast> Shown;

        public string Text { get; init; }

        public static Toast Make(string message, ToastDuration duration = ToastDuration.Short, double textSize = 14) =>
            new Toast { Text = message };

        public Task Show(CancellationToken token = default)
        {
            Shown?.Invoke(this);
            return Task.CompletedTask;
        }
    }
}

namespace CommunityToolkit.Maui.Views
{
    /// <summary>A view shown over the page until Close is called; its one child is its content.</summary>
    public class Popup : ContentView
    {
        private static readonly ObservableCollection<Popup> open = new();
        private TaskCompletionSource<object> _result = new();

        /// <summary>The popups on screen, the newest last.</summary>
        public static ReadOnlyObservableCollection<Popup> Open { get; } = new(open);

        public bool CanBeDismissedByTappingOutsideOfPopup { get; set; } = true;

        internal Task<object> Result => _result.Task;

    /// <summary>True while a caller awaits what the popup is closed with, that is while it waits on the person.</summary>
    public bool IsResultAwaited { get; private set; }

        internal void Show(Page page, bool awaited = false)
        {
            if (open.Contains(this)) return;
            _result = new TaskCompletionSource<object>();
            IsResultAwaited = awaited;
            Parent ??= page;
            open.Add(this);
        }

        public void Close(object result = null)
        {
            if (!open.Remove(this)) return;
            _result.TrySetResult(result);
        }
    }

    public static class PopupExtensions
    {
        public static void ShowPopup(this Page page, Popup popup) => popup.Show(page);

        public static Task<object> ShowPopupAsync(this Page page, Popup popup)
        {
            popup.Show(page, awaited: true);
            return popup.Result;
        }
    }
}
