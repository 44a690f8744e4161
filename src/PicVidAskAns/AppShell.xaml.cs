/*
 * Shell whose content is built entirely by InitializeComponent from its paired XAML.
 */
namespace PicVidAskAns;

public partial class AppShell : Shell
{
	public AppShell()
	{
		InitializeComponent();
	}
}
