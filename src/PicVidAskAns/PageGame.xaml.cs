/*
 * Runs one loaded task as a sequence of steps, each showing a picture or playing a video, speaking
 * its text, and optionally asking a randomly chosen question whose answers appear as colored tiles
 * and are mirrored to an external button device. OnAppearing loads the task chosen in the intro
 * and calls ShowNextStep. From there control moves between ShowNextStep, ShowAskAns, Answers and
 * NextOnTapped, with lNext.ClassId acting as the state that decides what the next button or a
 * device press does. The current step lives in the shared TaskMain.step, and ShowAskAns writes the
 * question index onto the step item before Answers reads it.
 */
using CommunityToolkit.Maui.Core.Primitives;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.ApplicationModel;
using System.Net.WebSockets;
using System.Text;
using Utils;
using XUtils.Extensions;
using XUtils.Others;
using static AppThis.Global.GlobalCommun;
using static AppThis.Global.GlobalSetup;
using AppThis.Global;
using static Utils.UtilsTaskIntro;

namespace PicVidAskAns;

public partial class PageGame : ContentPage
{
    /// <summary>
    /// Background per answer tile, picked by the answer's position in the question, so the first
    /// answer is always the first color.
    /// </summary>
    private Microsoft.Maui.Graphics.Color[] colors = new Microsoft.Maui.Graphics.Color[]
        {
            Microsoft.Maui.Graphics.Color.FromRgb(250, 150, 150),
            Microsoft.Maui.Graphics.Color.FromRgb(150, 250, 150),
            Microsoft.Maui.Graphics.Color.FromRgb(150, 150, 250),
            Microsoft.Maui.Graphics.Color.FromRgb(255, 255, 255)
        };
    /// <summary>
    /// One recognizer is shared by every answer tile; the tapped tile arrives as the sender and its
    /// ClassId tells which answer it is.
    /// </summary>
    private TapGestureRecognizer ansGestureRecognizer = new TapGestureRecognizer();
    private List<AppThis.Task.ItemAns> anss = [];
    private Random rand = new();
    StringBuilder sb = new StringBuilder();
    /// <summary>
    /// Counters for the current run, reset in OnAppearing, shown in the header and, for test tasks,
    /// spoken in the final summary.
    /// </summary>
    private int countTotal=0;
    private int countOK = 0;
    private int countErr = 0;
    /// <summary>
    /// Text repeated when the picture is tapped outside any area: the step text, replaced by the
    /// question once ShowAskAns runs.
    /// </summary>
    private string? taskMainText;

