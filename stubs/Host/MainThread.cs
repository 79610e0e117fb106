// Part of the host stand-in (stand-in for the Android device): the device's main (UI) thread. One
// thread pumps a queue; the dispatcher, the synchronization context and the animation ticker all
// post to it. It also tells when the app has settled: nothing queued, no animation running, no
// HTTP request in flight and no async handler still running, unless the app waits on the person.
using System.Collections.Concurrent;
using System.Diagnostics;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Dispatching;

namespace DrareNia.Host;

public sealed class MainLooper : SynchronizationContext, IDispatcher, IDispatcherProvider, IDisposable
{
    private readonly BlockingCollection<Action> _queue = new();
    private readonly Thread _thread;
    private int _busy;              // actions queued or running
    private int _asyncOperations;   // async void methods still running
    private int _timers;            // delayed actions and running timers
    private static int _httpInFlight;
    private static readonly IDisposable HttpObserver = ObserveHttp();

    public MainLooper()
    {
        _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
        _thread.Start();
    }

    public Func<bool> WaitingOnPerson { get; set; } = () => false;
    public StandInTicker Ticker { get; private set; }

    private void Loop()
    {
        SetSynchronizationContext(this);
        Ticker = new StandInTicker(this);
        foreach (var action in _queue.GetConsumingEnumerable())
        {
            try { action(); }
            catch (Exception ex)
            {
                // As on a device, an exception escaping a handler is reported; here the app goes on.
                Console.Error.WriteLine("[host] unhandled: " + ex);
            }
            finally { Interlocked.Decrement(ref _busy); }
        }
    }

    public bool OnMainThread => Thread.CurrentThread == _thread;

    public void Post(Action action)
    {
        Interlocked.Increment(ref _busy);
        try { _queue.Add(action); }
        catch (InvalidOperationException) { Interlocked.Decrement(ref _busy); }
    }

    /// <summary>Runs the function on the main thread and waits for its value.</summary>
    public T Invoke<T>(Func<T> func)
    {
        if (OnMainThread) return func();
        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        Post(() =>
        {
            try { done.SetResult(func()); }
            catch (Exception ex) { done.SetException(ex); }
        });
        return done.Task.GetAwaiter().GetResult();
    }

    public void Invoke(Action action) => Invoke(() => { action(); return true; });

    /// <summary>Waits until the app has settled; false when it is still busy after the timeout.</summary>
    public bool WaitIdle(TimeSpan timeout)
    {
        var clock = Stopwatch.StartNew();
        int quietChecks = 0;
        while (clock.Elapsed < timeout)
        {
            bool quiet = Volatile.Read(ref _busy) == 0 && Volatile.Read(ref _timers) == 0
                && !(Ticker?.IsRunning ?? false) && Volatile.Read(ref _httpInFlight) == 0
                && (Volatile.Read(ref _asyncOperations) == 0 || WaitingOnPerson());
            // Settled only when it stays quiet across a few checks, so a continuation about to be
            // posted by a finishing request is not missed.
            quietChecks = quiet ? quietChecks + 1 : 0;
            if (quietChecks >= 3) return true;
            Thread.Sleep(5);
        }
        return false;
    }

    // SynchronizationContext
    public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));
    public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
    public override void OperationStarted() => Interlocked.Increment(ref _asyncOperations);
    public override void OperationCompleted() => Interlocked.Decrement(ref _asyncOperations);
    public override SynchronizationContext CreateCopy() => this;

    // IDispatcher
    public bool IsDispatchRequired => !OnMainThread;
    public bool Dispatch(Action action) { Post(action); return true; }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Interlocked.Increment(ref _timers);
        Task.Delay(delay).ContinueWith(_ => Post(() =>
        {
            Interlocked.Decrement(ref _timers);
            action();
        }));
        return true;
    }

    public IDispatcherTimer CreateTimer() => new LooperTimer(this);

    // IDispatcherProvider: the main thread's dispatcher serves every thread, so work from a
    // background thread is marshalled to it.
    public IDispatcher GetForCurrentThread() => this;

    public void Dispose() => _queue.CompleteAdding();

    private static IDisposable ObserveHttp() =>
        DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
        {
            if (listener.Name != "HttpHandlerDiagnosticListener") return;
            listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
            {
                if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref _httpInFlight);
                else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref _httpInFlight);
            }), (name, _, _) => name.StartsWith("System.Net.Http.HttpRequestOut"));
        }));

    private sealed class Observer<T>(Action<T> onNext) : IObserver<T>
    {
        public void OnCompleted() { }
        public void OnError(Exception error) { }
        public void OnNext(T value) => onNext(value);
    }

    private sealed class LooperTimer(MainLooper looper) : IDispatcherTimer
    {
        private Timer _timer;
        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => _timer != null;
        public event EventHandler Tick;

        public void Start()
        {
            if (_timer != null) return;
            Interlocked.Increment(ref looper._timers);
            _timer = new Timer(_ => looper.Post(() =>
            {
                if (_timer == null) return;
                Tick?.Invoke(this, EventArgs.Empty);
                if (!IsRepeating) Stop();
            }), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            if (_timer == null) return;
            _timer.Dispose();
            _timer = null;
            Interlocked.Decrement(ref looper._timers);
        }
    }
}

/// <summary>Animation frames, fired on the main thread while an animation runs.</summary>
public sealed class StandInTicker(MainLooper looper) : Ticker
{
    private Timer _timer;

    public override bool IsRunning => _timer != null;

    public override void Start()
    {
        if (_timer != null) return;
        _timer = new Timer(_ => looper.Post(() => { if (_timer != null) Fire?.Invoke(); }), null, 0, 16);
    }

    public override void Stop()
    {
        _timer?.Dispose();
        _timer = null;
    }
}
