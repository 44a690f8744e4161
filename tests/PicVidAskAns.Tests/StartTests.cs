namespace PicVidAskAns.Tests;

public class StartTests
{
    [Fact]
    public void IntroShowsAndClosesAndOpensTheProjectPage()
    {
        var device = TestData.NewDevice();
        TestData.Folder(device, "Zvirata");
        var screens = HostRun.Run(device, "tap Link", "tap Intro");
        Assert.Contains("[speech] Nejen obrázky a videa, ale i otázky a odpovědi. [cs-CZ]", screens[0]);
        Assert.Contains("ibIntro: image intro_cz.png", screens[0]);
        Assert.Contains("[browser] http://apps.vzorsoft.example/apps/hlavni.html", screens[1]);
        Assert.DoesNotContain("ibIntro", screens[2]);
    }
}
