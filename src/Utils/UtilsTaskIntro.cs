/*
 * Scans a tasks directory for entries that have an IntroInfo.txt and parses their tag lines into
 * UtilsTaskIntroData. The results go into one static list with a static cursor, introPos. Load
 * rebuilds the list and can keep only one language. GetIntro moves the cursor by name or by
 * direction and returns the entry, its position and the count. IntroData reads the current entry
 * without moving the cursor.
 */
using Microsoft.Maui.Controls;

namespace Utils;

internal class UtilsTaskIntro
{
    public enum EnIntroAction
    {
        None,
        First,
        Next,
        Prev,

        Select,
    }

    public static List<UtilsTaskIntroData> intros = [];
    /// <summary>
    /// -1 means no entry has been chosen yet; GetIntro and IntroData clamp it.
    /// </summary>
    public static int introPos = -1;

    public static void Load(string dirTasksBase, string? lang = null) //Načte všechny intra z dirTasksBase
    {
        intros.Clear();

        string[] names = UtilsFilesWork.GetAllDirsAndFiles(dirTasksBase, UtilsFilesWork.EnTargetType.All);
        // With nothing found, the list stays empty after the Clear above.
        if (names == null || names.Length == 0) return;
        foreach (string name in names)
        {
            try
            {
                // Entries that fail to open are skipped; an exception in any later step drops only
                // that entry.
                if (!UtilsFilesData.TargetOpen(dirTasksBase, name)) continue;

                string[] lines = UtilsFilesData.TargetReadTxtLines("IntroInfo.txt");

                if (lines == null || lines.Length == 0) continue;

                UtilsTaskIntroData data = new();
                data.FileName = name;
                data.ImageSrc = UtilsFilesData.TargetReadImageSource("IntroPic.png");

                foreach (string line in lines)
                {
                    if (string.IsNullOrEmpty(line)) continue;
                    // Lines starting with "!" are skipped.
                    if (line.StartsWith("!")) continue;

                    // The checks are independent, so a repeated tag overwrites the earlier value;
                    // "#TYPES" with value "a;b" gives ["a","b"].
                    if (line.StartsWith("#LANG")) data.Lang = UtilsFiles01.GetOnlyValue(line);
                    if (line.StartsWith("#NAME")) data.Name = UtilsFiles01.GetOnlyValue(line);
                    if (line.StartsWith("#SPEECH")) data.Speech = UtilsFiles01.GetOnlyValue(line);
                    if (line.StartsWith("#TYPES")) data.Types = UtilsFiles01.GetOnlyValue(line).Split(";");
                }

                UtilsFilesData.TargetClose();

                // The filter is applied after parsing; an entry without a #LANG line keeps an
                // empty Lang and never matches a non-empty lang.
                if (lang != null)
                {
                    if (data.Lang != lang) continue;
                }

                intros.Add(data);
            }
            catch
            {

            }
        }

    }

    /// <summary>
    /// Returns (null,-1,-1) for an empty list. A name is matched exactly against Name, and a failed
    /// match falls back to First.
    /// </summary>
    public static (UtilsTaskIntroData?, int, int) GetIntro(EnIntroAction dir, string? name = null) //Intro vyber
    {
        if (intros.Count == 0) return (null, -1, -1);
        if (!string.IsNullOrEmpty(name)) //Konkrétní
        {
            for (int i = 0; i < intros.Count; i++)
            {
                if (intros[i].Name == name)
                {
                    introPos = i;
                    return (intros[introPos], introPos, intros.Count);
                }
            }
            dir = EnIntroAction.First; //Není kde je první
        }

        if (dir == EnIntroAction.First) introPos = 0;
        if (dir == EnIntroAction.Next && introPos < intros.Count - 1) introPos++;
        if (dir == EnIntroAction.Prev && introPos > 0) introPos--;
        // Example: with introPos -1, Prev leaves it unchanged and this sets it to 0; with 3
        // entries at position 2, Next stays at 2.
        if (introPos < 0) introPos = 0;
        if (introPos > intros.Count - 1) introPos = intros.Count - 1;

        return (intros[introPos], introPos, intros.Count);
    }

    /// <summary>
    /// Reads the current entry without moving it. Before GetIntro, or after a reload of a shorter
    /// list, introPos is held to the list as GetIntro holds it.
    /// </summary>
    public static UtilsTaskIntroData? IntroData //Aktuální typ
    {
        get => intros.Count == 0 ? null : intros[Math.Clamp(introPos, 0, intros.Count - 1)];
    }

    public static bool IsIntros
    {
        get => intros.Count > 0;
    }

    public static string[] TaskNames
    {
        get => intros.Select(item => item.Name).ToArray();
    }

    /// <summary>
    /// introPos is not reset; readers clamp it to the next list.
    /// </summary>
    public static void Clear() //Uklidí
    {
        intros.Clear();
    }
}

internal class UtilsTaskIntroData
{
    public string Lang { get; set; } = string.Empty; //Jazyk 
    public string Name { get; set; } = string.Empty; //Nazev Intra
    public ImageSource? ImageSrc { get; set; } //Obrázek intra
    public string Speech { get; set; } = string.Empty; //Vyslovit
    public string FileName { get; set; } = string.Empty; //Adresář úloh
    public string[]? Types { get; set; } //Typy
    /// <summary>
    /// Load leaves this null.
    /// </summary>
    public string? TypeSelected { get; set; } //Typ
}
