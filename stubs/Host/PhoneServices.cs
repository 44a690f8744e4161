// Part of the stand-in for the phone: the services that MAUI's Essentials leave to the platform
// (Preferences, FileSystem, TextToSpeech, Browser, Launcher, named font sizes). What the phone
// would show or say is printed.
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;

namespace Host;

static class PhoneServices
{
    /// <summary>Hands each service to MAUI through its own internal hook.</summary>
    public static void Install(string deviceFolder)
    {
        var appFolder = Path.Combine(deviceFolder, "data", "data", Android.Content.Context.PackageName);
        Hook(typeof(Preferences), "SetDefault", new FilePreferences(Path.Combine(appFolder, "shared_prefs", "preferences.json")));
        Hook(typeof(FileSystem), "SetCurrent", new AppFileSystem(appFolder));
        Hook(typeof(Microsoft.Maui.Media.TextToSpeech), "SetDefault", new PrintedSpeech());
        Hook(typeof(Browser), "SetDefault", new PrintedBrowser());
        Hook(typeof(Launcher), "SetDefault", new PrintedBrowser());
        DependencyService.RegisterSingleton<IFontNamedSizeService>(new FontSizes());
    }

    static void Hook(Type type, string method, object implementation) =>
        type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!.Invoke(null, [implementation]);
}

/// <summary>Preferences kept in a JSON file; like MAUI's, only its own types are taken.</summary>
sealed class FilePreferences : IPreferences
{
    static readonly Type[] supported = [typeof(string), typeof(int), typeof(bool), typeof(long), typeof(double), typeof(float), typeof(DateTime), typeof(DateTimeOffset)];
    readonly string file;
    readonly Dictionary<string, string> values;

    /// <summary>
    /// Values live in one JSON file that is rewritten after every change, not in Android's shared
    /// preferences; a missing file starts an empty store.
    /// </summary>
    public FilePreferences(string file)
    {
        this.file = file;
        values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))! : [];
    }

    static string Key(string key, string? sharedName) => sharedName == null ? key : sharedName + "/" + key;

    public bool ContainsKey(string key, string? sharedName = null) => values.ContainsKey(Key(key, sharedName));

    public void Remove(string key, string? sharedName = null)
    {
        values.Remove(Key(key, sharedName));
        Write();
    }

    public void Clear(string? sharedName = null)
    {
        foreach (var key in values.Keys.Where(k => sharedName == null ? !k.Contains('/') : k.StartsWith(sharedName + "/")).ToList())
            values.Remove(key);
        Write();
    }

    public void Set<T>(string key, T value, string? sharedName = null)
    {
        Check(typeof(T));
        if (value == null) values.Remove(Key(key, sharedName));
        else values[Key(key, sharedName)] = value is DateTime time ? time.ToBinary().ToString(CultureInfo.InvariantCulture)
            : Convert.ToString(value, CultureInfo.InvariantCulture)!;
        Write();
    }

    public T Get<T>(string key, T defaultValue, string? sharedName = null)
    {
        Check(typeof(T));
        if (!values.TryGetValue(Key(key, sharedName), out var text)) return defaultValue;
        object value = typeof(T) == typeof(DateTime) ? DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture))
            : typeof(T) == typeof(DateTimeOffset) ? DateTimeOffset.Parse(text, CultureInfo.InvariantCulture)
            : Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        return (T)value;
    }

    static void Check(Type type)
    {
        if (!supported.Contains(type)) throw new NotSupportedException($"Value type '{type}' is not supported.");
    }

    void Write()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(file)!);
        File.WriteAllText(file, JsonSerializer.Serialize(values));
    }
}

sealed class AppFileSystem(string appFolder) : IFileSystem
{
    public string AppDataDirectory => Directory.CreateDirectory(Path.Combine(appFolder, "files")).FullName;
    public string CacheDirectory => Directory.CreateDirectory(Path.Combine(appFolder, "cache")).FullName;
    /// <summary>
    /// Package files are read from the host program's own folder, not from assets bundled into an
    /// app package.
    /// </summary>
    public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
}

/// <summary>
/// Speaks by printing "[speech] TEXT [LOCALE]". The speaking lasts until the host has shown the
/// screen that goes with it (Finish), or until it is cancelled.
/// </summary>
sealed class PrintedSpeech : ITextToSpeech
{
    static readonly List<TaskCompletionSource> speaking = [];

    public static bool IsSpeaking => speaking.Count > 0;

    /// <summary>Ends all speaking; false when nothing was being said.</summary>
    public static bool Finish()
    {
        var ended = speaking.ToList();
        speaking.Clear();
        ended.ForEach(speech => speech.TrySetResult());
        return ended.Count > 0;
    }

    /// <summary>
    /// Always the same two locales, whatever voices a device has installed.
    /// </summary>
    public Task<IEnumerable<Locale>> GetLocalesAsync() =>
        Task.FromResult<IEnumerable<Locale>>([Locale("cs", "CZ", "čeština (Česko)"), Locale("en", "US", "English (United States)")]);

    // MAUI's Locale is made by the platform only: its constructor is internal.
    static Locale Locale(string language, string country, string name) =>
        (Locale)Activator.CreateInstance(typeof(Locale), BindingFlags.Instance | BindingFlags.NonPublic, null, [language, country, name, language + "-" + country], null)!;

    /// <summary>
    /// Unlike a real voice, the returned task never ends by itself: only Finish or cancelling the
    /// token completes it.
    /// </summary>
    public Task SpeakAsync(string text, SpeechOptions? options = null, CancellationToken cancelToken = default)
    {
        cancelToken.ThrowIfCancellationRequested();
        Console.WriteLine($"[speech] {text} [{options?.Locale?.Id ?? "default"}]");
        var speech = new TaskCompletionSource();
        speaking.Add(speech);
        cancelToken.Register(() =>
        {
            speaking.Remove(speech);
            speech.TrySetCanceled(cancelToken);
        });
        return speech.Task;
    }
}

/// <summary>Opens an address by printing "[browser] ADDRESS".</summary>
sealed class PrintedBrowser : IBrowser, ILauncher
{
    static Task<bool> Open(Uri uri)
    {
        Console.WriteLine($"[browser] {uri.OriginalString}");
        return Task.FromResult(true);
    }

    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) => Open(uri);
    /// <summary>
    /// Every address counts as openable, and each open reports success.
    /// </summary>
    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
    public Task<bool> OpenAsync(Uri uri) => Open(uri);
    public Task<bool> OpenAsync(OpenFileRequest request) => Open(new Uri(request.File!.FullPath));
    public Task<bool> TryOpenAsync(Uri uri) => Open(uri);
}

/// <summary>Android's named text sizes.</summary>
sealed class FontSizes : IFontNamedSizeService
{
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10,
        NamedSize.Small => 14,
        NamedSize.Medium => 17,
        NamedSize.Large => 22,
        NamedSize.Title => 24,
        NamedSize.Header => 96,
        _ => 14,
    };
}