    public PageGame()
    {
		InitializeComponent();
        ansGestureRecognizer.Tapped += async (s, e) =>
        {
            // ClassId holds the 1-based answer number set in ShowAskAns, so a tap on the second
            // tile passes 2.
            byte num = byte.Parse((s as Border)!.ClassId);

                await Answers(num);
        };
        taskVideoAudio.StateChanged += (s, e) =>
        {
            // Playback starts automatically as soon as a new source reports Ready, so ShowNextStep
            // only has to assign the source.
            if (e.NewState == MediaElementState.Ready)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    taskVideoAudio.Play();
                });
            }
        };
        taskVideoAudio.PositionChanged += (s, e) =>
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // The time is formatted as minutes and seconds with literal letters, so 65 seconds
                // of a 3-minute clip reads " [01m05s / 03m00s]".
                SetHeader(" [" + e.Position.ToString("mm'm'ss's'") + " / " + taskVideoAudio.Duration.ToString("mm'm'ss's'") + "]", AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].prms.HasFlag(AppThis.Task.ItemPicVid.EnPicVidPrms.NoShowResult));
            });
        };
    }

    /// <summary>
    /// Handler for external device presses, registered in OnAppearing. While the next button is
    /// visible, any press acts as a tap on it; otherwise the press number is taken as an answer.
    /// The work is moved to the main thread because it touches UI elements.
    /// </summary>
    void OnTlacitko(byte num)
    {
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            if (bNext.IsVisible)
            {
                NextOnTapped(null!, null!);
            }
            else
            {
                await Answers(num);
            }
        });
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();  
        lInfoEnd.Text = GlobalSetup.Data.AppLang == TextToSpeech.EnLangType.CZ ? "Konce" : "End";
        // Sends the same device values that Answers sends once a question has been answered.
        ExtDeviceAction(AppThis.Global.GlobalCommun.EnAction.Set, 4, 4, 4);
        AppThis.Global.GlobalCommun.OnTlacitko = OnTlacitko;
        // Counters start from zero on every appearance, so returning to the page begins a fresh
        // score.
        countTotal = countOK = countErr = 0;
        (UtilsTaskIntroData data, _, _) = UtilsTaskIntro.GetIntro(UtilsTaskIntro.EnIntroAction.Select);
        AppThis.Task.TaskMain.LoadData(data.FileName);
        ShowNextStep();
    }

    protected override void OnDisappearing()
    {
        // The device is switched off before leaving, whether the page closes via back or via the
        // end button.
        ExtDeviceAction(AppThis.Global.GlobalCommun.EnAction.Off);
        base.OnDisappearing();
    }

    /// <summary>
    /// Tap coordinates are turned into whole percentages of the image size, and the step's areas
    /// are tested in those units. For example, a tap at (150, 60) on a 300 by 200 image gives (50,
    /// 30). The first area containing that point that has text is spoken; otherwise the current
    /// main text is repeated.
    /// </summary>
    private void MainPictureTapped(object sender, TappedEventArgs e)
    {
        TextToSpeech.Stop();
        bool textFound = false;
        if (AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].areas.Count > 0)
        {
            Image im = (sender as Image)!;
            Microsoft.Maui.Graphics.Point pos = e.GetPosition(im).Value;
            int posXproc = (int)((pos.X/im.Width)*100);
            int posYproc = (int)((pos.Y/im.Height)*100);
            AppThis.Task.ItemArea? area = AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].areas.FirstOrDefault(i => i.rect.Contains(posXproc, posYproc));
            if ((area != null)&&(area.text != null))
            {
                textFound = true;
                TextToSpeech.Speech(area.text!);
            }
        }
        if (textFound == false)
        {
            TextToSpeech.Speech(taskMainText!);
        }
    }

    /// <summary>
    /// Prepares the screen for TaskMain.step: stops speech and playback, clears old answer tiles,
    /// shows the media and speaks the text, then sets up the next button or the question.
    /// </summary>
    private async void ShowNextStep()
    {
        TextToSpeech.Stop();
        if (taskVideoAudio.CurrentState == MediaElementState.Playing)
        {
            taskVideoAudio.Stop();
        }
        anss.Clear();
        gAnswers.Children.Clear();
        gAnswers.ColumnDefinitions.Clear();
        // The counter is 1-based, so step index 2 of 10 shows "3 / 10".
        lInfoNumber.Text = (AppThis.Task.TaskMain.step + 1).ToString() + " / " + AppThis.Task.TaskMain.task.picsVids.Count.ToString();
        SetHeader(null, AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].prms.HasFlag(AppThis.Task.ItemPicVid.EnPicVidPrms.NoShowResult));
        if (AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].picture != null)
        {
            taskPicture.IsVisible = true;
            taskVideoAudio.IsVisible = false;
            taskPicture.Source = AppThis.Task.TaskMain.GetPicture(AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].picture!);
        }
        // Runs after the picture branch, so when a step has both a picture and a video, the video
        // is the one shown.
        if (AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].video != null)
        {
            taskPicture.IsVisible = false;
            taskVideoAudio.IsVisible = true;
            // A value wrapped in braces is used as a URI after the braces are trimmed; any other
            // value is resolved through TaskMain.GetVideo.
            if (AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].video!.StartsWith('{') == false)
                taskVideoAudio.Source = AppThis.Task.TaskMain.GetVideo(AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].video!);
            else
                taskVideoAudio.Source = MediaSource.FromUri(AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].video!.Trim(['{', '}']));
        }
        // When a step has no text, taskMainText keeps its earlier value.
        if (string.IsNullOrEmpty(AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].text) == false)
        {
            taskMainText = AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].text!;
            TextToSpeech.Speech(taskMainText!);
        }
        // The last step never reaches the question branch below; it always ends with the end
        // button, after the spoken summary when the task is a test.
        if (AppThis.Task.TaskMain.step == AppThis.Task.TaskMain.task.picsVids.Count-1)
        {
            if (AppThis.Task.TaskMain.task.prms.HasFlag(AppThis.Task.ItemTask.EnTaskPrms.Test))
            {
                StringBuilder sbTest = new StringBuilder();
                sbTest.Append(" ").Append(AppThis.Global.GlobalLangs.GetItem("TotalEvalAsks")).Append(": ").Append(countTotal.ToString()).Append("\n");
                sbTest.Append(" ").Append(AppThis.Global.GlobalLangs.GetItem("TotalEvalYes")).Append(": ").Append(countOK.ToString()).Append("\n");
                sbTest.Append(" ").Append(AppThis.Global.GlobalLangs.GetItem("TotalEvalNo")).Append(": ").Append(countErr.ToString());
                taskLabel.Text = sbTest.ToString();
                taskLabel.IsVisible = true;
                taskPicture.IsVisible = taskVideoAudio.IsVisible = false;
                sbTest.Clear();
                sbTest.Append(AppThis.Global.GlobalLangs.GetItem("TotalEvalAsksSpeech")).Append(" ").Append(countTotal.ToString()).Append(",");
                // The summary is awaited sentence by sentence with a one-second pause between
                // sentences, so the three counts are spoken in order without cutting each other
                // off.
                await TextToSpeech.Speech(sbTest.ToString());
                await Task.Delay(1000);
                sbTest.Clear();
                sbTest.Append(AppThis.Global.GlobalLangs.GetItem("TotalEvalYesSpeech")).Append(" ").Append(countOK.ToString()).Append(",");
                await TextToSpeech.Speech(sbTest.ToString());
                await Task.Delay(1000);
                sbTest.Clear();
                sbTest.Append(AppThis.Global.GlobalLangs.GetItem("TotalEvalNoSpeech")).Append(" ").Append(countErr.ToString()).Append(",");
                await TextToSpeech.Speech(sbTest.ToString());
                sbTest.Clear();
            }
            lNext.ClassId = "KONEC";
            lNext.Text = AppThis.Global.GlobalLangs.GetItem("NextEnd");
            bNext.IsVisible = true;
            return;
        }
        // Picks the next state: no questions gives a plain next button, StopBeforeAsk makes the
        // user press to see the question, and otherwise the question appears at once.
        if (AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].askAns.Count == 0)
        {
            lNext.ClassId = "NEXT";
            lNext.Text = AppThis.Global.GlobalLangs.GetItem("NextStep");
            bNext.IsVisible = true;
        }
        else if (AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].prms.HasFlag(AppThis.Task.ItemPicVid.EnPicVidPrms.StopBeforeAsk))
        {
            lNext.ClassId = "ASK";
            lNext.Text = AppThis.Global.GlobalLangs.GetItem("NextAsk");
            bNext.IsVisible = true;
        }
        else
        {
            ShowAskAns();
        }
    }

    /// <summary>
    /// Chooses one of the step's questions at random and stores its index on the step so that
    /// Answers reads the same question. It then builds one grid column and tile per answer, updates
    /// the device and speaks the question.
    /// </summary>
    private void ShowAskAns()
    {
        TextToSpeech.Stop();
        if (AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].askAns.Count == 0)
        {
            return;
        }
        bNext.IsVisible = false;
        gAnswers.IsVisible = true;
        AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].askAnsIndex = rand.Next(0, AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].askAns.Count);
        AppThis.Task.ItemAskAns askAns = AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].askAns[AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].askAnsIndex];
        if (AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].prms.HasFlag(AppThis.Task.ItemPicVid.EnPicVidPrms.AskQuestionMark))
        {
            // With AskQuestionMark the step's picture is hidden behind a placeholder image while
            // the question is open; Answers puts the picture back.
            taskPicture.Source = null;
            taskPicture.Source = ImageSource.FromFile("otaznik.png");
        }
        if (askAns.answers.Count > 0)
        {
            for (int i = 0; i < askAns.answers.Count; i++)
            {
                gAnswers.ColumnDefinitions.Add(new ColumnDefinition());
                // Asterisks at either end of an answer's text are not shown, so "*Yes*" displays
                // as "Yes".
                Label l = new Label { Text = askAns.answers[i].text.Trim('*'),  FontSize = GlobalSetup.Data.FontButtonsAnswers, FontAttributes = FontAttributes.Bold,
                        HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
                Border border = new Border
                {
                    Content = l,
                    BackgroundColor = colors[i],
                    Margin = new(1),
                    StrokeThickness = 5,
                    Stroke = Colors.Transparent
                };
                // The tile is stored on the answer so Answers can outline it green or red later.
                askAns.answers[i].AnsBorder = border;

                border.ClassId = (i + 1).ToString();
                border.GestureRecognizers.Add(ansGestureRecognizer);
                gAnswers.Children.Add(border);
                Grid.SetColumn(border, gAnswers.ColumnDefinitions.Count - 1);
            }
        }
        // Blocks the current thread for 200 ms before the device is updated.
        Thread.Sleep(200);
        // The external device takes three slots; each slot holds the 1-based number of an answer
        // shown, zero for an empty slot. With two answers the bytes are 1, 2, 0. A fourth answer has
        // no button on the device, so it gets no slot.
        byte[] askAnsBytes = new byte[extDevButtons];
        Array.Clear(askAnsBytes);
        for (int i = 0; i < Math.Min(askAns.answers.Count, askAnsBytes.Length); i++)
        {
            askAnsBytes[i] = (byte)(i + 1);
        }
        ExtDeviceAction(AppThis.Global.GlobalCommun.EnAction.Set, askAnsBytes);
        taskMainText = askAns.ask;
        TextToSpeech.Speech(taskMainText);
    }

    /// <summary>
    /// Marks the chosen answer: the first answer flagged correct gets a green outline, and a wrong
    /// choice also gets a red one. It tells the device which button was correct, updates the
    /// counters and header, and switches the next button to NEXT.
    /// </summary>
    private async Task Answers(byte index)
    {
        // NONE is set below while an answer's speech plays, so taps and device presses in that
        // time are ignored.
        if (lNext.ClassId == "NONE")
            return;
        // The index arrives 1-based, from a border's ClassId or from the external device, so it is
        // shifted down by one here. A button number above the count of answers shown does nothing.
        if (index > AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].askAns[AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].askAnsIndex].answers.Count)
            return;
        AppThis.Task.ItemAns ansTouch = AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].askAns[AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].askAnsIndex].answers[index - 1];
        AppThis.Task.ItemAns ansOK = AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].askAns[AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].askAnsIndex].answers.FirstOrDefault(item => item.correct)!;
        ansOK.AnsBorder.StrokeThickness = 5;
        ansOK.AnsBorder.Stroke = Colors.Green;
        if (!ansTouch.correct)
        {
            ansTouch.AnsBorder.StrokeThickness = 5;
            ansTouch.AnsBorder.Stroke = Colors.Red;
        }
        // Only the correct answer's slot is nonzero. With three answers and the second correct,
        // the bytes are 0, 2, 0.
        byte[] askAnsBytes = new byte[AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].askAns[AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].askAnsIndex].answers.Count];
        Array.Clear(askAnsBytes);
        for(byte i = 0; i< AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].askAns[AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].askAnsIndex].answers.Count; i++)
        {
            if (AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].askAns[AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].askAnsIndex].answers[i] == ansOK)
            {
                askAnsBytes[i] = (byte)(i+1);
            }
        }
        ExtDeviceAction(AppThis.Global.GlobalCommun.EnAction.Set, askAnsBytes);
        TextToSpeech.Stop();
        if (ansTouch != null)
        {
            countTotal++;
            if (ansTouch.correct)
                countOK++;
            else
                countErr++;
        }
        // Redrawn here so the header shows the updated counts straight away.
        SetHeader(null, AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].prms.HasFlag(AppThis.Task.ItemPicVid.EnPicVidPrms.NoShowResult));
        if (AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].prms.HasFlag(AppThis.Task.ItemPicVid.EnPicVidPrms.AskQuestionMark))
        {
            taskPicture.Source = AppThis.Task.TaskMain.GetPicture(AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].picture!);
            taskPicture.IsVisible = true;
        }
        // The NONE state lasts until the answer speech finishes; only then are the tiles hidden
        // and the next button offered.
        if ((ansTouch != null)&&(ansTouch.speech!=null))
        {
            Thread.Sleep(300);
            lNext.ClassId = "NONE";
            await TextToSpeech.Speech(ansTouch.speech);
        }
        gAnswers.IsVisible = false;
        bNext.IsVisible = true;
        lNext.ClassId = "NEXT";
        lNext.Text = AppThis.Global.GlobalLangs.GetItem("NextStep");
        AppThis.Global.GlobalCommun.ExtDeviceAction(AppThis.Global.GlobalCommun.EnAction.Set, 4, 4, 4);
    }
   
    /// <summary>
    /// Also called by OnTlacitko with null arguments, which the switch never reads. With NEXT, the
    /// step index is capped at the last step, so at the end ShowNextStep redraws the same step.
    /// KONEC closes the page and ASK opens the pending question.
    /// </summary>
    private async void NextOnTapped(object sender, TappedEventArgs e)
    {
        TextToSpeech.Stop();
        switch (lNext.ClassId)
        {
            case "NEXT":
                if (AppThis.Task.TaskMain.step < AppThis.Task.TaskMain.task.picsVids.Count - 1)
                    AppThis.Task.TaskMain.step++;
                ShowNextStep();
                break;
            case "KONEC":
                await Application.Current!.MainPage!.Navigation.PopAsync();
                break;
            case "ASK":
                ShowAskAns();
                break;
        }
    }

    /// <summary>
    /// Builds the header from the step's header, an optional time suffix and, for test tasks unless
    /// noResult is set, the current correct and wrong counts. The shared StringBuilder is cleared
    /// first, so each call replaces the label text rather than appending to it.
    /// </summary>
    private void SetHeader(string? time=null, bool noResult = false)
    {
        this.sb.Clear();
        this.sb.Append(AppThis.Task.TaskMain.task.picsVids[AppThis.Task.TaskMain.step].header);
        if (time != null)
        {
            this.sb.Append(time);
        }
        if ((noResult==false)&&(AppThis.Task.TaskMain.task.prms.HasFlag(AppThis.Task.ItemTask.EnTaskPrms.Test)))
        {
            this.sb.Append(" (" + AppThis.Global.GlobalLangs.GetItem("HeaderEvalYes") + ": " + countOK.ToString() + " / " + AppThis.Global.GlobalLangs.GetItem("HeaderEvalNo") + ": " + countErr.ToString() + ")");
        }
        this.lInfoText.Text = this.sb.ToString();
    }

    /// <summary>
    /// Leaves the page at any point; OnDisappearing then switches the device off.
    /// </summary>
    private async void BackOnTapped(object sender, TappedEventArgs e)
    {
        await Application.Current!.MainPage!.Navigation.PopAsync();
    }
}
