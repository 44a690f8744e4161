/*
 * Holds the app's texts per language under a text id, and returns the one for the language
 * currently in GlobalSetup.Data.AppLang. The entries are image file names, spoken phrases and
 * on-screen labels. An unknown id or a language without an entry gives an empty string rather than
 * an exception.
 */
using XUtils.Others;

namespace AppThis.Global;

internal class GlobalLangs
{
    /// <summary>
    /// Outer key is the text id used by GetItem; the inner map gives the text for each language.
    /// IntroWWW takes its values from the GlobalConsts project constants, so those addresses live
    /// in one place only. An id must have an entry for every language in use, or GetItem returns an
    /// empty string for it.
    /// </summary>
    private static Dictionary<string, Dictionary<TextToSpeech.EnLangType, string>> langs = new()
    {
        { "IntroPic", new() {
            { TextToSpeech.EnLangType.CZ, "intro_cz.png"  },
            { TextToSpeech.EnLangType.EN, "intro_en.png" } } },

        { "IntroSpeak", new() {
            { TextToSpeech.EnLangType.CZ, "Nejen obrázky a videa, ale i otázky a odpovědi."  },
            { TextToSpeech.EnLangType.EN, "Not only pictures and videos, but also questions and answers." } } },

        { "IntroWWW", new() {
            { TextToSpeech.EnLangType.CZ, GlobalConsts.WWWProjectsCZ },
            { TextToSpeech.EnLangType.EN, GlobalConsts.WWWProjectsEN } } },

        { "MainHeader", new() {
            { TextToSpeech.EnLangType.CZ, "Obrázky & Otázky"  },
            { TextToSpeech.EnLangType.EN, "Pictures & Answers" } } },

        { "SettingsHeader", new() {
            { TextToSpeech.EnLangType.CZ, "Nastavení"  },
            { TextToSpeech.EnLangType.EN, "Settings" } } },

        { "SettingsSpeech", new() {
            { TextToSpeech.EnLangType.CZ, "Nastavení aplikace"  },
            { TextToSpeech.EnLangType.EN, "Application settings" } } },

        { "NextStep", new() {
            { TextToSpeech.EnLangType.CZ, "Na další krok úlohy ..."  },
            { TextToSpeech.EnLangType.EN, "On to the next step of the task..." } } },

        { "NextAsk", new() {
            { TextToSpeech.EnLangType.CZ, "Přejít na otázky ..."  },
            { TextToSpeech.EnLangType.EN, "Go to questions..." } } },

        { "NextEnd", new() {
            { TextToSpeech.EnLangType.CZ, "Konec / Návrat na seznam úloh" },
            { TextToSpeech.EnLangType.EN, "End / Return to task list" } } },

        { "HeaderEvalYes", new() {
            { TextToSpeech.EnLangType.CZ, "Správně"  },
            { TextToSpeech.EnLangType.EN, "Correctly" } } },

        { "HeaderEvalNo", new() {
            { TextToSpeech.EnLangType.CZ, "Špatně"  },
            { TextToSpeech.EnLangType.EN, "Wrong" } } },

        { "TotalEvalAsks", new() {
            { TextToSpeech.EnLangType.CZ, "Celkem otázek"  },
            { TextToSpeech.EnLangType.EN, "Total questions" } } },

        { "TotalEvalYes", new() {
            { TextToSpeech.EnLangType.CZ, "Správných odpovědí"  },
            { TextToSpeech.EnLangType.EN, "Correct answers" } } },

        { "TotalEvalNo", new() {
            { TextToSpeech.EnLangType.CZ, "Špatných odpovědí"  },
            { TextToSpeech.EnLangType.EN, "Wrong answers" } } },

        { "TotalEvalAsksSpeech", new() {
            { TextToSpeech.EnLangType.CZ, "Test dokončen. Jaké je tvé hodnocení? Otázek bylo"  },
            { TextToSpeech.EnLangType.EN, "Test completed. What is your rating? The questions were" } } },

        { "TotalEvalYesSpeech", new() {
            { TextToSpeech.EnLangType.CZ, "Správných odpovědí bylo"  },
            { TextToSpeech.EnLangType.EN, "The correct answers were" } } },

        { "TotalEvalNoSpeech", new() {
            { TextToSpeech.EnLangType.CZ, "Špatných odpovědí bylo"  },
            { TextToSpeech.EnLangType.EN, "The wrong answers were" } } },

    };

    /// <summary>
    /// AppLang is read on each call, so a language change applies to the next call without any
    /// reload. Example: with AppLang EN, GetItem("MainHeader") gives "Pictures &amp; Answers", and
    /// GetItem of an id not in the table gives an empty string.
    /// </summary>
    public static string GetItem(string key)
    {
        if (!langs.ContainsKey(key)) return string.Empty;
        if (!langs[key].ContainsKey(GlobalSetup.Data.AppLang)) return string.Empty;

        return langs[key][GlobalSetup.Data.AppLang];
    }

}
