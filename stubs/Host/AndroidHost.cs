// Part of the host stand-in (stand-in for the Android device): starts the app as Android does
// (MainApplication, then the MainLauncher activity) and plays the person's input. The console
// program (Program.cs) and the tests drive it the same way: a command in, the screen out.
using System.Globalization;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Runtime;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Views;
using Maui.GoogleMaps;
using Microsoft.Maui.Platform;
using Map = Maui.GoogleMaps.Map;
using Microsoft.Maui.Controls.Internals;

namespace DrareNia.Host;

public sealed class AndroidHost : IDisposable
{
    private static readonly TimeSpan SettleTimeout = TimeSpan.FromSeconds(30);
    private readonly MainLooper _looper = new();
    private readonly Screen _screen = new();
    private readonly Instrumentation _instrumentation = new();
    private readonly List<string> _toasts = new();
    private readonly List<AlertArguments> _alerts = new();
    private readonly Action<string> _print;
    private DeviceEssentials _device;
    private MainApplication _application;
    private MainActivity _activity;
    private Window _window;

    private AndroidHost(Action<string> print) { _print = print; }

    /// <summary>Starts the app on a device whose data (preferences, files) is in dataFolder.</summary>
    public static AndroidHost Start(string dataFolder, Action<string> print = null)
    {
        var host = new AndroidHost(print ?? Console.WriteLine);
        host._looper.WaitingOnPerson = () => host._alerts.Count > 0 || Popup.Open.Any(p => p.IsResultAwaited);
        host._looper.Invoke(() => host.Boot(dataFolder));
        host._looper.WaitIdle(SettleTimeout);
        return host;
    }

    private void Boot(string dataFolder)
    {
        Microsoft.Maui.Dispatching.DispatcherProvider.SetCurrent(_looper);
        DependencyService.RegisterSingleton<IFontNamedSizeService>(new NamedSizes());
        _device = new DeviceEssentials(dataFolder, _print);
        _device.Install();
        foreach (var popup in Popup.Open.ToList()) popup.Close();
        Toast.Shown += OnToast;

        // Android creates the [Application] class first; its OnCreate builds the MAUI app.
        _application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
        _instrumentation.CallApplicationOnCreate(_application);

        var services = new DeviceServices(_application.Services, _looper, DisplayAlert);
        _application.Application.ToHandler(new MauiContext(services));
        var windowContext = new MauiContext(services);
        _window = (Window)_application.Application.CreateWindow(new ActivationState(windowContext));
        _window.ToHandler(windowContext);
        _window.Page.ToHandler(windowContext);

        // Then the MainLauncher activity, which registers the connectivity receiver on resume.
        _activity = new MainActivity();
        _instrumentation.CallActivityOnCreate(_activity, null);
        ((IWindow)_window).Created();
        _instrumentation.CallActivityOnResume(_activity);
        ((IWindow)_window).Activated();
    }

    private void OnToast(Toast toast)
    {
        lock (_toasts) _toasts.Add(toast.Text);
    }

    private Task<bool> DisplayAlert(Page page, AlertArguments alert)
    {
        _alerts.Add(alert);
        return alert.Result.Task;
    }

    public Page CurrentPage => _looper.Invoke(() => (_window.Page as NavigationPage)?.CurrentPage ?? _window.Page);

    /// <summary>The screen as text: the page, the popups over it, a pending alert, and the toasts shown since the last screen.</summary>
    public string Screen()
    {
        return _looper.Invoke(() =>
        {
            var lines = new List<string> { global::DrareNia.Host.Screen.Render(Items()) };
            if (_alerts.Count > 0)
            {
                var alert = _alerts[0];
                var buttons = new[] { alert.Cancel, alert.Accept }.Where(b => b != null);
                lines.Add($"-- alert: {alert.Title} / {alert.Message} [{string.Join(" | ", buttons)}] --");
            }
            lock (_toasts)
            {
                lines.AddRange(_toasts.Select(t => "toast: " + t));
                _toasts.Clear();
            }
            return string.Join(Environment.NewLine, lines);
        });
    }

    private List<ScreenItem> Items() => _screen.Read(CurrentPage, Popup.Open.ToList());

    /// <summary>Runs one command as the person's input, waits for the app to settle, and prints what it has to say.</summary>
    public void Run(string command)
    {
        var words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string verb = words[0].ToLowerInvariant(), rest = words.Length > 1 ? words[1].Trim() : "";
        string error = _looper.Invoke(() =>
        {
            LayOut();
            return Execute(verb, rest);
        });
        if (error != null) _print(error);
        if (!_looper.WaitIdle(SettleTimeout)) _print("(the app is still busy)");
        if (verb == "screen") _print(Screen());
    }

