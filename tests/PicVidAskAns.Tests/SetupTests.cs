/*
 * Calls two setup helpers directly, without the host: package file names turned into display text,
 * and the download address list's text form.
 */
using Utils;
using XUtils.Setup;

namespace PicVidAskAns.Tests;

public class SetupTests
{
    [Fact]
    public void FileNameToNiceTextReadsTheNameAndItsParametersAndFiltersByLanguage()
    {
        const string file = "Zvirata [Ver=1.0][Pub=VzorSoft][Lng=CZ].zip";
        Assert.Equal("Název: Zvirata / Vydavatel: VzorSoft / Verze: 1.0 / Jazyk: CZ", UtilsFiles01.FileNameToNiceText(file));
        Assert.Equal(UtilsFiles01.FileNameToNiceText(file), UtilsFiles01.FileNameToNiceText(file, "CZ"));
        Assert.Null(UtilsFiles01.FileNameToNiceText(file, "EN"));
        // Without bracketed parameters the whole name, .zip included, is the name, missing values
        // print as dashes and no language part is added.
        Assert.Equal("Název: Auta.zip / Vydavatel: ----- / Verze: -----", UtilsFiles01.FileNameToNiceText("Auta.zip"));
        Assert.Equal("(nezadáno)", UtilsFiles01.FileNameToNiceText(" "));
    }

    [Fact]
    public void UrlsAsStringWritesAndReadsTheAddresses()
    {
        var urls = new SetupUrlsUtils();
        // Records split on "||" and fields on "|"; "false" reads regardless of case, while the
        // four-field record and the one with "ano" are dropped. Writing back gives "True"/"False".
        urls.UrlsAsString = "http://a/x|A|True||http://b/y|B|false||bez|dvou|polí|navíc||http://c|C|ano";
        Assert.Equal([("http://a/x", "A", true), ("http://b/y", "B", false)], urls.Urls.Select(u => (u.Url, u.Name, u.Enable)));

        urls.Add(true, "D", "http://d");
        urls.Remove(urls.Urls[0]);
        Assert.Equal("http://b/y|B|False||http://d|D|True", urls.UrlsAsString);
    }
}
