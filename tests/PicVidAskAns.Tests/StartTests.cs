/*
 * Checks the app's start through the host: the intro, the main page's task list with Prev and
 * Next, opening the game and the settings, and settings kept between two host runs on the same
 * device folder.
 */
namespace PicVidAskAns.Tests;

public class StartTests
{
    [Fact]
    public void IntroShowsAndClosesAndOpensTheProjectPage()
    {
        var device = TestData.NewDevice();
        TestData.Folder(device, "Zvirata");
        // screens[0] is the intro as started, screens[1] follows "tap Link" and screens[2] follows
        // "tap Intro".
        var screens = HostRun.Run(device, "tap Link", "tap Intro");
        // A speech line ends with its voice's language in brackets.
        Assert.Contains("[speech] Nejen obrázky a videa, ale i otázky a odpovědi. [cs-CZ]", screens[0]);
        Assert.Contains("ibIntro: image intro_cz.png", screens[0]);
        Assert.Contains("[browser] http://apps.vzorsoft.example/apps/hlavni.html", screens[1]);
        Assert.DoesNotContain("ibIntro", screens[2]);
    }

    [Fact]
    public void MainScreenShowsTheTasksOfTheAppLanguage()
    {
        var device = TestData.NewDevice();
        TestData.Folder(device, "Zvirata", name: "Zvířata");
        // Auta comes first because tasks are listed by file name; the EN task is left out, so the
        // count is 2.
        TestData.Zip(device, "Auta");
        TestData.Folder(device, "Animals", lang: "EN");
        var screen = HostRun.Run(device, "tap Intro")[1];
        Assert.Contains("== MainPage: Obrázky a Videa - Auta [ Úloha 1 z 2 ]", screen);
        Assert.Contains("ibTaskPicture: image (from the package)", screen);
        Assert.Contains("[speech] Úloha Auta [cs-CZ]", screen);
    }

    [Fact]
    public void EmptyTasksFolderAlertsAndShowsNoData()
    {
        // With no task at all the main page still opens, shows no_data.png and alerts.
        var screen = HostRun.Run(TestData.NewDevice(), "tap Intro")[1];
        Assert.Contains("[alert] !!! Chyba dat aplikace !!!", screen);
        Assert.Contains("ibTaskPicture: image no_data.png", screen);
        Assert.Contains("[speech] Nejsou dostupné žádné úlohy.", screen);
    }

    [Fact]
    public void PrevAndNextStopAtBothEnds()
    {
        var device = TestData.NewDevice();
        TestData.Folder(device, "A");
        TestData.Folder(device, "B");
        // Prev on the first task and Next on the last keep the task and say nothing, as screens[2]
        // and screens[4] show.
        var screens = HostRun.Run(device, "tap Intro", "tap Prev", "tap Next", "tap Next", "tap Prev");
        Assert.Contains("- A [ Úloha 1 z 2 ]", screens[2]);
        Assert.DoesNotContain("[speech]", screens[2]);
        Assert.Contains("- B [ Úloha 2 z 2 ]", screens[3]);
        Assert.Contains("- B [ Úloha 2 z 2 ]", screens[4]);
        Assert.DoesNotContain("[speech]", screens[4]);
        Assert.Contains("- A [ Úloha 1 z 2 ]", screens[5]);
    }

    [Fact]
    public void TaskPictureOpensTheTaskAndSetTheSettingsAndBackReturns()
    {
        var device = TestData.NewDevice();
        TestData.Folder(device, "Zvirata");
        // Back from PageGame and back from PageSettings both return to MainPage.
        var screens = HostRun.Run(device, "tap Intro", "tap ibTaskPicture", "back", "tap Set", "back");
        Assert.Contains("== PageGame", screens[2]);
        Assert.Contains("== MainPage", screens[3]);
        Assert.Contains("== PageSettings: Nastavení", screens[4]);
        Assert.Contains("[speech] Nastavení aplikace [cs-CZ]", screens[4]);
        Assert.Contains("== MainPage", screens[5]);
    }

    [Fact]
    public void SettingsAreSavedAndInForceAfterAStart()
    {
        var device = TestData.NewDevice();
        TestData.Folder(device, "Zvirata");
        TestData.Folder(device, "Animals", lang: "EN");
        // Choosing EN switches the settings speech to English at once (screens[4]), and afterwards
        // the main page lists only the EN task.
        var screens = HostRun.Run(device, "tap Intro", "tap Set", "tap bAppLang", "tap EN", "tap swSpeakTaskInfo",
            "type eFontButtonsAnswers 55", "tap swExtDevsEnable", "back");
        Assert.Contains("[speech] Application settings [en-US]", screens[4]);
        Assert.Contains("- Animals [ Úloha 1 z 1 ]", screens[8]);

        // A new host run on the same folder starts in English and shows each changed setting as
        // saved.
        screens = HostRun.Run(device, "tap Intro", "tap Set");
        Assert.Contains("[speech] Not only pictures and videos, but also questions and answers. [en-US]", screens[0]);
        Assert.Contains("bAppLang: text \"EN\"", screens[2]);
        Assert.Contains("swSpeakTaskInfo: switch off", screens[2]);
        Assert.Contains("eFontButtonsAnswers: entry \"55\"", screens[2]);
        Assert.Contains("swExtDevsEnable: switch on", screens[2]);
    }
}
