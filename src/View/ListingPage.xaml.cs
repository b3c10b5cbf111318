/*
 * Shows a list of items that come either from the local wish list store or from a keyword search
 * through ServicesManager, depending on the keyword passed to the constructor. The constructor
 * tracks connectivity, binds the busy overlay to its own BaseViewModel, and queues the first load
 * on the main thread. Each load sets IsBusy, builds a ListingPageViewModel and makes it the page's
 * BindingContext. IncomeKeyWord records the current mode, so selecting an item either opens the
 * delete/view popup (wish list) or pushes a DetailPage. The popup buttons act on the list view's
 * current selection.
 */
using System;
using System.Net.Http;
using System.Xml.Linq;
using System.Threading.Tasks;
using BriroMex.Model;
using BriroMex.ViewModel;

using Xamarin.Forms;
using System.Reflection;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using System.Linq;
using BriroMex.Common;
using Plugin.Connectivity.Abstractions;
using Plugin.Connectivity;

namespace BriroMex.View
{
    public partial class ListingPage : ContentPage
    {
        #region variables and derectives
            /// <summary>
            /// View model for the list on screen; each load replaces it, and deletion removes rows
            /// from its Items collection.
            /// </summary>
            private ListingPageViewModel Items;

            /// <summary>
            /// Kept apart from the page's BindingContext so the busy overlay stays bound when the
            /// list view model is swapped in.
            /// </summary>
            private BaseViewModel baseViewModel;
            bool TimerStarted;
            int Iterator;
            /// <summary>
            /// Holds "Wishlist" or the last searched text; the selection handler compares against
            /// it to pick popup or detail navigation.
            /// </summary>
            string IncomeKeyWord;
        #endregion

        #region Constructor
        public ListingPage(string _SearchedItem)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            CrossConnectivity.Current.ConnectivityChanged += Current_ConnectivityChanged;
            baseViewModel = new BaseViewModel
            {
                IsBusy = false
            };
            // The overlay grid gets its own context because the page's BindingContext is later
            // replaced by the list view model.
            GridFor_Looper.BindingContext = baseViewModel;

            IncomeKeyWord = _SearchedItem;

