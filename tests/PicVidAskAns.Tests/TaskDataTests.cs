/*
 * Calls the app's package reading in the test process: TaskMain.LoadData parses a task's main file
 * into steps, and UtilsTaskIntro lists the tasks and moves through them.
 * GlobalStatic.dirAppDataBase must point at the device's documents folder before LoadData, which
 * takes a folder or zip name under it.
 */
using AppThis.Global;
using AppThis.Task;
using Utils;

namespace PicVidAskAns.Tests;

/// <summary>Reading task packages (one class: the app keeps the open package and the list in static fields).</summary>
public class TaskDataTests
{
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LoadDataReadsTheStepsOfAFolderAndOfAZip(bool zip)
    {
        var device = TestData.NewDevice();
        if (zip) TestData.Zip(device, "Zvirata"); else TestData.Folder(device, "Zvirata");
        GlobalStatic.dirAppDataBase = Path.Combine(device, TestData.Documents);

        TaskMain.LoadData(zip ? "Zvirata.zip" : "Zvirata");

        var task = TaskMain.task!;
        Assert.Equal("Zvířata", task.name);
        Assert.Equal(ItemTask.EnTaskPrms.Test, task.prms);
        Assert.Equal(["Pes", "Otázka", "Film", "Konec"], task.picsVids.Select(step => step.header));
        var dog = task.picsVids[0];
        Assert.Equal(("pes.png", "Toto je pes."), (dog.picture, dog.text));
        Assert.Equal("Hlava psa", dog.areas.Single().text);
        // Rect takes x, y, width and height, so the area spans 10 to 50 on both axes.
        Assert.Equal(new Microsoft.Maui.Graphics.Rect(10, 10, 40, 40), dog.areas[0].rect);
        var question = task.picsVids[1];
        // Several #PRMS words combine into one flag value.
        Assert.Equal(ItemPicVid.EnPicVidPrms.StopBeforeAsk | ItemPicVid.EnPicVidPrms.AskQuestionMark, question.prms);
        Assert.Equal("Kdo mňouká?", question.askAns.Single().ask);
        Assert.Equal([(true, "Kočka", "Ano, kočka mňouká."), (false, "Pes", "Ne, pes štěká.")],
            question.askAns[0].answers.Select(ans => (ans.correct, ans.text, ans.speech)));
        Assert.Equal("film.mp4", task.picsVids[2].video);
        Assert.Equal(ItemPicVid.EnPicVidPrms.NoShowResult, task.picsVids[3].prms);
        Assert.NotNull(TaskMain.GetPicture("pes.png"));
        // The image is read from whichever package was opened, folder or zip; 69 bytes is the
        // length of TestData's picture.
        using var picture = UtilsFilesData.TargetReadImageStream("pes.png")!;
        Assert.Equal(69, picture.Length); // the 1x1 PNG of TestData
    }

    [Fact]
    public void LoadDataSkipsBadAreasAndTakesTheLatestValues()
    {
        var device = TestData.NewDevice();
        // A later #TEXT replaces an earlier one, the area with one corner is dropped, an unknown
        // #PRMS word is ignored, and each #ANS joins the last #ASK as text;speech, with any
        // further field dropped.
        TestData.Folder(device, "Pravidla", taskMain: """
            #NAME Pravidla
            #TYPE CVIK test
            #HEADER Krok
            #TEXT První text
            #TEXT Druhý text
            #AREA 10,10;bez rohu
            #AREA 0,0-100,25;Horní pruh
            #PRMS neznámé NoShowResult
            #ASK Jedna?
            #ANS *Ano
            #ASK Dvě?
            #ANS Ne;ne;navíc
            #ANS *Možná;možná
            """);
        GlobalStatic.dirAppDataBase = Path.Combine(device, TestData.Documents);

        TaskMain.LoadData("Pravidla");

        var step = TaskMain.task!.picsVids.Single();
        // This #TYPE line leaves the task flags at None.
        Assert.Equal(ItemTask.EnTaskPrms.None, TaskMain.task.prms);
        Assert.Equal("Druhý text", step.text);
        Assert.Equal("Horní pruh", step.areas.Single().text);
        Assert.Equal(ItemPicVid.EnPicVidPrms.NoShowResult, step.prms);
        Assert.Equal(["Jedna?", "Dvě?"], step.askAns.Select(ask => ask.ask));
        Assert.Equal([(true, "Ano", (string?)null)], step.askAns[0].answers.Select(ans => (ans.correct, ans.text, ans.speech)));
        Assert.Equal([(false, "Ne", "ne"), (true, "Možná", "možná")], step.askAns[1].answers.Select(ans => (ans.correct, ans.text, ans.speech)));
    }