    private string Execute(string verb, string rest)
    {
        switch (verb)
        {
            case "screen":
            case "quit":
                return null;
            case "tap":
                return Tap(rest, 1);
            case "doubletap":
                return Tap(rest, 2);
            case "drag":
            {
                // Started, one update with the totals, completed: the drag as MAUI's pan handler reports it.
                var (target, d) = Numbers(rest, 2);
                return WithGesture<PanGestureRecognizer>(target, (view, pan) =>
                {
                    IPanGestureController controller = pan;
                    controller.SendPanStarted(view, 1);
                    // A device's pan handler reports many updates while the finger moves, each
                    // with the running total from the start; here a single update carries the full
                    // totals, so a handler that reacts to each step runs only once.
                    controller.SendPan(view, d[0], d[1], 1);
                    controller.SendPanCompleted(view, 1);
                });
            }
            case "pinch":
            {
                var (target, scale) = Numbers(rest, 1);
                return WithGesture<PinchGestureRecognizer>(target, (view, pinch) =>
                {
                    IPinchGestureController controller = pinch;
                    controller.SendPinchStarted(view, new Point(0.5, 0.5));
                    // On a device a pinch reports many small scale steps, each relative to the
                    // previous one, at the point between the fingers; here one step carries the
                    // whole scale at the view's centre.
                    controller.SendPinch(view, scale[0], new Point(0.5, 0.5));
                    controller.SendPinchEnded(view);
                });
            }
            case "scroll":
            {
                var (target, y) = Numbers(rest, 1);
                if (target == null) return "a target and its numbers are needed";
                var (item, error) = Find(target);
                if (error != null) return error;
                // The scroll view the target is in (or is) scrolls to Y; as on a phone, only a change is reported.
                for (Element e = item.Element; e != null; e = e.Parent)
                    if (e is ScrollView scrollView)
                    {
                        ((IScrollViewController)scrollView).SetScrolledPosition(scrollView.ScrollX, y[0]);
                        return null;
                    }
                return $"{target} is not in a scroll view";
            }
            case "type":
            {
                var (target, text) = LastWord(rest, allowEmpty: true);
                return WithTarget<Entry>(target, entry =>
                {
                    ((IView)entry).IsFocused = true;
                    // The text arrives in a single assignment, so Text changes once; on a device
                    // the keyboard changes it at each keystroke and raises TextChanged for each
                    // character.
                    entry.Text = text;
                    ((IView)entry).IsFocused = false;
                });
            }
            case "enter":
                return WithTarget<Entry>(rest, entry => entry.SendCompleted());
            case "pick":
            {
                var (target, choice) = LastWord(rest);
                return WithTarget<Picker>(target, picker =>
                {
                    int index = int.TryParse(choice, out int i) ? i : picker.Items.IndexOf(choice);
                    ((IView)picker).IsFocused = true;
                    picker.SelectedIndex = index;
                    ((IView)picker).IsFocused = false;
                });
            }
            case "check":
            case "uncheck":
                return WithTarget<CheckBox>(rest, box => box.IsChecked = verb == "check");
            case "swipe":
            {
                var (target, position) = LastWord(rest);
                // Position jumps straight to the given index, with no finger swipe, animation or
                // positions in between as on a device.
                return WithTarget<CarouselView>(target, carousel => carousel.Position = int.Parse(position));
            }
            case "answer":
                if (_alerts.Count == 0) return "no alert to answer";
                var alert = _alerts[0];
                if (rest != alert.Accept && rest != alert.Cancel) return $"the alert has no button \"{rest}\"";
                _alerts.RemoveAt(0);
                alert.SetResult(rest == alert.Accept);
                return null;
            case "back":
                // The hardware back key: the page is asked first, then the navigation pops.
                if (_window.Page is NavigationPage navigation && !navigation.SendBackButtonPressed() && navigation.Navigation.NavigationStack.Count <= 1)
                    _print("[device] the app was left with back");
                return null;
            case "offline":
            case "online":
                _device.Connectivity.SetOnline(verb == "online");
                _application.SendBroadcast(new Intent(ConnectivityManager.ConnectivityAction));
                return null;
            default:
                return $"unknown command: {verb}";
        }
    }

    // What the person acts on has been laid out on the display, as Android does before each frame.
    private void LayOut()
    {
        var display = DeviceDisplay.Current.MainDisplayInfo;
        var bounds = new Rect(0, 0, display.Width / display.Density, display.Height / display.Density);
        foreach (IView view in Popup.Open.Prepend<Element>(CurrentPage).OfType<IView>())
        {
            // Each view on it has its platform view, as the platform creates them for a page's tree.
            foreach (var child in ((IVisualTreeElement)view).GetVisualTreeDescendants().OfType<IView>().Where(v => v.Handler == null))
                child.ToHandler(_window.Handler.MauiContext);
            view.Measure(bounds.Width, bounds.Height);
            view.Arrange(bounds);
        }
    }

