/*
 * Runs the app's main screen through a three-stage startup held in AppDataConsts.AppInitState
 * (Init, then Intro, then Run) and then shows task intros one at a time. Page appearance and the
 * external-device callback both lead into MyAppearing, which loads global state once and later
 * loads or reselects intros. Buttons, taps and device numbers all move through the list with
 * ShowGameInfo, which uses introPosLast to skip redrawing and re-speaking an intro that is already
 * shown. Leaving the page sends Off to the external device.
 */
namespace PicVidAskAns;

using AppThis.Global;
using XUtils.AppUtils;
using XUtils.Others;
using XUtils.XPlatform;
using Utils;
using XUtils.Resources;

/// <summary>MainPage</summary>
public partial class MainPage
{
    /// <summary>
    /// Holds -2 when nothing has been shown yet, -1 when the no-data screen is already up, and
    /// otherwise the zero-based position of the intro on screen.
    /// </summary>
    private int introPosLast = -2;

    /// <summary>MainPage</summary>
    public MainPage()
    {
        this.InitializeComponent();
    }

    /// <summary>MainPage - OnAppearing</summary>
    protected override async void OnAppearing()
    {
        TextToSpeech.Stop();

        base.OnAppearing();

        await this.MyAppearing();
                
        // Assigned only after MyAppearing returns, so on the first appearance it comes after
        // GlobalCommun.Init has run.
        GlobalCommun.OnTlacitko = this.OnTlacitko;
    }

    /// <summary>MainPage - OnTlacitko</summary>
    private async void OnTlacitko(byte num)
    {
        // The callback can arrive off the UI thread, and the handler changes page elements, so the
        // work is posted to the main thread.
        MainThread.BeginInvokeOnMainThread(async () =>
            {
                // During the intro any button number dismisses the intro, as tapping it does.
                // Otherwise 1 opens the game, 2 goes back, 3 goes forward, and any other number is
                // ignored.
                if (AppDataConsts.AppInitState == AppDataConsts.EnAppInitState.Intro)
                {
                    TextToSpeech.Stop();
                    this.gIntro.IsVisible = false;
                    AppDataConsts.AppInitState = AppDataConsts.EnAppInitState.Run;

                    await this.MyAppearing();
                }
                else
                {
                    switch (num)
                    {
                        case 1:
                        {
                            // TaskSelectedOnTapped never reads its arguments, so nulls are passed.
                            this.TaskSelectedOnTapped(null, null);
                            break;
                        }

                        case 2:
                        {
                            await this.ShowGameInfo(UtilsTaskIntro.EnIntroAction.Prev);
                            break;
                        }

                        case 3:
                        {
                            await this.ShowGameInfo(UtilsTaskIntro.EnIntroAction.Next);
                            break;
                        }
                    }
                }
            }
        );
    }

    /// <summary>MainPage</summary>
    private async Task MyAppearing()
    {
        // Resetting to -2 makes the next ShowGameInfo redraw and re-speak the current intro, even
        // when its position has not changed.
        this.ibTaskPicture.Source = null;
        this.introPosLast         = -2;
        this.Title                = GlobalLangs.GetItem("MainHeader");

        // These are separate ifs, not else-ifs, so one call can move from Init straight into Intro
        // and speak the intro. The Run block runs only after the intro is dismissed, which calls
        // this method again.
        if (AppDataConsts.AppInitState == AppDataConsts.EnAppInitState.Init)
        {
            // Permissions and the global setup are handled first, because the steps below read
            // GlobalSetup.Data, for example AppLang for speech.
            await PermissionUtils.RequestPermissions(PermissionUtils.EnPermissions.ExtStorage);

            GlobalStatic.Init();
            GlobalSetup.Load();
            GlobalCommun.Init();
            this.ibIntro.Source = ImageSource.FromFile(GlobalLangs.GetItem("IntroPic"));

            FontSizeUtils.SetParams(FontSizeUtils.EnumTextSize.Default, 30, double.MaxValue);
            await TextToSpeech.Init(GlobalSetup.Data.AppLang);
            
            AppDataConsts.AppInitState = AppDataConsts.EnAppInitState.Intro;
        }

        if (AppDataConsts.AppInitState == AppDataConsts.EnAppInitState.Intro)
        {
            if (GlobalSetup.Data.SpeakIntro)
            {
                // This blocks the calling thread for 200 ms before speech starts.
                Thread.Sleep(200);

                TextToSpeech.Speech(GlobalLangs.GetItem("IntroSpeak"));
            }
        }

        if (AppDataConsts.AppInitState == AppDataConsts.EnAppInitState.Run)
        {
            this.ibSet.Source  = ImageSource.FromFile("app_set_yes.png");
            this.ibPrev.Source = ImageSource.FromFile("app_prev_yes.png");
            this.ibNext.Source = ImageSource.FromFile("app_next_yes.png");

            // Intros are loaded only on the first Run pass. Later appearances reselect the current
            // intro instead of reloading.
            if (!UtilsTaskIntro.IsIntros)
            {
                if (Directory.GetFileSystemEntries(Path.Combine(GlobalStatic.dirAppDataBase, GlobalConsts.subDirTasks)).Length == 0)
                {
                    // The alert only informs the user. Loading still goes ahead, and ShowGameInfo
                    // then shows the no-data screen.
                    await Application.Current.MainPage.DisplayAlert("!!! Chyba dat aplikace !!!", "V aplikaci nejsou žádná data. Stahnete data do apliac!", "Ano");
                }

                // Passing null loads tasks in all languages. Otherwise only tasks matching the app
                // language string are loaded.
                UtilsTaskIntro.Load(Path.Combine(GlobalStatic.dirAppDataBase, GlobalConsts.subDirTasks), (!GlobalSetup.Data.AppLangOnlyData ? null : GlobalSetup.Data.AppLang.ToString()));
                await this.ShowGameInfo(UtilsTaskIntro.EnIntroAction.First);
            }
            else
            {
                await this.ShowGameInfo(UtilsTaskIntro.EnIntroAction.Select);
            }
        }
    }

