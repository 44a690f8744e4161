namespace PicVidAskAns;

using AppThis.Global;
using Utils;
using XUtils.AppUtils;
using XUtils.Controls;
using XUtils.Others;
using XUtils.Setup;

/// <summary>PageSettings</summary>
public partial class PageSettings : ContentPage
{
    /// <summary>PageSettings</summary>
    public PageSettings()
    {
        this.InitializeComponent();

        InfoBlockUni.ShowInfoBlock(false, this.slMain, GlobalConsts.infoBlockApp, GlobalConsts.infoBlockAuthors);
        BindableLayout.SetItemsSource(this.slUrls, GlobalSetup.Data.AppDataUrls.Urls);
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
        this.lExtDevsState.Text          = AppDataConsts.StateStr;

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

    /// <summary>PageSettings - OnToggled: switched on, the external device is connected.</summary>
    private void ExtDevsEnableOnToggled(object sender, ToggledEventArgs e)
    {
        if (e.Value)
        {
            GlobalSetup.Data.ExtDevsEnable = true;
            this.lExtDevsState.Text = GlobalCommun.Init(true);
        }
    }

    /// <summary>PageSettings - OnClicked: a new download address (enabled).</summary>
    private void UrlAddOnClicked(object sender, EventArgs e)
    {
        GlobalSetup.Data.AppDataUrls.Add(true, this.eUrlName.Text, this.eUrl.Text);
        this.eUrlName.Text = this.eUrl.Text = string.Empty;
    }

    /// <summary>PageSettings - OnClicked: the address of the button's row is removed.</summary>
    private void UrlRemoveOnClicked(object sender, EventArgs e)
    {
        GlobalSetup.Data.AppDataUrls.Remove((SetupUrlItem)((Button)sender).BindingContext);
    }

    /// <summary>
    /// PageSettings - OnClicked: the task packages listed in list.txt of each enabled address are
    /// offered in CtrlInCPSelectItem, and the one chosen is downloaded into the tasks folder.
    /// </summary>
    private async void DownloadOnClicked(object sender, EventArgs e)
    {
        string dirTemp  = Path.Combine(GlobalStatic.dirAppDataBase, GlobalConsts.subDirTemp);
        string dirTasks = Path.Combine(GlobalStatic.dirAppDataBase, GlobalConsts.subDirTasks);
        // A task that was played deletes the temp folder when it is closed.
        Directory.CreateDirectory(dirTemp);

        List<DataShowItemUni01> packages = [];
        foreach (SetupUrlItem url in GlobalSetup.Data.AppDataUrls.Urls.Where(item => item.Enable).ToList())
        {
            if (!DataFromWeb.DownLoadFileFromWWW(url.Url, "list.txt", dirTemp, "list.txt"))
            {
                await this.DisplayAlert("!!! Chyba stahování !!!", "Seznam úloh se nepodařilo stáhnout: " + url.Url, "OK");
                continue;
            }

            foreach (string fileName in File.ReadAllLines(Path.Combine(dirTemp, "list.txt")).Select(line => line.Trim()).Where(line => line.Length > 0))
            {
                // Only the app language's packages when AppLangOnlyData; the others give null.
                string? niceText = UtilsFiles01.FileNameToNiceText(fileName, GlobalSetup.Data.AppLangOnlyData ? GlobalSetup.Data.AppLang.ToString() : null);
                if (niceText != null)
                {
                    packages.Add(new DataShowItemUni01 { Name = niceText, Description = url.Name, Value = (url.Url, fileName) });
                }
            }
        }

        if (packages.Count == 0)
        {
            return;
        }

        CtrlInCPSelectItem.dataInOut = new DataInOutUni01
        {
            ItemsToSelect = packages,
            OnChanged     = async (data) =>
            {
                if (data.ItemSelected is (string url, string fileName))
                {
                    if (DataFromWeb.DownloadZipFromWebAndExtract(fileName, url, dirTemp, dirTasks))
                    {
                        // The main page loads the tasks again.
                        UtilsTaskIntro.Clear();
                    }
                    else
                    {
                        await this.DisplayAlert("!!! Chyba stahování !!!", "Úlohu se nepodařilo stáhnout: " + fileName, "OK");
                    }
                }
            },
        };

        await this.Navigation.PushModalAsync(new CtrlInCPSelectItem());
    }
}