    [Fact]
    public void LoadListsTheTasksWithAnIntroAndFiltersByLanguage()
    {
        var device = TestData.NewDevice();
        TestData.Folder(device, "Zvirata");
        TestData.Zip(device, "Auta", name: "Auta");
        TestData.Folder(device, "Animals", lang: "EN");
        // A folder without an intro file is not listed.
        Directory.CreateDirectory(Path.Combine(device, TestData.Tasks, "BezUvodu"));
        var tasks = Path.Combine(device, TestData.Tasks);

        UtilsTaskIntro.Load(tasks);
        // Names come sorted, so intros[1] is the Auta zip, with the types and speech of TestData's
        // intro.
        Assert.Equal(["Animals", "Auta", "Zvirata"], UtilsTaskIntro.TaskNames);
        Assert.Equal("Auta.zip", UtilsTaskIntro.intros[1].FileName);
        Assert.Equal(["Obrázky", "Otázky"], UtilsTaskIntro.intros[1].Types!);
        Assert.Equal("Úloha Auta", UtilsTaskIntro.intros[1].Speech);

        // With "CZ" the EN task drops out.
        UtilsTaskIntro.Load(tasks, "CZ");
        Assert.Equal(["Auta", "Zvirata"], UtilsTaskIntro.TaskNames);
    }

    [Fact]
    public void GetIntroMovesWithinTheListAndStopsAtBothEnds()
    {
        UtilsTaskIntro.Clear();
        // An empty list gives no intro and -1 for both positions.
        Assert.Equal((null, -1, -1), UtilsTaskIntro.GetIntro(UtilsTaskIntro.EnIntroAction.First));
        UtilsTaskIntro.intros.AddRange([new() { Name = "A" }, new() { Name = "B" }, new() { Name = "C" }]);

        int Position(UtilsTaskIntro.EnIntroAction action, string? name = null) => UtilsTaskIntro.GetIntro(action, name).Item2;
        Assert.Equal(0, Position(UtilsTaskIntro.EnIntroAction.First));
        // Prev at 0 and Next at the last entry stay put; Select keeps the current position.
        Assert.Equal(0, Position(UtilsTaskIntro.EnIntroAction.Prev));
        Assert.Equal(1, Position(UtilsTaskIntro.EnIntroAction.Next));
        Assert.Equal(2, Position(UtilsTaskIntro.EnIntroAction.Next));
        Assert.Equal(2, Position(UtilsTaskIntro.EnIntroAction.Next));
        Assert.Equal(2, Position(UtilsTaskIntro.EnIntroAction.Select));
        UtilsTaskIntro.intros.RemoveAt(2); // a shorter list, as after a reload
        // After the list shrinks to A and B, the kept position 2 is out of range and IntroData
        // gives B, the last entry.
        Assert.Equal("B", UtilsTaskIntro.IntroData!.Name);
        Assert.Equal(1, Position(UtilsTaskIntro.EnIntroAction.None, "B"));
        // None with "B" finds it at 1; Next with a name not in the list gives 0.
        Assert.Equal(0, Position(UtilsTaskIntro.EnIntroAction.Next, "X"));
    }
}