            // Constructors cannot await, so the first load is queued and runs after construction
            // finishes.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await GetAllSearchResult(_SearchedItem);
            });

            // Icons come from embedded resources in this assembly; FromStream takes a factory, so
            // each stream is opened only when the image is loaded.
            BtnFor_PopUp_Delete.Source = ImageSource.FromStream(() => GetType().GetTypeInfo().Assembly.GetManifestResourceStream("BriroMex.Asset.PopUp_Delete.png"));
            BtnFor_PopUp_View.Source = ImageSource.FromStream(() => GetType().GetTypeInfo().Assembly.GetManifestResourceStream("BriroMex.Asset.PopUp_View.png"));

            // Sizes depend on App.DeviceType; the false branch uses larger sizes plus per-platform
            // tweaks.
            if (App.DeviceType)
            {
                FrameFor_Looper.WidthRequest = 145;
                BtnFor_LogOut.WidthRequest = 80;
            }
            else
            {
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

        /// <summary>
        /// Mirrors the plugin's connection state into App.IsConnected; subscribed in the
        /// constructor.
        /// </summary>
        void Current_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (!e.IsConnected)
            {
                App.IsConnected = false;
            }
            else
            {
                App.IsConnected = true;
            }
        }
        #endregion

        #region log out button
        /// <summary>
        /// Clears the login flag and pushes LoginPage onto the existing stack.
        /// </summary>
        private async void BtnFor_LogOut_Clicked(object sender, EventArgs e)
        {
            App.IsUserLoggedIn = false;
            await Navigation.PushAsync(new LoginPage());
        }
        #endregion

        #region search bar button pressed event
        /// <summary>
        /// Null or empty text is ignored. Otherwise the typed text becomes IncomeKeyWord, so later
        /// selections follow that text's mode.
        /// </summary>
        private async void OnSearchBarButtonPressed(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(TbxFor_Search.Text))
            {
                try
                {
                    IncomeKeyWord = TbxFor_Search.Text;
                    await GetFromServiceAsync(IncomeKeyWord);
                }
                catch (Exception Error)
                {
                    await ShowError(Error);
                }
            }
        }
        #endregion

        #region product seleted event
        private async void ListViewFor_ProdList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A null selection also arrives when the popup handler resets SelectedItem, so this
            // early return keeps that reset from acting as a new pick.
            if (e.SelectedItem == null)
            {
                return;
            }
            else
            {
                var selectedItem = e.SelectedItem as Searchitem;
            
                // In wish list mode the selection is left set, because the popup's delete and view
                // handlers read it back.
                if (IncomeKeyWord == "Wishlist")
                {
                    GFor_PopUpBg.IsVisible = true;
                    GridFor_PopUp.IsVisible = true;
                }
                else
                {
                    await Navigation.PushAsync(new DetailPage(selectedItem.ItemId));
                }
            }
        }
        #endregion

        #region delete selected item from wish list
        /// <summary>
        /// Deletes the row from the database by id, then removes the currently selected object from
        /// the bound collection so the list updates. Any exception is swallowed, and the popup
        /// handler then hides the popup as usual.
        /// </summary>
        private void DeleteVishListItem(string _Id)
        {
            try
            {
                using (var GetDataFromDb = new Dac())
                {
                    GetDataFromDb.DeleteWishListByItemId(_Id);
                    Items.Items.Remove(ListViewFor_ProdList.SelectedItem as Searchitem);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region get all search result based on search bar text or home page selected item
        private async Task GetAllSearchResult(string _keyword)
        {
            try
            {
                // Only the exact string "Wishlist" reads the local store; any other keyword goes
                // to the web service.
                switch (_keyword)
                {
                    case "Wishlist":
                        await GetWishListAsync();
                        break;
                    default:
                        await GetFromServiceAsync(_keyword);
                        break;
                }
            }
            catch (Exception Error)
            {
                // ShowError clears IsBusy, so a failed load does not leave the overlay spinning.
                await ShowError(Error);
            }
        }

        // A failed load ends the busy overlay and tells the user why.
        private async Task ShowError(Exception Error)
        {
            baseViewModel.IsBusy = false;
            await DisplayAlert("Oops! Something went wrong!", " Help us improve your BriroMex by sending an error report \n Detail of the Error : " + Error.Message, "OK");
        }
        #endregion

        #region web view page navigation
            private void WebWiewFor_MainSliderUnder_Navigating(object sender, WebNavigatingEventArgs e)
            {
                // The "http" prefix also matches https. Such links open in the external browser
                // and navigation is cancelled so the web view stays put; other schemes load in
                // place. A failed OpenUri is ignored, but the cancel still applies.
                if (e.Url.StartsWith("http"))
                {
                    try
                    {
                        Device.OpenUri(new Uri(e.Url));
                    }
                    catch (Exception)
                    {
                    }
                    e.Cancel = true;
                }
            }

            private void WebWiewFor_Categories_Navigating(object sender, WebNavigatingEventArgs e)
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
                    e.Cancel = true;
                }
            }
        #endregion

        #region  search box entery changed event
        private void OnSearchBarTextChanged(object sender, TextChangedEventArgs e)
        {
        }
        #endregion

        #region  get WishList from dbo
        private async Task GetWishListAsync()
        {

            var TempList = new List<Searchitem>();
            baseViewModel.IsBusy = true;
            // The continuation runs on a thread pool thread, so the database read happens off the
            // UI thread.
            await Task.Delay(60).ContinueWith((task) =>
            {
                using (var GetDataFromDb = new Dac())
                {
                    var wishList = GetDataFromDb.GetAllWishList();

                    if (wishList.Count() > 0)
                    {
                        foreach (var item in wishList)
                        {
                            // Price and condition are turned into strings to fit Searchitem; an
                            // empty wish list leaves TempList empty and yields an empty view
                            // model.
                            Searchitem sItem = new Searchitem
                            {
                                ItemId = item.ItemId,
                                viewItemURL = item.viewItemURL,
                                Title = item.Title,
                                galleryURL = item.galleryURL,
                                CurrentPrice = item.CurrentPrice.ToString(),
                                bidCount = item.bidCount,
                                ConditionDisplayName = item.ConditionDisplayName.ToString()
                            };
                            TempList.Add(sItem);
                        }
                    }
                }
            });
            // Built only after the awaited continuation has finished, so TempList is complete by
            // then.
            Items = new ListingPageViewModel(TempList);
            BindingContext = Items;
            baseViewModel.IsBusy = false;
        }
        #endregion

        #region Get API list from service
        private async Task GetFromServiceAsync(string _keyword)
        {
            baseViewModel.IsBusy = true;
            // The results are awaited first; the 2500 ms delay after them keeps the overlay up
            // before the result is applied.
            var Mlist = await new ServicesManager().GeteBayProductsAsync(_keyword, 10);
            await Task.Delay(2500).ContinueWith((task) =>
            {
                // The list is replaced only when results came back; on zero results the alert
                // shows on the main thread and Items keeps the previous list, so the page still
                // shows the last successful search.
                if (Mlist.Count > 0)
                {
                    Items = new ListingPageViewModel(Mlist);
                }
                else
                {
                    // The continuation is not on the UI thread, so the alert is marshalled to the
                    // main thread. The format puts quotes around the keyword, so "shoes" gives
                    // 'shoes'.
                    Device.BeginInvokeOnMainThread(() => DisplayAlert("Oops!", string.Format("{0}{1}{0} Couldt found! please try diferent keyword", "'", _keyword), "OK"));
                }
            });
            // Reassigned on every call, even when Items was left unchanged; IsBusy is cleared in
            // both cases.
            BindingContext = Items;
            baseViewModel.IsBusy = false;
        }
        #endregion

        #region pup up item deletet event
            /// <summary>
            /// Deletes the selected wish list item, then clears the selection (which raises
            /// ItemSelected with null and returns early) and hides the popup and its backdrop. If
            /// nothing is selected, the null access is caught and the popup stays open.
            /// </summary>
            private void BtnFor_PopUp_DeleteTapGesture_Tapped(object sender, EventArgs e)
            {
                try
                {
                    var selectedItem = ListViewFor_ProdList.SelectedItem as Searchitem;
                    DeleteVishListItem(selectedItem.ItemId);
                    ListViewFor_ProdList.SelectedItem = null;
                    GFor_PopUpBg.IsVisible = false;
                    GridFor_PopUp.IsVisible = false;
                }
                catch (Exception)
                {
                }
            }

            /// <summary>
            /// Opens the detail page for the selected item; the popup is not hidden first, so it is
            /// still showing when the user comes back.
            /// </summary>
            private async void BtnFor_PopUp_ViewTapGesture_Tapped(object sender, EventArgs e)
            {
                var selectedItem = ListViewFor_ProdList.SelectedItem as Searchitem;
                await Navigation.PushAsync(new DetailPage(selectedItem.ItemId));
            }
        #endregion
    }
}
