using XUtils.Others;

namespace AppThis.Global;

internal class GlobalConsts
{
    public const string dirAppName = "picvidaskans"; //Adresář pro tento program na zařízení
    /// <summary>
    /// GlobalStatic.Init creates the tasks and temp folders under dirAppDataBase.
    /// </summary>
    public const string subDirTasks = "tasks"; //Podadresář úloh"
    public const string subDirTemp = "temp"; //Podadresář pro temp"
    public const string subDirLog = "log"; //Podadresář pro log"

    /// <summary>
    /// GlobalSetup.Init adds this as the default download address whenever the list is empty.
    /// </summary>
    public const string AdrWwwAppDownloadBase = "http://apps.vzorsoft.example/appsdatato"; //Musí být bez / na konci

    /// <summary>
    /// The "Projekt" item is shown as a link to the Czech project page.
    /// </summary>
    public static InfoBlockUniData infoBlockApp = new() //Informace o aplikaci
    {
        Header = "Informace o aplikaci",

        Items =
        [
            new() { Name = "Název (plný)", Value = "ObrázkyVidea", ShowType=InfoBlockUniItem.EnShowType.Center  },
            new() { Name = "Název (krátký)", Value = "PicVidAskAns" , ShowType=InfoBlockUniItem.EnShowType.Center },
            new() { Name = "Popis", Value = "Obrázky+Videa+Otázky+Odpovědi", ShowType=InfoBlockUniItem.EnShowType.Center  },

            new() { Name = "Cílový systém", Value = "Google / Android", ShowType=InfoBlockUniItem.EnShowType.Center  } ,
            new() { Name = "Verze", Value = "V01.03.000", ShowType=InfoBlockUniItem.EnShowType.Center  },
            new() { Name = "Projekt", Value = WWWProjectsCZ , ShowType=InfoBlockUniItem.EnShowType.Center , ValueType=InfoBlockUniItem.EnValueType.Link },
        ]
    };

    public static InfoBlockUniData infoBlockAuthors = new() //Informace o autorech
    {
        Header = "Informace o autorech",

        Items =
        [
            new() { Name = "Název (jméno)", Value = "Jan Vzorový (Ing., Ph.D.)", ShowType=InfoBlockUniItem.EnShowType.Center },
            new() { Name = "Popis (činnost)", Value = "Tvorba SW/HW", ShowType=InfoBlockUniItem.EnShowType.Center },
            new() { Name = "Vydavatel (značka)", Value = "VzorSoft", ShowType=InfoBlockUniItem.EnShowType.Center },
            new() { Name = "Kontakt", Value = "info@vzorsoft.example / podpora@vzorsoft.example / autor@vzorsoft.example", ShowType=InfoBlockUniItem.EnShowType.Center },
        ]
    };

    /// <summary>
    /// infoBlockApp can use this even though it is declared below, because a const is fixed at
    /// compile time. GlobalLangs IntroWWW gives these addresses too.
    /// </summary>
    public const string WWWProjectsCZ = "http://apps.vzorsoft.example/apps/hlavni.html";
    public const string WWWProjectsEN = "http://apps.vzorsoft.example/apps/main.html";

}
