/*
 * Plays tasks on PageGame through the host, with the task text given to TestData as the task's
 * main file. Play always opens the one task first, so screens[2] is the first step and each later
 * index follows one of the given commands. Folder and zip variants must behave the same and differ
 * only in where a picture is printed as coming from.
 */
namespace PicVidAskAns.Tests;

/// <summary>Playing a task (PageGame) through the host.</summary>
public class GameTests
{
    static List<string> Play(bool zip, string taskMain, params string[] commands)
    {
        var device = TestData.NewDevice();
        if (zip) TestData.Zip(device, "Zvirata", taskMain: taskMain); else TestData.Folder(device, "Zvirata", taskMain: taskMain);
        return HostRun.Run(device, ["tap Intro", "tap ibTaskPicture", .. commands]);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void StepsGoOnToTheEndAndReturn(bool zip)
    {
        const string task = "#NAME Kroky\n#HEADER Jedna\n#PICTURE pes.png\n#TEXT První.\n#HEADER Dvě\n#TEXT Druhý.\n";
        // screens[2] is step 1 of 2, screens[3] is step 2, where lNext offers the end, and
        // screens[4] is the main page after it.
        var screens = Play(zip, task, "tap lNext", "tap lNext");
        Assert.Contains("lInfoNumber: text \"1 / 2\"", screens[2]);
        Assert.Contains("lInfoText: text \"Jedna\"", screens[2]);
        // A picture from a zip prints as coming from the package; one from a folder prints its
        // file path.
        Assert.Contains(zip ? "taskPicture: image (from the package)" : "Zvirata/pes.png", screens[2]);
        Assert.Contains("[speech] První.", screens[2]);
        Assert.Contains("lNext: text \"Na další krok úlohy ...\"", screens[2]);
        Assert.Contains("lInfoNumber: text \"2 / 2\"", screens[3]);
        Assert.Contains("lNext: text \"Konec / Návrat na seznam úloh\"", screens[3]);
        Assert.Contains("== MainPage", screens[4]);

        // A tap on "Konce" leaves the game from the first step as well.
        Assert.Contains("== MainPage", Play(zip, task, "tap Konce")[3]);
    }

    [Fact]
    public void QuestionsMarkTheRightAnswerGreenAndAWrongChoiceRed()
    {
        // In TestData.TaskMain the second step stops before asking "Kdo mňouká?", with Kočka right
        // and Pes wrong.
        var screens = Play(false, TestData.TaskMain, "tap lNext", "tap lNext", "tap Pes");
        Assert.Contains("lNext: text \"Přejít na otázky ...\"", screens[3]);
        Assert.Contains("/Zvirata/kocka.png", screens[3]);
        Assert.Contains("[speech] Kdo mňouká?", screens[4]);
        // While the answers wait, the picture is replaced by otaznik.png and lNext is hidden.
        Assert.Contains("taskPicture: image otaznik.png", screens[4]);
        Assert.Contains("1: box #FA9696, edge Transparent", screens[4]);
        Assert.Contains("2: box #96FA96, edge Transparent", screens[4]);
        Assert.DoesNotContain("lNext: text", screens[4]);
        Assert.Contains("[speech] Ne, pes štěká.", screens[5]);
        // After the wrong pick the right answer (1) gets a green edge, the chosen one (2) a red
        // edge, and the wrong answer's speech is said.
        Assert.Contains("1: box #FA9696, edge Green", screens[5]);
        Assert.Contains("2: box #96FA96, edge Red", screens[5]);
        Assert.Contains("lNext: text \"Na další krok úlohy ...\"", screens[5]);
        Assert.DoesNotContain("otaznik.png", screens[5]);
    }

    [Fact]
    public void StepOptionsCombineWithoutBecomingAnother()
    {
        // With both flags set, the asked question shows no otaznik.png, which in TestData.TaskMain
        // comes with AskQuestionMark.
        const string task = "#NAME Volby\n#HEADER Otázka\n#PICTURE kocka.png\n#PRMS StopBeforeAsk StopBeforeNext\n#ASK Kdo mňouká?\n#ANS *Kočka\n#HEADER Konec\n";
        var screens = Play(false, task, "tap lNext");
        Assert.Contains("[speech] Kdo mňouká?", screens[3]);
        Assert.DoesNotContain("otaznik.png", screens[3]);
    }

    [Fact]
    public void FourAnswersShowInFourColours()
    {
        const string task = "#NAME Čtyři\n#HEADER Otázka\n#ASK Kolik?\n#ANS Jedna\n#ANS Dvě\n#ANS Tři\n#ANS *Čtyři\n#HEADER Konec\n";
        // "tap 4" taps the fourth answer box, the right one, after which lNext appears.
        var screens = Play(false, task, "tap 4");
        Assert.Contains("4: box White, edge Transparent", screens[2]);
        Assert.Contains("lNext: text \"Na další krok úlohy ...\"", screens[3]);
    }

    [Fact]
    public void TestModeCountsTheAnswersAndSaysTheTotals()
    {
        // The Test flag of TestData.TaskMain adds running counts to lInfoText; the wrong Pes
        // raises the wrong count to 1 by screens[5].
        var screens = Play(false, TestData.TaskMain, "tap lNext", "tap lNext", "tap Pes", "tap lNext", "tap lNext");
        Assert.Contains("lInfoText: text \"Pes (Správně: 0 / Špatně: 0)\"", screens[2]);
        Assert.Contains("lInfoText: text \"Otázka (Správně: 0 / Špatně: 1)\"", screens[5]);
        var end = screens[7];
        Assert.Contains("lInfoText: text \"Konec\"", end);
        Assert.Contains(" Celkem otázek: 1\n Správných odpovědí: 0\n Špatných odpovědí: 1", end);
        Assert.Contains("[speech] Test dokončen. Jaké je tvé hodnocení? Otázek bylo 1,", end);
        Assert.Contains("[speech] Správných odpovědí bylo 0,", end);
        Assert.Contains("[speech] Špatných odpovědí bylo 1,", end);
        // The host prints the page again once the speech ends, so the end page's lNext label is
        // checked in its last printout.
        Assert.Contains("lNext: text \"Konec / Návrat na seznam úloh\"", end[end.LastIndexOf("==")..]);
    }

    [Fact]
    public void PictureAreasSpeakTheirTextAndElsewhereTheStepText()
    {
        // The dog step's area is Rect(10, 10, 40, 40), spanning 10 to 50 percent: 20,30 falls
        // inside and says the area's text, 60,30 lies right of it and says the step text.
        var screens = Play(true, TestData.TaskMain, "tap taskPicture 20 30", "tap taskPicture 60 30");
        Assert.Contains("[speech] Hlava psa", screens[3]);
        Assert.Contains("[speech] Toto je pes.", screens[4]);
    }

    [Fact]
    public void VideoPlaysWhenReadyAndTheHeaderShowsItsTime()
    {
        // The packaged film.mp4 plays from temp/VideoTemp.mp4, while a #VIDEO value in braces is
        // played from the address given; the header shows the time as 00m00s / 00m00s.
        const string task = "#NAME Film\n#HEADER Film\n#VIDEO film.mp4\n#HEADER Web\n#VIDEO {http://127.0.0.1:1/film.mp4}\n#HEADER Konec\n";
        var screens = Play(true, task, "tap lNext");
        Assert.Contains("taskVideoAudio: video ", screens[2]);
        Assert.Contains("temp/VideoTemp.mp4 Playing", screens[2]);
        Assert.Contains("lInfoText: text \"Film [00m00s / 00m00s]\"", screens[2]);
        Assert.Contains("taskVideoAudio: video http://127.0.0.1:1/film.mp4 Playing", screens[3]);
    }
}
