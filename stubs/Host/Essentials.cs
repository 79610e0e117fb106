// Part of the host stand-in (stand-in for the Android device): the device services the app calls
// through MAUI Essentials. Preferences and files live in the device's data folder, so a second
// start with the same folder sees what the first stored; the launcher, browser and share sheet
// print what they are handed; the location comes from the DEVICE_LOCATION setting ("lat,lon").
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace DrareNia.Host;

public sealed class DeviceEssentials
{
    public DeviceEssentials(string dataFolder, Action<string> print)
    {
        Directory.CreateDirectory(dataFolder);
        Preferences = new FilePreferences(Path.Combine(dataFolder, "preferences.json"));
        Connectivity = new DeviceConnectivity();
        Opener = new Opener(print);
        Files = new DeviceFiles(dataFolder);
    }

    public FilePreferences Preferences { get; }
    public DeviceConnectivity Connectivity { get; }
    public Opener Opener { get; }
    public DeviceFiles Files { get; }

    /// <summary>Puts the device's services behind the Essentials facades, as the platform does.</summary>
    public void Install()
    {
        Set(typeof(Microsoft.Maui.Storage.Preferences), "SetDefault", Preferences);
        Set(typeof(Microsoft.Maui.Networking.Connectivity), "SetCurrent", Connectivity);
        Set(typeof(Launcher), "SetDefault", Opener);
        Set(typeof(Browser), "SetDefault", Opener);
        Set(typeof(Share), "SetDefault", Opener);
        Set(typeof(Geolocation), "SetDefault", new DeviceLocation());
        Set(typeof(AppInfo), "SetCurrent", new DeviceAppInfo());
        Set(typeof(DeviceDisplay), "SetCurrent", new DeviceScreen());
        Set(typeof(DeviceInfo), "SetCurrent", new DeviceIdentity());
        Set(typeof(FileSystem), "SetCurrent", Files);
    }

    // The facades take an implementation only through these internal setters (MAUI 10.0.100).
    private static void Set(Type facade, string setter, object implementation) =>
        facade.GetMethod(setter, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!
            .Invoke(null, new[] { implementation });
}

public sealed class FilePreferences(string path) : IPreferences
{
    private readonly object _lock = new();

    private Dictionary<string, string> Load() =>
        File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new();

    private static string Key(string key, string sharedName) => string.IsNullOrEmpty(sharedName) ? key : sharedName + "/" + key;

    public bool ContainsKey(string key, string sharedName = null)
    {
        lock (_lock) return Load().ContainsKey(Key(key, sharedName));
    }

    public void Remove(string key, string sharedName = null) => Update(values => values.Remove(Key(key, sharedName)));

    public void Clear(string sharedName = null) =>
        Update(values =>
        {
            foreach (var key in values.Keys.Where(k => string.IsNullOrEmpty(sharedName) ? !k.Contains('/') : k.StartsWith(sharedName + "/")).ToList())
                values.Remove(key);
        });

    public void Set<T>(string key, T value, string sharedName = null) =>
        Update(values => values[Key(key, sharedName)] = Convert.ToString(value, CultureInfo.InvariantCulture));

    public T Get<T>(string key, T defaultValue, string sharedName = null)
    {
        lock (_lock)
        {
            if (!Load().TryGetValue(Key(key, sharedName), out var text)) return defaultValue;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return type == typeof(DateTime) ? (T)(object)DateTime.Parse(text, CultureInfo.InvariantCulture)
                : type == typeof(DateTimeOffset) ? (T)(object)DateTimeOffset.Parse(text, CultureInfo.InvariantCulture)
                : (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    private void Update(Action<Dictionary<string, string>> change)
    {
        lock (_lock)
        {
            var values = Load();
            change(values);
            File.WriteAllText(path, JsonSerializer.Serialize(values));
        }
    }
}

public sealed class DeviceConnectivity : IConnectivity
{
    /// <summary>
    /// Starts online and changes only through SetOnline, unlike MAUI, which reports the device's
    /// real network state.
    /// </summary>
    public NetworkAccess NetworkAccess { get; private set; } = NetworkAccess.Internet;
    public IEnumerable<ConnectionProfile> ConnectionProfiles =>
        NetworkAccess == NetworkAccess.None ? Array.Empty<ConnectionProfile>() : new[] { ConnectionProfile.WiFi };
    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

    public void SetOnline(bool online)
    {
        NetworkAccess = online ? NetworkAccess.Internet : NetworkAccess.None;
        ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles));
    }
}

/// <summary>The launcher, the browser and the share sheet: each prints what it is handed.</summary>
public sealed class Opener(Action<string> print) : ILauncher, IBrowser, IShare
{
    /// <summary>
    /// Answers true for any uri, unlike MAUI, which checks that an installed app can handle it; the
    /// open calls below open nothing and only print.
    /// </summary>
    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

