/*
 * Shows one product listing fetched by its ID, lets the user save it to a local wish list or open
 * its web page, and slides a coloured notice banner in and out. The constructor subscribes to
 * connectivity changes, starts the load without awaiting it and sizes the controls for the device
 * type. The load binds the fetched Searchitem to the container and wish-list button, and the click
 * handlers later read that item back from the clicked button's BindingContext. NotificationManager
 * animates FrameFor_Notify for the wish-list confirmation.
 */
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using BriroMex.Common;
using BriroMex.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriroMex.View
{
	public partial class DetailPage : ContentPage
	{
		private string ProductID;

		private bool TimerStarted;

		private int Iterator;

		public DetailPage(string _ProdID)
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			// Keeps App.IsConnected in step with the device's network state while this page
			// exists.
			CrossConnectivity.Current.ConnectivityChanged += Current_ConnectivityChanged;
			ProductID = _ProdID;
			// The load is async void, so the constructor finishes first and the labels and image
			// fill in once the fetch returns.
			GetSpecificEbuyProduct(ProductID);
			BtnFor_AddToWishList.Text = FontAwesomeIcon.Icon.Heart;
			// When App.DeviceType is true, label sizes come from App's shared font settings;
			// otherwise fixed, wider sizes are set.
			if (App.DeviceType)
			{
				BtnFor_GoBack.WidthRequest = 80;
				ImgFor_Product.WidthRequest = 180;
				ImgFor_Product.HeightRequest = 220;
				LblFor_ProdTitle.FontSize = App.LabelfontSize;
				LblFor_Category.FontSize = App.LabelMicrofontSize;
				LblFor_BidCount.FontSize = App.LabelMicrofontSize;
				LblFor_BidCountDot.FontSize = App.LabelMicrofontSize;
				LblFor_BidCount_.FontSize = App.LabelMicrofontSize;
				LblFor_ItemCondition.FontSize = App.LabelMicrofontSize;
				LblFor_ItemConditionDot.FontSize = App.LabelMicrofontSize;
				LblFor_ItemCondition_.FontSize = App.LabelMicrofontSize;
				LblFor_EndTime.FontSize = App.LabelMicrofontSize;
				LblFor_EndTimeDot.FontSize = App.LabelMicrofontSize;
				LblFor_EndTime_.FontSize = App.LabelMicrofontSize;
				BtnFor_Bid.FontSize = App.LabelMicrofontSize;
			}
			else
			{
				FrameFor_Notify.WidthRequest = 600;
				LblFor_PageTitle.FontSize = 36;
				BtnFor_GoBack.HeightRequest = 54;
				ImgFor_Product.WidthRequest = 600;
				GridFor_PageTitle.HeightRequest = 56;
				BtnFor_GoBack.WidthRequest = 110;
			}
		}

		private void Current_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
		{
			// Copies the event's connection state into the app-wide flag.
			if (!e.IsConnected)
			{
				App.IsConnected = false;
			}
			else
			{
				App.IsConnected = true;
			}
		}

		private async void BtnFor_GoBack_Clicked(object sender, EventArgs e)
		{
			await Navigation.PopAsync();
		}

		private async void BtnFor_AddToWishList_Clicked(object sender, EventArgs e)
		{
			try
			{
				// The button's BindingContext is the Searchitem assigned when the product loaded,
				// so this only has data after that load completes.
				Searchitem searchItem = (sender as Button).BindingContext as Searchitem;
				using Dac _DAC = new Dac();
				_DAC.AddWishListItem(new LWishList
				{
					ItemId = searchItem.ItemId,
					viewItemURL = searchItem.viewItemURL.ToString(),
					Title = searchItem.Title.ToString(),
					galleryURL = searchItem.galleryURL.ToString(),
					CurrentPrice = searchItem.CurrentPrice.ToString(),
					bidCount = searchItem.bidCount,
					ConditionDisplayName = searchItem.ConditionDisplayName.ToString()
				});
				// Green banner drops from the top, holds 2000 ms and rises again; with two 900 ms
				// slides the notice lasts about 3.8 seconds.
				await NotificationManager(_IsTop: true, "#008000", "", "Item added to wish list", _IsVisible: true, 2000);
			}
			catch (Exception)
			{
			}
		}

		private void BtnFor_Bid_Clicked(object sender, EventArgs e)
		{
			try
			{
				// Expects the Bid button's BindingContext to be a Searchitem; its viewItemURL is
				// opened outside the app.
				Searchitem searchItem = (sender as Button).BindingContext as Searchitem;
				Device.OpenUri(new Uri(searchItem.viewItemURL));
			}
			catch (Exception)
			{
			}
		}

		private async void GetSpecificEbuyProduct(string productID)
		{
			try
			{
				// Asks the service for this product ID with a count argument of 1.
				IEnumerable<Searchitem> listings = await new ServicesManager().GeteBayProductsAsync(productID, 1);
				if (listings.Count() < 0)
				{
					return;
				}
				// Each item overwrites the same bindings and labels, so with several results the
				// last one is what the page shows.
				foreach (Searchitem item in listings)
				{
					GridFor_Container.BindingContext = item;
					BtnFor_AddToWishList.BindingContext = item;
					ImgFor_Product.Source = item.galleryURL;
					// Both images are read from embedded assembly resources, opened only when the
					// image source asks for the stream.
					ImgFor_ProdImgBottom.Source = ImageSource.FromStream(() => GetType().GetTypeInfo().Assembly.GetManifestResourceStream("BriroMex.Asset.BottomForImg.png"));
					ImgFor_Buyutec.Source = ImageSource.FromStream(() => GetType().GetTypeInfo().Assembly.GetManifestResourceStream("BriroMex.Asset.BuyutecForImg.png"));
					LblFor_ProdTitle.Text = item.Title.TrimEnd();
					LblFor_Category.Text = item.categoryName.TrimEnd();
					LblFor_BidCount_.Text = item.bidCount.ToString();
					LblFor_ItemCondition_.Text = item.ConditionDisplayName;
					LblFor_EndTime_.Text = item.endTime.ToString();
					// USD 12.50 reads "$12.50", GBP 12.50 reads "£12.50" and any other currency shows
					// its code, as in "EUR 12.50".
					LblFor_Price.Text = (item.currencyId.StartsWith("USD") ? "$" : item.currencyId.StartsWith("GBP") ? "£" : item.currencyId + " ") + item.CurrentPrice;
					BtnFor_Bag.Text = FontAwesomeIcon.Icon.Bag;
				}
			}
			catch (Exception Error)
			{
				// A failed load leaves the page's defaults and tells the user why.
				await DisplayAlert("Oops! Something went wrong!", " Help us improve your BriroMex by sending an error report \n Detail of the Error : " + Error.Message, "OK");
			}
		}

		/// <summary>
		/// Slides the banner from off-screen into view, waits, slides it back and hides it; _IsTop
		/// chooses the top or bottom edge.
		/// </summary>
		private async Task NotificationManager(bool _IsTop, string _Color, string _Title, string _Content, bool _IsVisible, int _Milliseconds)
		{
			if (_IsTop)
			{
				FrameFor_Notify.VerticalOptions = LayoutOptions.StartAndExpand;
				// Starting 300 units above its slot and translating by +300 brings the banner
				// exactly into place; translating to -300 returns it off-screen.
				FrameFor_Notify.Margin = new Thickness(0, -300, 0, 0);
				FrameFor_Notify.IsVisible = _IsVisible;
				FrameFor_Notify.BackgroundColor = Color.FromHex(_Color);
				FrameFor_Notify.BorderColor = Color.FromHex(_Color);
				LblFor_Notify.Text = _Content;
				await FrameFor_Notify.TranslateTo(0, 300, 900, Easing.CubicInOut);
				await Task.Delay(_Milliseconds);
				await FrameFor_Notify.TranslateTo(0, -300, 900, Easing.CubicInOut);
				FrameFor_Notify.IsVisible = false;
			}
			else
			{
				FrameFor_Notify.VerticalOptions = LayoutOptions.EndAndExpand;
				// From the bottom the banner starts 300 units low, moves to a 10-unit offset, then
				// back to 300 before hiding.
				FrameFor_Notify.Margin = new Thickness(0, 300, 0, 0);
				FrameFor_Notify.IsVisible = _IsVisible;
				FrameFor_Notify.BackgroundColor = Color.FromHex(_Color);
				FrameFor_Notify.BorderColor = Color.FromHex(_Color);
				LblFor_Notify.Text = _Content;
				await FrameFor_Notify.TranslateTo(0, 10, 900, Easing.CubicInOut);
				await Task.Delay(_Milliseconds);
				await FrameFor_Notify.TranslateTo(0, 300, 900, Easing.CubicInOut);
				FrameFor_Notify.IsVisible = false;
			}
		}
	}
}