    private static (string Target, string Value) LastWord(string rest, bool allowEmpty = false)
    {
        // "type dniEntry 12345678": the target is the first word; a quoted target may hold spaces.
        if (rest.StartsWith('"'))
        {
            int end = rest.IndexOf('"', 1);
            if (end > 0) return (rest[1..end], rest[(end + 1)..].Trim());
        }
        var parts = rest.Split(' ', 2);
        return (parts[0], parts.Length > 1 ? parts[1] : (allowEmpty ? "" : null));
    }

    private static (string Target, double[] Numbers) Numbers(string rest, int count)
    {
        // "drag Toca para ver información del agente 0 -200": the target is what the last numbers leave.
        var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length <= count) return (null, null);
        var numbers = words[^count..].Select(w => double.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : double.NaN).ToArray();
        return numbers.Any(double.IsNaN) ? (null, null) : (string.Join(' ', words[..^count]).Trim('"'), numbers);
    }

    private (ScreenItem Item, string Error) Find(string target)
    {
        int nth = 0;
        int hash = target.LastIndexOf('#');
        if (hash > 0 && int.TryParse(target[(hash + 1)..], out int n)) { nth = n; target = target[..hash]; }
        var items = Items();
        // The newest popup covers the page: its elements are aimed at first.
        var popupStart = items.FindLastIndex(i => i.Element is Popup);
        var visible = popupStart >= 0 ? items.Skip(popupStart).ToList() : items.Concat(global::DrareNia.Host.Screen.Pins(items)).ToList();
        var matches = visible.Where(i => i.Keys.Contains(target)).ToList();
        if (matches.Count == 0) matches = visible.Where(i => i.Keys.Any(k => string.Equals(k, target, StringComparison.OrdinalIgnoreCase))).ToList();
        return nth < matches.Count ? (matches[nth], null) : (null, $"no such target on screen: {target}{(nth > 0 ? "#" + nth : "")}");
    }

    private string WithTarget<T>(string target, Action<T> act) where T : Element
    {
        var (item, error) = Find(target);
        if (error != null) return error;
        if (item.Element is not T element) return $"{target} is not a {typeof(T).Name.ToLowerInvariant()}";
        if (element is VisualElement { IsEnabled: false }) return $"{target} is disabled";
        act(element);
        return null;
    }

    private string Tap(string target, int taps)
    {
        var (item, error) = Find(target);
        if (error != null) return error;
        if (item.Pin != null)
        {
            ((Map)item.Element).SendPinClicked(item.Pin);
            return null;
        }
        switch (item.Element)
        {
            case VisualElement { IsEnabled: false }:
                return $"{target} is disabled";
            case Button button:
                ((IButtonController)button).SendClicked();
                return null;
            case ImageButton imageButton:
                ((IButtonController)imageButton).SendClicked();
                return null;
        }
        // A tap lands on the nearest element with a tap gesture of that many taps, else selects the list row it is in.
        var tapped = GestureOn<TapGestureRecognizer>(item.Element, gesture => gesture.NumberOfTapsRequired == taps);
        if (tapped.View != null)
        {
            foreach (var gesture in tapped.Gestures)
                SendTapped.Invoke(gesture, new object[] { tapped.View, null });
            return null;
        }
        if (item.Cell is { } cell && taps == 1)
        {
            cell.List.SelectedItem = cell.Item;
            return null;
        }
        return $"{target} cannot be {(taps == 1 ? "tapped" : "double-tapped")}";
    }

    /// <summary>The nearest element, from the target up, with gestures of the kind; the gesture goes to that element.</summary>
    private static (View View, List<T> Gestures) GestureOn<T>(Element element, Func<T, bool> accepts) where T : IGestureRecognizer
    {
        for (Element e = element; e != null && e is not Page && e is not Popup; e = e.Parent)
            if (e is View view && view.GestureRecognizers.OfType<T>().Where(accepts).ToList() is { Count: > 0 } gestures)
                return (view, gestures);
        return (null, null);
    }

    private string WithGesture<T>(string target, Action<View, T> act) where T : IGestureRecognizer
    {
        if (target == null) return "a target and its numbers are needed";
        var (item, error) = Find(target);
        if (error != null) return error;
        var (view, gestures) = GestureOn<T>(item.Element, _ => true);
        if (view == null) return $"{target} has no {typeof(T).Name.Replace("GestureRecognizer", "").ToLowerInvariant()} gesture";
        if (!view.IsEnabled) return $"{target} is disabled";
        foreach (var gesture in gestures) act(view, gesture);
        return null;
    }

    private static readonly MethodInfo SendTapped = typeof(TapGestureRecognizer)
        .GetMethods(BindingFlags.Instance | BindingFlags.NonPublic).First(m => m.Name == "SendTapped");

    public void Dispose()
    {
        try
        {
            _looper.Invoke(() =>
            {
                _instrumentation.CallActivityOnPause(_activity);
                Toast.Shown -= OnToast;
                foreach (var popup in Popup.Open.ToList()) popup.Close();
            });
        }
        finally { _looper.Dispose(); }
    }
}
