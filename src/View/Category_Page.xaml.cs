/*
 * Sizes the header and logout controls by device type and platform, keeps the shared
 * App.IsConnected flag in step with connectivity events, and sends http links tapped in its two
 * web views to the system browser instead of loading them in place. Logout clears
 * App.IsUserLoggedIn before pushing a fresh login page.
 */
using System;
using System.Net.Http;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriroMex.Common;
using Plugin.Connectivity;

namespace BriroMex.View
{
	public partial class Category_Page : ContentPage
	{
		public Category_Page()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			// Each new instance of this page adds its own handler to the shared connectivity
			// event.
			CrossConnectivity.Current.ConnectivityChanged+=Current_ConnectivityChanged;

			// A true App.DeviceType takes the narrower looper frame and logout button; otherwise
			// the title grows and the height depends on the platform.
			if (App.DeviceType){
				FrameFor_Looper.WidthRequest = 145;
				BtnFor_LogOut.WidthRequest = 80;
			}
            else{
				FrameFor_Looper.WidthRequest = 180;
				LblFor_PageTitle.FontSize = 36;
				BtnFor_LogOut.HeightRequest = 54;

				switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
						BtnFor_LogOut.WidthRequest = 110;
                        break;
                    case Device.Android:
						GridFor_PageTitle.HeightRequest = 56;
                        break;
                    case Device.UWP:
						GridFor_PageTitle.HeightRequest = 56;
                        break;
                }
            }
            
		}

		#region - Log out Button Clicked -
		private async void BtnFor_LogOut_Clicked(object sender, EventArgs e)
		{
			//LogOut Button functunality

			//removeing user status
			App.IsUserLoggedIn = false;

			//Refresh login page
			await Navigation.PushAsync(new View.LoginPage(), true);
		}
		#endregion

		#region - Get Internet coonection -
		private void Current_ConnectivityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
		{
			if (e.IsConnected)
				App.IsConnected = true;
			else
				App.IsConnected = false;
		}
		#endregion
		
		#region - Going to web views -
		private void WebWiewFor_Categories_Navigating(object sender, WebNavigatingEventArgs e)
		{
			// The prefix test also matches https; links with any other scheme stay in the web view
			// and load there.
			if (e.Url.StartsWith("http"))
			{
				try
				{
					Device.OpenUri(new Uri(e.Url));
				}
				catch (Exception)
				{
					
				}
				// Cancelling runs even when opening the URI throws, so the web view never loads an
				// http link itself.
				e.Cancel = true;
			}
		}

		private void WebWiewFor_MainSliderUnder_Navigating(object sender, WebNavigatingEventArgs e)
		{
			if (e.Url.StartsWith("http"))
			{
				try
				{
					Device.OpenUri(new Uri(e.Url));
				}
				catch (Exception)
				{
				}
				// Same rule as the categories web view: http links open outside the app and never
				// load in this view.
				e.Cancel = true;
			}
		}
		#endregion

		#region - Get The Categories -
		private void GetCategories(){
			try {
				using (var model = new Common.Dac())
				{
				}
			}catch( Exception Error){
				//Alert for error dialog
				DisplayAlert("Oops! Something went wrong!", " Help us improve your BriroMex by sending an error report \n Detail of the Error : "+Error.Message, "OK");
			}
		}
		#endregion

		#region - Loading UI Functunalities -
		/// <summary>
		/// True shows the overlay grid and starts the activity indicator; false hides the grid and
		/// stops the indicator.
		/// </summary>
		private void Looper(bool _isOn)
		{
			GridFor_Looper.IsVisible = _isOn;
			ActivityFor_Looper.IsRunning = _isOn;
		}
		#endregion
	}
}
