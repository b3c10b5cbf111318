/*
 * Code-behind for a page whose content comes entirely from its XAML.
 */
using Xamarin.Forms;

namespace BriroMex
{
	public partial class MainPage : ContentPage
	{
		public MainPage()
		{
			InitializeComponent();
		}
	}
}
