// Part of the stand-in for the phone: the app's window, its pages' stand-in handlers, alerts, taps and
// the printed screen.
using System.Reflection;
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Handlers;

namespace Host;

sealed class Phone
{
    const double ScreenWidth = 400, ScreenHeight = 800;

    Window window = null!;
    MauiContext context = null!;

    public void Start()
    {
        ExtDevices.ButtonDevice.InReach = new();
        var mauiApp = PicVidAskAns.MauiProgram.CreateMauiApp();
        var services = new ServiceCollection()
            .AddKeyedSingleton<Func<Page, AlertArguments, Task<bool>>>("Microsoft.Maui.Controls.DisplayAlert", (_, _) => Alert)
            .BuildServiceProvider();
        context = new MauiContext(services);
        var app = mauiApp.Services.GetRequiredService<IApplication>();
        window = (Window)app.CreateWindow(null);
        // The window's handler has no platform window behind it, so nothing is drawn, and the
        // Created and Activated calls below are made by hand where a platform would raise them on
        // start.
        var windowHandler = new StandInWindowHandler();
        windowHandler.SetMauiContext(context);
        window.Handler = windowHandler;
        SetHandler(window.Page!);
        // Each page that is shown gets its stand-in handler, as the phone draws it.
        ((Application)app).PageAppearing += (_, page) => SetHandler(page);
        ((IWindow)window).Created();
        ((IWindow)window).Activated();
        if (window.Page is Shell shell)
            ((IShellContentController)shell.CurrentItem.CurrentItem.CurrentItem).GetOrCreateContent();
    }

    /// <summary>
    /// Unlike a phone, where the user picks a button, every alert is answered at once: true
    /// whenever it has an Accept button, and the printed button is Accept, else Cancel.
    /// </summary>
    static Task<bool> Alert(Page page, AlertArguments alert)
    {
        var button = alert.Accept ?? alert.Cancel;
        Console.WriteLine($"[alert] {alert.Title}: {alert.Message} [{button}]");
        return Task.FromResult(alert.Accept != null);
    }

    /// <summary>The page on top: the last modal page, else the shell's page.</summary>
    Page Top => window.Navigation.ModalStack.LastOrDefault() ?? (window.Page as Shell)?.CurrentPage ?? window.Page!;

    void SetHandler(VisualElement element)
    {
        if (element.Handler != null) return;
        var handler = new StandInViewHandler();
        handler.SetMauiContext(context);
        element.Handler = handler;
    }

    public void Command(string line)
    {
        var parts = line.Split(' ', 2);
        var rest = parts.Length > 1 ? parts[1] : string.Empty;
        switch (parts[0])
        {
            case "tap":
                Tap(rest);
                break;
            case "type":
                var nameText = rest.Split(' ', 2);
                if (Find(nameText[0]) is Entry entry) entry.Text = nameText.Length > 1 ? nameText[1] : string.Empty;
                else Console.WriteLine($"[host] no entry {nameText[0]} on the page");
                break;
            case "press":
                ExtDevices.ButtonDevice.InReach!.Press(byte.Parse(rest));
                break;
            case "back":
                if (!((IWindow)window).BackButtonClicked())
                    Console.WriteLine("[host] back: the app goes to the background");
                break;
            default:
                Console.WriteLine($"[host] unknown command {parts[0]}");
                break;
        }
    }

