namespace PicVidAskAns;

using AppThis.Global;
using Utils;
using XUtils.Controls;
using XUtils.Others;

/// <summary>PageSettings</summary>
public partial class PageSettings : ContentPage
{
    /// <summary>PageSettings</summary>
    public PageSettings()
    {
        this.InitializeComponent();

        InfoBlockUni.ShowInfoBlock(false, this.slMain, GlobalConsts.infoBlockApp, GlobalConsts.infoBlockAuthors);
    }

    /// <summary>PageSettings - OnAppearing (also after the language list closes)</summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();

        this.Title                       = GlobalLangs.GetItem("SettingsHeader");
        this.bAppLang.Text               = GlobalSetup.Data.AppLang.ToString();
        this.swAppLangOnlyData.IsToggled = GlobalSetup.Data.AppLangOnlyData;
        this.swSpeakIntro.IsToggled      = GlobalSetup.Data.SpeakIntro;
        this.swSpeakApp.IsToggled        = GlobalSetup.Data.SpeakApp;
        this.swSpeakTaskInfo.IsToggled   = GlobalSetup.Data.SpeakTaskInfo;
        this.swSpeakTaskControl.IsToggled = GlobalSetup.Data.SpeakTaskControl;
        this.eFontButtonsAnswers.Text    = GlobalSetup.Data.FontButtonsAnswers.ToString();
        this.swExtDevsEnable.IsToggled   = GlobalSetup.Data.ExtDevsEnable;

        if (GlobalSetup.Data.SpeakApp)
        {
            TextToSpeech.Speech(GlobalLangs.GetItem("SettingsSpeech"));
        }
    }

    /// <summary>PageSettings - OnDisappearing: the settings are taken from the controls and saved.</summary>
    protected override void OnDisappearing()
    {
        TextToSpeech.Stop();

        GlobalSetup.Data.AppLangOnlyData  = this.swAppLangOnlyData.IsToggled;
        GlobalSetup.Data.SpeakIntro       = this.swSpeakIntro.IsToggled;
        GlobalSetup.Data.SpeakApp         = this.swSpeakApp.IsToggled;
        GlobalSetup.Data.SpeakTaskInfo    = this.swSpeakTaskInfo.IsToggled;
        GlobalSetup.Data.SpeakTaskControl = this.swSpeakTaskControl.IsToggled;
        GlobalSetup.Data.ExtDevsEnable    = this.swExtDevsEnable.IsToggled;

        // An empty or non-numeric entry keeps the old size.
        if (int.TryParse(this.eFontButtonsAnswers.Text, out int fontSize))
        {
            GlobalSetup.Data.FontButtonsAnswers = fontSize;
        }

        GlobalSetup.Save();

        base.OnDisappearing();
    }

    /// <summary>PageSettings - OnClicked: the language is chosen in CtrlInCPSelectItem.</summary>
    private async void AppLangOnClicked(object sender, EventArgs e)
    {
        CtrlInCPSelectItem.dataInOut = new DataInOutUni01
        {
            Text          = GlobalLangs.GetItem("SettingsHeader"),
            ItemsToSelect = GlobalSetup.Data.AppLang,
            OnChanged     = async (data) =>
            {
                if (data.ItemSelected is TextToSpeech.EnLangType lang && lang != GlobalSetup.Data.AppLang)
                {
                    GlobalSetup.Data.AppLang = lang;
                    await TextToSpeech.Init(lang);

                    // The main page loads the tasks again under the new language filter.
                    UtilsTaskIntro.Clear();
                }
            },
        };

        await this.Navigation.PushModalAsync(new CtrlInCPSelectItem());
    }
}
