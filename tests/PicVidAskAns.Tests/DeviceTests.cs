/*
 * Drives the three-button device through the host, once with device support switched on in
 * settings and once left off, and checks the printed "[device]" light lines and what each press
 * does. Each screens[k] holds the output after the k-th command.
 */
namespace PicVidAskAns.Tests;

/// <summary>The external device with three buttons, through the host.</summary>
public class DeviceTests
{
    [Fact]
    public void WithDevicesOnTheLightsFollowThePagesAndPressesDriveThem()
    {
        var device = TestData.NewDevice();
        TestData.Folder(device, "A");
        TestData.Folder(device, "B");
        // On the main page press 3 steps to task B and press 2 back to A; the first press 1 opens
        // the game and the next presses of 1 advance to the question.
        var screens = HostRun.Run(device, "tap Intro", "tap Set", "tap swExtDevsEnable", "back",
            "press 3", "press 2", "press 1", "press 1", "press 1", "press 3", "press 2", "back");
        Assert.Contains("lExtDevsState: text \"Nepřipojeno\"", screens[2]);
        Assert.Contains("lExtDevsState: text \"Připojeno\"", screens[3]);
        Assert.Contains("- B [ Úloha 2 z 2 ]", screens[5]);
        Assert.Contains("- A [ Úloha 1 z 2 ]", screens[6]);
        // Opening the game first turns every light off (000000) and then sets all three to FAFAFA.
        Assert.StartsWith("> press 1\n[device] 1:000000 2:000000 3:000000\n[device] 1:FAFAFA 2:FAFAFA 3:FAFAFA\n", screens[7]);
        Assert.Contains("== PageGame", screens[7]);
        Assert.Contains("lNext: text \"Přejít na otázky ...\"", screens[8]);
        // At the two-answer question the lights take the answers' colours and light 3 stays dark,
        // so the press 3 that follows leaves the page unchanged.
        Assert.Contains("[device] 1:FA0000 2:00FA00 3:000000", screens[9]);
        Assert.Equal(screens[9][screens[9].IndexOf("==")..], screens[10][screens[10].IndexOf("==")..]);
        Assert.Contains("[device] 1:FA0000 2:000000 3:000000", screens[11]);
        Assert.Contains("2: box #96FA96, edge Red", screens[11]);
        Assert.Contains("[device] 1:FAFAFA 2:FAFAFA 3:FAFAFA", screens[11]);
        Assert.StartsWith("> back\n[device] 1:000000 2:000000 3:000000\n", screens[12]);
    }

    [Fact]
    public void WithDevicesOffNoLightsAreSentAndPressesDoNothing()
    {
        var device = TestData.NewDevice();
        TestData.Folder(device, "A");
        TestData.Folder(device, "B");
        // With support off, each press leaves the intro, the task choice and the first step where
        // they were.
        var screens = HostRun.Run(device, "press 1", "tap Intro", "press 3", "tap ibTaskPicture", "press 1");
        Assert.Contains("ibIntro", screens[1]);
        Assert.Contains("- A [ Úloha 1 z 2 ]", screens[3]);
        Assert.Contains("lInfoText: text \"Pes (Správně: 0 / Špatně: 0)\"", screens[5]);
        Assert.DoesNotContain("[device]", string.Concat(screens));
    }
}
