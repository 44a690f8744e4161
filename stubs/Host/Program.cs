// Stand-in for the phone (Android) that starts the app, which can't run here: a console program that
// does the phone's part and no more. It builds the app through MauiProgram.CreateMauiApp(), opens its
// window, runs its UI thread, answers its alerts, and prints the page on top after the start and after
// each command read from standard input (one a line):
//   tap NAME [X Y]   a tap on the element named (x:Name or ClassId) or showing that text;
//                    X Y in percent of the element (picture areas)
//   type NAME TEXT   text typed into an entry
//   press N          button N of the external device
//   back             the phone's back button
//   quit
// Start: dotnet run --project stubs/Host -- DEVICE_FOLDER (the phone's storage; it is kept between starts).
using System.Text;
using Host;
using Microsoft.Maui.Dispatching;

var deviceFolder = Path.GetFullPath(args.Length > 0 ? args[0] : "device");
Directory.CreateDirectory(deviceFolder);
Console.OutputEncoding = Encoding.UTF8;
Console.InputEncoding = Encoding.UTF8;
Android.Content.Context.DeviceFolder = deviceFolder;

var ui = new UiThread();
SynchronizationContext.SetSynchronizationContext(ui);
DispatcherProvider.SetCurrent(new UiDispatcher(ui));
PhoneServices.Install(deviceFolder);

var phone = new Phone();
var quiet = TimeSpan.FromSeconds(10);
try
{
    // The page is printed while the phone speaks; when the app goes on after the speaking, again.
    void Show()
    {
        ui.RunUntilIdle(quiet);
        var shown = phone.Screen();
        Console.Write(shown);
        while (PrintedSpeech.Finish())
        {
            ui.RunUntilIdle(quiet);
            var screen = phone.Screen();
            if (screen != shown) Console.Write(screen);
            shown = screen;
        }
    }

    phone.Start();
    Show();
    string? line;
    while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
    {
        if (string.IsNullOrWhiteSpace(line)) continue;
        Console.WriteLine("> " + line.Trim());
        phone.Command(line.Trim());
        Show();
    }
}
catch (Exception ex)
{
    // On the phone an exception that the app leaves unhandled ends the app.
    var inner = ex is System.Reflection.TargetInvocationException { InnerException: { } e } ? e : ex;
    Console.WriteLine($"[crash] {inner.GetType().Name}: {inner.Message}");
    Console.Error.WriteLine(inner);
    return 1;
}
return 0;
