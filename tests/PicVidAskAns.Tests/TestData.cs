/*
 * Builds a throwaway device folder in the temp path with the app's tasks folder inside it, then
 * writes task packages there, either as a plain folder or as a zip archive whose entries sit under
 * a folder named like the package. Both forms get the same file set from Files: an intro text,
 * three pictures, a video stub and the main task text. NewDevice has to run first, because Folder
 * and Zip write into the tasks folder that it creates.
 */
using System.IO.Compression;

namespace PicVidAskAns.Tests;

/// <summary>Task packages made for the tests: folders and .zip packages in a device's tasks folder.</summary>
static class TestData
{
    public const string Documents = "Android/data/com.vzorsoft.picvidaskans/files/Documents";
    /// <summary>
    /// Relative to the device root; callers join it with the path that NewDevice returns.
    /// </summary>
    public const string Tasks = Documents + "/tasks";

    // A 1x1 PNG picture.
    static readonly byte[] picture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGNoaGgAAAMEAYFL09IQAAAAAElFTkSuQmCC");

    /// <summary>
    /// Default main task text, unless a caller passes its own; it has four #HEADER sections, and
    /// only the second asks a question with two answers.
    /// </summary>
    public const string TaskMain = """
        ! Zvířata
        #NAME Zvířata
        #TYPE TEST
        #HEADER Pes
        #PICTURE pes.png
        #TEXT Toto je pes.
        #AREA 10,10-50,50;Hlava psa

        #HEADER Otázka
        #PICTURE kocka.png
        #PRMS StopBeforeAsk askQuestionMark
        #TEXT Kdo je na obrázku?
        #ASK Kdo mňouká?
        #ANS *Kočka;Ano, kočka mňouká.
        #ANS Pes;Ne, pes štěká.

        #HEADER Film
        #VIDEO film.mp4
        #TEXT Podívej se na film.
        #HEADER Konec
        #PRMS NoShowResult
        #TEXT Konec úlohy.
        """;

    public static string NewDevice()
    {
        // The "N" format gives 32 hex digits without hyphens, so each call gets a fresh folder and
        // tests share no files.
        var device = Path.Combine(Path.GetTempPath(), "picvidaskans-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(device, Tasks));
        return device;
    }

    /// <summary>
    /// Builds a new map on each call; lang and name go into the intro text, and film.mp4 is just
    /// four zero bytes.
    /// </summary>
    static Dictionary<string, byte[]> Files(string lang, string name, string taskMain) => new()
    {
        ["IntroInfo.txt"] = System.Text.Encoding.UTF8.GetBytes($"! úvod\n#LANG {lang}\n#NAME {name}\n#SPEECH Úloha {name}\n#TYPES Obrázky;Otázky\n"),
        ["IntroPic.png"] = picture,
        ["pes.png"] = picture,
        ["kocka.png"] = picture,
        ["film.mp4"] = [0, 0, 0, 0],
        ["TaskMain.txt"] = System.Text.Encoding.UTF8.GetBytes(taskMain),
    };

    /// <summary>A task as a folder named dirName in the tasks folder.</summary>
    public static void Folder(string device, string dirName, string lang = "CZ", string? name = null, string taskMain = TaskMain)
    {
        var dir = Path.Combine(device, Tasks, dirName);
        Directory.CreateDirectory(dir);
        // WriteAllBytes overwrites files of the same name, so writing a folder twice leaves the
        // newer content.
        foreach (var (file, data) in Files(lang, name ?? dirName, taskMain)) File.WriteAllBytes(Path.Combine(dir, file), data);
    }

    /// <summary>A task as the package dirName.zip, its files under the folder dirName.</summary>
    public static void Zip(string device, string dirName, string lang = "CZ", string? name = null, string taskMain = TaskMain)
    {
        // The archive is only finished when zip is disposed at the end of the method; ZipFile.Open
        // in Create mode expects the tasks folder to exist.
        using var zip = ZipFile.Open(Path.Combine(device, Tasks, dirName + ".zip"), ZipArchiveMode.Create);
        foreach (var (file, data) in Files(lang, name ?? dirName, taskMain))
        {
            // In Create mode only one entry stream may be open at a time, so each stream is
            // disposed before the next entry is created.
            using var stream = zip.CreateEntry(dirName + "/" + file).Open();
            stream.Write(data);
        }
    }
}
