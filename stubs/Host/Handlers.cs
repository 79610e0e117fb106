// Part of the host stand-in (stand-in for the Android device): the platform side of MAUI. Every
// element gets a handler whose platform view is a plain object, so pages navigate, layouts take
// children and alerts and animations reach the host; nothing is drawn, the screen is text.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Platform;

namespace DrareNia.Host;

public sealed class StandInViewHandler : ViewHandler<IView, object>
{
    public static readonly CommandMapper<IView, StandInViewHandler> Commands = new(ViewCommandMapper)
    {
        ["RequestNavigation"] = (handler, view, arg) => handler.Navigate((IStackNavigation)view, (NavigationRequest)arg),
    };

    public StandInViewHandler() : base(new PropertyMapper<IView, StandInViewHandler>(), Commands) { }

    protected override object CreatePlatformView() => new object();

    // The platform's layout pass: a layout measures and arranges its children; any view takes its
    // requested size. Text and images have no size of their own, since nothing is drawn.
    public override Size GetDesiredSize(double widthConstraint, double heightConstraint)
    {
        var size = VirtualView is ICrossPlatformLayout layout ? layout.CrossPlatformMeasure(widthConstraint, heightConstraint) : Size.Zero;
        return new Size(VirtualView.Width >= 0 ? VirtualView.Width : size.Width, VirtualView.Height >= 0 ? VirtualView.Height : size.Height);
    }

    public override void PlatformArrange(Rect frame)
    {
        if (VirtualView is ICrossPlatformLayout layout) layout.CrossPlatformArrange(new Rect(Point.Zero, frame.Size));
    }

    public override void Invoke(string command, object args = null)
    {
        base.Invoke(command, args);
        // A layout's new children get handlers, as the platform creates their views.
        if (command is "Add" or "Insert" && args is LayoutHandlerUpdate update && update.View.Handler == null)
            update.View.ToHandler(MauiContext);
    }

    private void Navigate(IStackNavigation navigation, NavigationRequest request)
    {
        var top = request.NavigationStack.LastOrDefault();
        if (top != null && top.Handler == null) top.ToHandler(MauiContext);
        navigation.NavigationFinished(request.NavigationStack);
    }
}

public sealed class StandInElementHandler : ElementHandler<IElement, object>
{
    public StandInElementHandler() : base(new PropertyMapper<IElement, StandInElementHandler>()) { }

    protected override object CreatePlatformElement() => new object();
}

public sealed class StandInHandlersFactory(IMauiHandlersFactory app) : IMauiHandlersFactory
{
    public IElementHandler GetHandler(Type type) =>
        typeof(IView).IsAssignableFrom(type) ? new StandInViewHandler() : new StandInElementHandler();

    public IElementHandler GetHandler<T>() where T : IElement => GetHandler(typeof(T));

    public Type GetHandlerType(Type iview) =>
        typeof(IView).IsAssignableFrom(iview) ? typeof(StandInViewHandler) : typeof(StandInElementHandler);

    public IMauiHandlersCollection GetCollection() => app.GetCollection();

    public object GetService(Type serviceType) => GetHandler(serviceType);
}

/// <summary>
/// The app's services as the device's MAUI context serves them: the app's own registrations, with
/// the platform's handlers, dispatcher, animation manager and alert presenters put in front.
/// </summary>
public sealed class DeviceServices(IServiceProvider app, MainLooper looper, Func<Page, AlertArguments, Task<bool>> displayAlert)
    : IServiceProvider, IKeyedServiceProvider
{
    private readonly Dictionary<Type, object> _platform = new()
    {
        [typeof(IMauiHandlersFactory)] = new StandInHandlersFactory((IMauiHandlersFactory)app.GetService(typeof(IMauiHandlersFactory))),
        [typeof(IDispatcher)] = looper,
        [typeof(ITicker)] = looper.Ticker,
        [typeof(IAnimationManager)] = new AnimationManager(looper.Ticker),
    };

    public object GetService(Type serviceType) =>
        _platform.TryGetValue(serviceType, out var service) ? service : app.GetService(serviceType);

    public object GetKeyedService(Type serviceType, object serviceKey) =>
        serviceKey as string == "Microsoft.Maui.Controls.DisplayAlert" && serviceType == typeof(Func<Page, AlertArguments, Task<bool>>)
            ? displayAlert
            : (app as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey);

    public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
        GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No keyed service {serviceType} '{serviceKey}'.");
}

/// <summary>Android's text sizes for the named sizes (Small, Medium, Large...) that pages use.</summary>
public sealed class NamedSizes : IFontNamedSizeService
{
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10,
        NamedSize.Small or NamedSize.Body or NamedSize.Default => 14,
        NamedSize.Caption => 12,
        NamedSize.Subtitle => 16,
        NamedSize.Medium => 17,
        NamedSize.Large => 22,
        NamedSize.Title => 24,
        NamedSize.Header => 96,
        _ => 14
    };
}
