/*
 * Loads the XAML resources, then shows AppShell as the main page.
 */
namespace PicVidAskAns;

public partial class App : Application
{
	public App()
	{
		InitializeComponent();

		MainPage = new AppShell();
	}
}