    /// <summary>MainPage - OnDisappearing</summary>
    protected override void OnDisappearing()
    {
        // Runs whenever another page is pushed over this one, such as PageGame or PageSettings, as
        // well as when the page closes.
        GlobalCommun.ExtDeviceAction(GlobalCommun.EnAction.Off, []);

        base.OnDisappearing();
    }

    /// <summary>MainPage - OnTapped</summary>
    private async void IntroOnTapped(object sender, TappedEventArgs e)
    {
        // ClassId, set in the markup, tells the tap sources apart: "Intro" dismisses the intro,
        // "Link" opens the localized web address.
        string idStr = ((Element)sender).ClassId;

        if (idStr == "Intro")
        {
            TextToSpeech.Stop();
            this.gIntro.IsVisible = false;
            AppDataConsts.AppInitState = AppDataConsts.EnAppInitState.Run;

            await this.MyAppearing();
        }

        if (idStr == "Link")
        {
            await Browser.Default.OpenAsync(GlobalLangs.GetItem("IntroWWW"), BrowserLaunchMode.SystemPreferred);
        }
    }

    /// <summary>MainPage - OnTapped</summary>
    private async void TaskSelectedOnTapped(object sender, TappedEventArgs e)
    {
        // Coming back from PageGame raises OnAppearing again, which reselects the current intro.
        await Application.Current.MainPage.Navigation.PushAsync(new PageGame());
    }

    /// <summary>MainPage - OnClicked</summary>
    private async void PageNavigOnClicked(object sender, EventArgs e)
    {
        TextToSpeech.Stop();

        switch (((ImageButton)sender).ClassId)
        {
            case "Set":
            {
                await Application.Current.MainPage.Navigation.PushAsync(new PageSettings());

                break;
            }

            case "Next":
            {
                await this.ShowGameInfo(UtilsTaskIntro.EnIntroAction.Next);

                break;
            }

            case "Prev":
            {
                await this.ShowGameInfo(UtilsTaskIntro.EnIntroAction.Prev);

                break;
            }
        }
    }

    /// <summary>MainPage - ShowGameInfo</summary>
    private async Task ShowGameInfo(UtilsTaskIntro.EnIntroAction dir, string name = null)
    {
        TextToSpeech.Stop();

        // Returns the intro, its zero-based position and the total count.
        var (intro, position, introsMax) = UtilsTaskIntro.GetIntro(dir, name);

        if (introsMax <= 0)
        {
            this.Title = "Obrázky a Videa - (nejsou žádné hry)";

            // Only the title is refreshed on repeated calls, so the placeholder and the spoken
            // message appear once until introPosLast is reset.
            if (this.introPosLast == -1)
            {
                return;
            }

            this.ibTaskPicture.Source = ImageSource.FromFile("no_data.png");

            if (GlobalSetup.Data.SpeakApp)
            {
                TextToSpeech.Speech("Nejsou dostupné žádné úlohy. Prosím přejděte do nastavení a stáhněte nebo nahrajte úlohy do aplikace!");
            }

            this.introPosLast = -1;

            return;
        }

        // A request that yields the position already shown leaves the picture and the speech
        // unchanged.
        if (position != this.introPosLast)
        {
            // For example, position 0 out of 5 intros gives "[ Úloha 1 z 5 ]".
            this.Title                = "Obrázky a Videa - " + intro.Name + " [ Úloha " + (position + 1) + " z " + introsMax + " ]";
            this.ibTaskPicture.Source = null;
            this.ibTaskPicture.Source = intro.ImageSrc;
            this.ibTaskPicture.Aspect = Aspect.AspectFit;

            if (!string.IsNullOrWhiteSpace(intro.Speech))
            {
                if (GlobalSetup.Data.SpeakApp)
                {
                    TextToSpeech.Speech(intro.Speech);
                }
            }

            this.introPosLast = position;
        }
    }
}
