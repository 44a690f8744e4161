/*
 * Tests the settings page's address list and package downloads through the host, with a local HTTP
 * server as a download address. The server answers each request path with a file of its temporary
 * folder, so a test writes list.txt and the package zips there before it starts the host. A second
 * host run on the same device folder shows what was saved.
 */
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;

namespace PicVidAskAns.Tests;

/// <summary>Download addresses and downloads on the settings page, against a loopback server.</summary>
public class DownloadTests
{
    /// <summary>
    /// The address a new device already lists; its remove button is named by it, so "tap " +
    /// Default removes the address.
    /// </summary>
    const string Default = "http://apps.vzorsoft.example/appsdatato";

    /// <summary>Serves the files of a folder on 127.0.0.1 until disposed; its address is Address.</summary>
    sealed class FolderServer : IDisposable
    {
        readonly HttpListener listener = new();
        public readonly string Folder = Directory.CreateTempSubdirectory().FullName;
        public readonly string Address;

        public FolderServer()
        {
            // Port 0 lets the system pick a free port; the port is read, released and then
            // registered as the listener's prefix.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Address = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            listener.Prefixes.Add(Address + "/");
            listener.Start();
            _ = Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    // The path is unescaped so package names with spaces and brackets map onto
                    // their file names; a missing file gets 404 and an empty body.
                    var file = Path.Combine(Folder, Uri.UnescapeDataString(context.Request.Url!.AbsolutePath.TrimStart('/')));
                    context.Response.StatusCode = File.Exists(file) ? 200 : 404;
                    if (File.Exists(file)) await context.Response.OutputStream.WriteAsync(await File.ReadAllBytesAsync(file));
                    context.Response.Close();
                }
            });
        }

        public void Dispose() => listener.Close();
    }

    [Fact]
    public void AddressesAreAddedRemovedAndKept()
    {
        var device = TestData.NewDevice();
        // screens[2] is the settings page, screens[5] follows bUrlAdd and screens[6] follows the
        // removal.
        var screens = HostRun.Run(device, "tap Intro", "tap Set", "type eUrlName Doma", "type eUrl http://127.0.0.1:9/ulohy",
            "tap bUrlAdd", "tap " + Default, "back");
        Assert.Contains("-: text \"VzorSoft\"\n  -: text \"" + Default + "\"\n  -: switch on\n  " + Default + ": text \"Odebrat\"", screens[2]);
        Assert.Contains("-: text \"Doma\"\n  -: text \"http://127.0.0.1:9/ulohy\"\n  -: switch on", screens[5]);
        // The echoed command line still holds the removed address, so it is cut out before the
        // check.
        Assert.DoesNotContain(Default, screens[6].Replace("> tap " + Default, ""));

        var settings = HostRun.Run(device, "tap Intro", "tap Set")[2];
        Assert.Contains("http://127.0.0.1:9/ulohy", settings);
        Assert.DoesNotContain(Default, settings);
    }

    [Fact]
    public void DownloadOffersTheListedPackagesOfTheAppLanguageAndFetchesTheChosenOne()
    {
        using var server = new FolderServer();
        // The list names a Czech package that is served, an English one that the Czech app must
        // not offer, and a Czech one with no zip on the server.
        File.WriteAllLines(Path.Combine(server.Folder, "list.txt"),
            ["Zvirata [Ver=1.0][Pub=VzorSoft][Lng=CZ].zip", "Animals [Ver=1.0][Lng=EN].zip", "Chybi [Lng=CZ].zip"]);
        using (var zip = ZipFile.Open(Path.Combine(server.Folder, "Zvirata [Ver=1.0][Pub=VzorSoft][Lng=CZ].zip"), ZipArchiveMode.Create))
        {
            using var intro = new StreamWriter(zip.CreateEntry("Zvirata/IntroInfo.txt").Open());
            intro.Write("#LANG CZ\n#NAME Zvířata z webu\n#SPEECH Stažená zvířata\n");
        }
        var device = TestData.NewDevice();
        // Default is removed first; the "/nic" address yields no list, so the first bDownload
        // (screens[10]) alerts about it yet still opens the choice page from the working address.
        var screens = HostRun.Run(device, "tap Intro", "tap Set", "tap " + Default, "type eUrlName Doma", "type eUrl " + server.Address,
            "tap bUrlAdd", "type eUrlName Nic", "type eUrl " + server.Address + "/nic", "tap bUrlAdd", "tap bDownload",
            "tap Název: Chybi / Vydavatel: ----- / Verze: ----- / Jazyk: CZ", "tap bDownload",
            "tap Název: Zvirata / Vydavatel: VzorSoft / Verze: 1.0 / Jazyk: CZ", "tap bDownload",
            "tap Název: Zvirata / Vydavatel: VzorSoft / Verze: 1.0 / Jazyk: CZ", "back");

        Assert.Contains("[alert] !!! Chyba stahování !!!: Seznam úloh se nepodařilo stáhnout: " + server.Address + "/nic [OK]", screens[10]);
        Assert.Contains("== CtrlInCPSelectItem", screens[10]);
        Assert.DoesNotContain("Animals", screens[10]);
        Assert.Contains("[alert] !!! Chyba stahování !!!: Úlohu se nepodařilo stáhnout: Chybi [Lng=CZ].zip [OK]", screens[11]);
        // Fetching Zvirata a second time brings no alert, and going back shows it as the only
        // task, with the #NAME and #SPEECH of its IntroInfo.txt.
        Assert.DoesNotContain("[alert]", screens[15]);
        Assert.Contains("== MainPage: Obrázky a Videa - Zvířata z webu [ Úloha 1 z 1 ]", screens[16]);
        Assert.Contains("[speech] Stažená zvířata", screens[16]);
    }
}