    public Task<bool> OpenAsync(Uri uri)
    {
        print("[launcher] " + uri);
        return Task.FromResult(true);
    }

    public Task<bool> OpenAsync(OpenFileRequest request)
    {
        print("[launcher] file " + request.File?.FullPath);
        return Task.FromResult(true);
    }

    public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);

    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
    {
        print("[browser] " + uri);
        return Task.FromResult(true);
    }

    public Task RequestAsync(ShareTextRequest request)
    {
        print($"[share] {request.Title}: {request.Text}{(request.Uri == null ? "" : " " + request.Uri)}");
        return Task.CompletedTask;
    }

    public Task RequestAsync(ShareFileRequest request)
    {
        print($"[share] {request.Title}: file {request.File?.FullPath}");
        return Task.CompletedTask;
    }

    public Task RequestAsync(ShareMultipleFilesRequest request)
    {
        print($"[share] {request.Title}: {string.Join(", ", request.Files.Select(f => f.FullPath))}");
        return Task.CompletedTask;
    }
}

public sealed class DeviceLocation : IGeolocation
{
    private static Location Fix()
    {
        // The location comes only from DEVICE_LOCATION, not from a device fix as in MAUI; when the
        // variable is unset or does not split into exactly two parts, every call gives null and
        // IsEnabled is false.
        var parts = Environment.GetEnvironmentVariable("DEVICE_LOCATION")?.Split(',');
        return parts?.Length == 2
            ? new Location(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture))
            : null;
    }

    public Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Fix());
    public Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult(Fix());
    public bool IsListeningForeground => false;
    public bool IsEnabled => Fix() != null;
    /// <summary>
    /// Foreground listening never starts and both events drop their handlers, so LocationChanged
    /// never fires, unlike MAUI on a device.
    /// </summary>
    public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request) => Task.FromResult(false);
    public void StopListeningForeground() { }
    public event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged { add { } remove { } }
    public event EventHandler<GeolocationListeningFailedEventArgs> ListeningFailed { add { } remove { } }
}

/// <summary>The installed package's identity: what the app's build sets (ApplicationId, ApplicationTitle, ApplicationDisplayVersion, ApplicationVersion).</summary>
public sealed class DeviceAppInfo : IAppInfo
{
    private static readonly Dictionary<string, string> Package = typeof(MainApplication).Assembly
        .GetCustomAttributes<AssemblyMetadataAttribute>().ToDictionary(a => a.Key, a => a.Value);

    public string PackageName => Package["ApplicationId"];
    public string Name => Package["ApplicationTitle"];
    public string VersionString => Package["ApplicationDisplayVersion"];
    public Version Version => Version.Parse(VersionString);
    public string BuildString => Package["ApplicationVersion"];
    public void ShowSettingsUI() => Console.WriteLine("[settings] " + PackageName);
    /// <summary>
    /// The theme is fixed to Light, unlike MAUI, which follows the system setting.
    /// </summary>
    public AppTheme RequestedTheme => AppTheme.Light;
    public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
}

public sealed class DeviceScreen : IDeviceDisplay
{
    public bool KeepScreenOn { get; set; }
    /// <summary>
    /// A fixed 1080 by 2340 portrait screen at density 2.625; MainDisplayInfoChanged never fires,
    /// unlike MAUI on a real device.
    /// </summary>
    public DisplayInfo MainDisplayInfo => new(1080, 2340, 2.625, DisplayOrientation.Portrait, DisplayRotation.Rotation0, 60);
    public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }
}

public sealed class DeviceIdentity : IDeviceInfo
{
    /// <summary>
    /// Fixed values for an Android 14 virtual phone, not read from any device as MAUI does.
    /// </summary>
    public string Model => "Host";
    public string Manufacturer => "DrareNia";
    public string Name => "host";
    public string VersionString => "14";
    public Version Version => new(14, 0);
    public DevicePlatform Platform => DevicePlatform.Android;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Virtual;
}

public sealed class DeviceFiles(string dataFolder) : IFileSystem
{
    public string CacheDirectory => Directory.CreateDirectory(Path.Combine(dataFolder, "cache")).FullName;
    public string AppDataDirectory => Directory.CreateDirectory(Path.Combine(dataFolder, "files")).FullName;

    // The package's assets are the app's own files beside its assembly.
    private static string Asset(string filename) => Path.Combine(AppContext.BaseDirectory, filename);

    public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(Asset(filename)));
    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(Asset(filename)));
}