    void Tap(string args)
    {
        // "NAME X Y": the last two words are the place of the tap when they are numbers.
        var words = args.Split(' ');
        double? x = null, y = null;
        if (words.Length >= 3 && double.TryParse(words[^2], out var px) && double.TryParse(words[^1], out var py))
        {
            (x, y) = (px, py);
            args = string.Join(' ', words[..^2]);
        }
        var element = Find(args);
        if (element == null)
        {
            Console.WriteLine($"[host] no {args} on the page");
            return;
        }
        switch (element)
        {
            case Button button:
                button.SendClicked();
                return;
            case ImageButton imageButton:
                imageButton.SendClicked();
                return;
            case Switch toggle:
                toggle.IsToggled = !toggle.IsToggled;
                return;
        }
        // Views have no size until measured, so sizes are worked out only for a tap that names a
        // place, on a fixed 400 by 800 screen.
        if (x != null) Layout(Top);
        // The tap goes to the nearest element (itself or a parent) that takes taps.
        for (Element? e = element; e != null; e = e.Parent)
        {
            if (e is not View view) continue;
            var recognizers = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            if (recognizers.Count == 0) continue;
            // The place is in percent of the named element's width and height: "50 50" on an
            // element 200 wide and 100 high gives the point (100, 50).
            Point? At(IElement? _) => x == null ? null : new Point(x.Value * ((VisualElement)element).Width / 100, y!.Value * ((VisualElement)element).Height / 100);
            foreach (var recognizer in recognizers)
                typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic)!
                    .Invoke(recognizer, [view, (Func<IElement?, Point?>)At]);
            return;
        }
        Console.WriteLine($"[host] {args} takes no taps");
    }

    /// <summary>Gives every view of the page its size on a phone screen.</summary>
    void Layout(Page page)
    {
        foreach (var element in Visible(page).OfType<VisualElement>()) SetHandler(element);
        ((IView)page).Measure(ScreenWidth, ScreenHeight);
        ((IView)page).Arrange(new Rect(0, 0, ScreenWidth, ScreenHeight));
    }

    /// <summary>The visible elements of the page, in the order of its tree.</summary>
    static IEnumerable<Element> Visible(Element root)
    {
        if (root is VisualElement { IsVisible: false }) yield break;
        yield return root;
        foreach (var child in ((IVisualTreeElement)root).GetVisualChildren().OfType<Element>())
            foreach (var element in Visible(child))
                yield return element;
    }

    /// <summary>x:Name of an element: the page's field that holds it.</summary>
    static string? FieldName(Page page, Element element) =>
        page.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
            .FirstOrDefault(f => typeof(Element).IsAssignableFrom(f.FieldType) && ReferenceEquals(f.GetValue(page), element))?.Name;

    static string? Name(Page page, Element element) => FieldName(page, element) ?? element.ClassId;

    Element? Find(string name)
    {
        var page = Top;
        var elements = Visible(page).ToList();
        return elements.FirstOrDefault(e => FieldName(page, e) == name || e.ClassId == name) ?? elements.FirstOrDefault(e => Text(e) == name);
    }

    static string? Text(Element element) => element switch
    {
        Label label => label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text,
        Button button => button.Text,
        Entry entry => entry.Text,
        _ => null,
    };

    static string Source(ImageSource? source) => source switch
    {
        null => "(none)",
        FileImageSource file => file.File,
        StreamImageSource => "(from the package)",
        UriImageSource uri => uri.Uri.ToString(),
        _ => source.ToString()!,
    };

    static string ColorName(Color? color) =>
        color == null ? "none" : typeof(Colors).GetFields().FirstOrDefault(f => color.Equals(f.GetValue(null)))?.Name ?? color.ToArgbHex();

    /// <summary>The page on top as printed: its title, then each visible element that shows something.</summary>
    public string Screen()
    {
        var page = Top;
        var screen = new System.Text.StringBuilder($"== {page.GetType().Name}: {page.Title}\n");
        foreach (var element in Visible(page))
        {
            var name = Name(page, element) ?? "-";
            var shown = element switch
            {
                Label or Button => $"text \"{Text(element)}\"",
                Entry entry => $"entry \"{entry.Text}\"",
                Switch toggle => $"switch {(toggle.IsToggled ? "on" : "off")}",
                Image image => $"image {Source(image.Source)}",
                ImageButton imageButton => $"image button {Source(imageButton.Source)}",
                MediaElement video => $"video {(video.Source as FileMediaSource)?.Path ?? (video.Source as UriMediaSource)?.Uri?.ToString() ?? "(none)"} {video.CurrentState}",
                Border border when name != "-" => $"box {ColorName(border.BackgroundColor)}, edge {ColorName((border.Stroke as SolidColorBrush)?.Color)}",
                Shape when name != "-" => "area",
                _ => null,
            };
            if (shown == null || (element is Label && string.IsNullOrEmpty(Text(element)) && name == "-")) continue;
            screen.Append($"  {name}: {shown}\n");
        }
        return screen.ToString();
    }
}

/// <summary>Stand-in for the platform's window handler.</summary>
sealed class StandInWindowHandler() : ElementHandler<IElement, object>(new PropertyMapper<IElement, StandInWindowHandler>())
{
    protected override object CreatePlatformElement() => new();
}

/// <summary>
/// Stand-in for the platform's view handlers: no native view; a layout measures and arranges its
/// children as on the phone, and any other view takes the room it is offered.
/// </summary>
sealed class StandInViewHandler() : ViewHandler<IView, object>(new PropertyMapper<IView, StandInViewHandler>())
{
    protected override object CreatePlatformView() => new();

    /// <summary>
    /// A view that is not a layout does not measure its text or image here: it takes the whole
    /// offered size, or 0 on an unbounded axis, so a label offered 400 by infinity reports 400 by
    /// 0.
    /// </summary>
    public override Size GetDesiredSize(double widthConstraint, double heightConstraint) => VirtualView is ICrossPlatformLayout layout
        ? layout.CrossPlatformMeasure(widthConstraint, heightConstraint)
        : new(double.IsInfinity(widthConstraint) ? 0 : widthConstraint, double.IsInfinity(heightConstraint) ? 0 : heightConstraint);

    public override void PlatformArrange(Rect frame) =>
        (VirtualView as ICrossPlatformLayout)?.CrossPlatformArrange(new Rect(0, 0, frame.Width, frame.Height));
}
