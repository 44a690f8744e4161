/*
 * Keeps the app settings in one shared GlobalSetupData instance and copies them to and from
 * Preferences under keys equal to the property names. Load reads each key with a default equal to
 * the property's initial value, then calls Init. Init adds a default download address while the
 * address list is empty. Save writes the same keys back. Clear erases everything stored but leaves
 * Data as it is, so a later Save writes Data back again.
 */
using AppThis.Task;
using XUtils.Others;
using XUtils.Setup;

namespace AppThis.Global;

internal class GlobalSetupData
{
    //Nastavení aplikace
    public TextToSpeech.EnLangType AppLang { get; set; } //Jazyk aplikace
    public bool AppLangOnlyData { get; set; } = true; //Jazyk aplikace pouze pro data

    public bool SpeakIntro { get; set; } = true; //Ano / ne intro
    public bool SpeakApp { get; set; } = true; //Ano / ne
    public bool SpeakTaskInfo { get; set; } = true; //Ano / ne 
    public bool SpeakTaskControl { get; set; } = true; //Ano / ne 

    //Velikost textů - main
    public int FontButtonsAnswers { get; set; } = 70;

    /// <summary>
    /// Persisted as one string through UrlsAsString.
    /// </summary>
    public SetupUrlsUtils AppDataUrls { get; set; } = new();//2 WWW
    public bool ExtDevsEnable { get; set; } = false; //Rozšířená zařízení

}

internal class GlobalSetup
{
    /// <summary>
    /// Shared instance read directly by GlobalLangs and GlobalCommun, so changes apply without any
    /// reload.
    /// </summary>
    public static GlobalSetupData Data = new();


    public static void Init()
    {
        // Adds the address only to an empty list, so a saved list is not extended on every load.
        if (Data.AppDataUrls.Urls.Count == 0)
            Data.AppDataUrls.Add(true, "VzorSoft", GlobalConsts.AdrWwwAppDownloadBase); //Výchozí adresa
    }

    public static void Load() //Načti nastavení
    {
        // An exception, such as Enum.Parse meeting an unknown stored name, skips all later keys;
        // those properties keep their previous values.
        try
        {
            Data.AppLang = Enum.Parse<TextToSpeech.EnLangType>(Preferences.Default.Get("AppLang", TextToSpeech.EnLangType.CZ.ToString())!);

            Data.AppLangOnlyData = Preferences.Default.Get("AppLangOnlyData", true);
            Data.SpeakIntro = Preferences.Default.Get("SpeakIntro", true);
            Data.SpeakApp = Preferences.Default.Get("SpeakApp", true);
            Data.SpeakTaskInfo = Preferences.Default.Get("SpeakTaskInfo", true);
            Data.SpeakTaskControl = Preferences.Default.Get("SpeakTaskControl", true);

            // Stored as int, a type that Preferences accept, matching the type that Save writes.
            Data.FontButtonsAnswers = Preferences.Default.Get("FontButtonsAnswers", 70);

            Data.AppDataUrls.UrlsAsString = Preferences.Default.Get("AppDataUrls", string.Empty);

            Data.ExtDevsEnable = Preferences.Default.Get("ExtDevsEnable", false);
        }
        catch
        {

        }

        // Runs after the catch, so the default address is added even when reading failed.
        Init();
    }

    public static void Save() //Ulož nastavení
    {
        Preferences.Default.Set("AppLang", Data.AppLang.ToString());

        Preferences.Default.Set("AppLangOnlyData", Data.AppLangOnlyData);
        Preferences.Default.Set("SpeakIntro", Data.SpeakIntro);
        Preferences.Default.Set("SpeakApp", Data.SpeakApp);
        Preferences.Default.Set("SpeakTaskInfo", Data.SpeakTaskInfo);
        Preferences.Default.Set("SpeakTaskControl", Data.SpeakTaskControl);

        Preferences.Default.Set("FontButtonsAnswers", Data.FontButtonsAnswers);

        Preferences.Default.Set("AppDataUrls", Data.AppDataUrls.UrlsAsString);

        Preferences.Default.Set("ExtDevsEnable", Data.ExtDevsEnable);
    }

    public static void Clear() //Vymaž
    {
        Preferences.Default.Clear();
    }
}
