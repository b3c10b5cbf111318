/*
 * Builds the app's home screen: the constructor binds a dialog view model, a side-menu view model
 * and one product view model shared by the carousel and the suggestion list, loads embedded
 * images, and picks sizes from App.DeviceType. The side menu opens by sliding the main grid
 * off-screen and fading the menu in, and closes by reversing that; menu entries either push pages
 * or open external URIs. Moving the carousel past its first item appends more marketplace products
 * to the shared collection while it holds fewer than seven. App.IsConnected is kept current by
 * connectivity events and by a reachability probe each time the page appears. The wishlist buttons
 * query the local database before navigating.
 */
using BriroMex.Common;
using BriroMex.Model;
using BriroMex.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Xamarin.Forms;


namespace BriroMex.View
{
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Created in the constructor, but the wishlist handlers open their own Dac in a using
        /// block instead of this instance.
        /// </summary>
        Dac LocalDBContext;
        /// <summary>
        /// Backs CustomDialogWindow; its IsBusy flag is changed only through SpinOn and SpinOff, on
        /// the main thread.
        /// </summary>
        LoginPageViewModel LoginViewModel;
        protected LUser luser;
        MenuViewModel menuViewModel;
        /// <summary>
        /// Assigned in a queued main-thread callback, so it stays null until after the constructor
        /// returns; its Item collection feeds both the carousel and the suggestion list, so
        /// appended products appear in both.
        /// </summary>
        EBayViewModel bayViewModel;
        public LoginPage()
		{
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this,false);
            // Wraps the carousel's current item and position in SelectedItemChangedEventArgs so
            // the handler has the list-selection shape; the handler still reads the position from
            // the sender.
            CarouselZoos.CurrentItemChanged += (sender, e) => CarouselZoos_ItemSelected(sender, new SelectedItemChangedEventArgs(e.CurrentItem, CarouselZoos.Position));

            // Keeps App.IsConnected in step with the device's connectivity for as long as this
            // page exists.
            CrossConnectivity.Current.ConnectivityChanged += Current_ConnectivityChanged;


            // The dialog starts busy; SpinOff clears the flag once a product image reports a
            // property change.
            LoginViewModel = new LoginPageViewModel()
            {
                IsBusy = true,
                _Title = "",
                _Content = ""
            };

            CustomDialogWindow.BindingContext = LoginViewModel;

            menuViewModel = new MenuViewModel();
            this.GFor_Menu.BindingContext = menuViewModel;

            luser = new LUser();
            LocalDBContext = new Dac();

            // Builds the carousel data from App.KeywordFor_Carosel with a count of 10 and binds it
            // to both product views.
            Device.BeginInvokeOnMainThread(() =>
            {
                bayViewModel = new EBayViewModel(App.KeywordFor_Carosel, 10);
                CarouselZoos.BindingContext = bayViewModel;
                BottomSuggestionList.BindingContext = bayViewModel;
            });


            /*Initial Value*/
            this.ImageFor_LogoInSideMenu.Source = ImageSource.FromStream(() => GetType().GetTypeInfo().Assembly.GetManifestResourceStream(App.Logo));
            // Embedded-resource names are the default namespace plus folder plus file name, so
            // moving or renaming an asset changes the string needed here.
            this.ImgFor_MenuToLogin.Source = ImageSource.FromStream(() => GetType().GetTypeInfo().Assembly.GetManifestResourceStream("BriroMex.Asset.SideToLogin.png"));
            this.ImgFor_HamburgerMenu.Source = ImageSource.FromStream(() => GetType().GetTypeInfo().Assembly.GetManifestResourceStream("BriroMex.Asset.Menu.png"));

            this.ImgFor_001.Source = ImageSource.FromStream(() => GetType().GetTypeInfo().Assembly.GetManifestResourceStream("BriroMex.Asset.Photo001.png"));
            this.ImgFor_002.Source = ImageSource.FromStream(() => GetType().GetTypeInfo().Assembly.GetManifestResourceStream("BriroMex.Asset.Photo002.png"));
            this.ImgFor_003.Source = ImageSource.FromStream(() => GetType().GetTypeInfo().Assembly.GetManifestResourceStream("BriroMex.Asset.Photo003.png"));
            this.ImgFor_004.Source = ImageSource.FromStream(() => GetType().GetTypeInfo().Assembly.GetManifestResourceStream("BriroMex.Asset.Photo004.png"));
            this.ImgFor_005.Source = ImageSource.FromStream(() => GetType().GetTypeInfo().Assembly.GetManifestResourceStream("BriroMex.Asset.Photo005.png"));
            this.ImgFor_006.Source = ImageSource.FromStream(() => GetType().GetTypeInfo().Assembly.GetManifestResourceStream("BriroMex.Asset.Photo006.png"));
            this.ImgFor_007.Source = ImageSource.FromStream(() => GetType().GetTypeInfo().Assembly.GetManifestResourceStream("BriroMex.Asset.Photo007.png"));
            this.ImgFor_008.Source = ImageSource.FromStream(() => GetType().GetTypeInfo().Assembly.GetManifestResourceStream("BriroMex.Asset.Photo008.png"));

            /*Initial Value*/

            /*Sizing Initiatives*/

            if (App.DeviceType)
            {
                // App.DeviceType true selects the compact layout: a 185-high carousel, the
                // suggestion list hidden, and 45-high bars.
                CarouselZoos.HeightRequest = 185;
                BottomSuggestionList.IsVisible = false;
                this.GFor_ExceptionPopup.Margin = new Thickness(10, 0, 10, 0);
                this.GFor_MenuAppBar.HeightRequest = 45;
                this.GFor_AppBar.HeightRequest = 45;
                this.ImgFor_HamburgerMenu.WidthRequest = 55;
                this.ImgFor_MenuToLogin.WidthRequest = 80;
                this.BtnFor_WishList.WidthRequest = 60;

                /*Top Actions*/
                GFor_Categories.Margin = new Thickness(15, 0);
              
            }
            else
            {
                // The larger layout uses 56-high bars, a 380-high carousel, a 300-high suggestion
                // list and a 500-high web view under the slider.
                this.GFor_MenuAppBar.HeightRequest = 56;
                this.GFor_AppBar.HeightRequest = 56;
                this.ImgFor_MenuToLogin.HeightRequest = 100;
                this.ImgFor_HamburgerMenu.WidthRequest = 90;

               CarouselZoos.HeightRequest = 380;
               BottomSuggestionList.HeightRequest = 300;
               WebWiewFor_MainSliderUnder.HeightRequest = 500;
               WebWiewFor_MainSliderUnder.Margin = new Thickness(15, 0, 0, 10);
            }
            /*Sizing Initiatives*/

            /*Font Updating By Font Icon Library*/
            this.BtnFor_WishList.Text = FontAwesomeIcon.Icon.Bag;
            /*Font Updating By Font Icon Library*/


            this.OnSizeAllocated(App.CurrentWidth, App.CurrentHight);

        }

        /// <summary>
        /// Opens the menu in order: show it fully transparent, slide the main grid right over 900
        /// ms, fade the menu in over 500 ms, then hide the main grid. Each await finishes before
        /// the next step.
        /// </summary>
        async void ImgFor_HamburgerMenu_Tapped(object sender, EventArgs e)
        {
            if (App.DeviceType)
            {
                this.GFor_Menu.IsVisible = true;
                this.GFor_Menu.Opacity = 0;

                // On the compact layout the main grid moves a fixed 300 units rather than the full
                // screen width.
                await this.GFor_Main.TranslateTo(300, 0, 900, Easing.CubicIn);

                await this.GFor_Menu.FadeTo(1, 500, Easing.CubicIn);


                this.GFor_Main.IsVisible = false;
                return;
            }

            this.GFor_Menu.IsVisible = true;
            this.GFor_Menu.Opacity = 0;

            // Here the main grid moves by the whole App.CurrentWidth, pushing it fully off-screen.
            await this.GFor_Main.TranslateTo(App.CurrentWidth, 0, 900, Easing.CubicIn);

            await this.GFor_Menu.FadeTo(1, 500, Easing.CubicIn);

            this.GFor_Main.IsVisible = false;
        }

        /// <summary>
        /// Routes a side-menu choice by the item's Keyword; a null selection returns at once.
        /// </summary>
        async void ListViewFor_Menu_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;


            LMenu p = e.SelectedItem as LMenu;

            // Clearing the selection lets the same entry be picked again; the ItemSelected event
            // this raises carries null and is ignored by the check above.
            this.ListViewFor_Menu.SelectedItem = null;

            // Keywords are matched exactly, including case; an unmatched keyword does nothing.
            switch (p.Keyword)
            {
                // Home reverses the opening animation: the menu is hidden and the main grid slides
                // back to offset 0. Both branches do the same.
                case "Home":
                    if (App.DeviceType)
                    {
                        this.GFor_Menu.IsVisible = false;
                        this.GFor_Menu.Opacity = 0;
                        this.GFor_Main.Opacity = 1;
                        this.GFor_Main.IsVisible = true;

                        await this.GFor_Main.TranslateTo(0, 0, 900, Easing.CubicInOut);

                        break;
                    }


                    this.GFor_Menu.IsVisible = false;
                    this.GFor_Menu.Opacity = 0;
                    this.GFor_Main.Opacity = 1;
                    this.GFor_Main.IsVisible = true;

                    await this.GFor_Main.TranslateTo(0, 0, 900, Easing.CubicInOut);

                    break;
                case "CATEGORIES":
                    await this.Navigation.PushAsync(new Category_Page(), true);
                    break;

                case "TODAY DEALS":
                    try
                    {
                        // Opens a fixed link outside the app; a failure is ignored, so the menu
                        // stays usable.
                        Device.OpenUri(new Uri("http://rover.ebay.com/rover/1/710-53481-19255-0/1?ff3=4&pub=YOUR_PUBLISHER_ID&toolid=10001&campid=YOUR_CAMPAIGN_ID&customid=&mpre=https%3A%2F%2Fwww.ebay.co.uk%2Fdeals"));
                        this.ListViewFor_Menu.SelectedItem = null;
                    }
                    catch (Exception)
                    {

                    }
                    break;
                case "FAVORITES":
                    await this.Navigation.PushAsync(new ListingPage("Wishlist"), true);
                    break;
                case "SHOPPING LIST":
                    await this.Navigation.PushAsync(new ShoppingList(), true);
                    break;

                case "SELL":
                    try
                    {
                        // The item's Content is used as the address; a null or malformed value
                        // makes the Uri constructor throw, and that exception is ignored here.
                        Device.OpenUri(new Uri(p.Content));
                        this.ListViewFor_Menu.SelectedItem = null;
                    }
                    catch (Exception)
                    {

                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the page title to the current product. When the carousel is past its first item and
        /// holds fewer than 7 products, it appends up to 20 more from the secondary keyword.
        /// Example: 6 items, swipe to position 1, 6 &lt; 7, so up to 20 are added and later swipes
        /// make no request.
        /// </summary>
        void CarouselZoos_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            Searchitem p = e.SelectedItem as Searchitem;

            if (p == null)
                return;

            this.Title = p.Title;

            if ((sender as CarouselView).Position > 0 && bayViewModel.Item.Count() < 7)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    GetEbayProds(App.KeywordFor_CaroselSecondary, 20);
                });
            }

        }

        /// <summary>
        /// Mirrors the event's IsConnected value into App.IsConnected.
        /// </summary>
        void Current_ConnectivityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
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

        /// <summary>
        /// Opens a Dac only for this check. A non-empty wishlist pushes the "Wishlist" listing; an
        /// empty one shows an alert. The push is not awaited, so the handler returns before the
        /// transition ends.
        /// </summary>
        void ImgFor_Basket_Tapped(object sender, EventArgs e)
        {
            try
            {
                using (var cndata = new Common.Dac())
                {
                    if (cndata.GetAllWishList().Count() > 0)
                    {
                        Navigation.PushAsync(new ListingPage("Wishlist"), true);
                        return;
                    }

                    DisplayAlert("", "There isn't any Item in your Wishlist", "OK");
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Empty or whitespace-only text is ignored; otherwise the raw text becomes the ListingPage
        /// argument.
        /// </summary>
        void TbxFor_Search_SearchButtonPressed(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(TbxFor_Search.Text))
            {
                Navigation.PushAsync(new ListingPage(this.TbxFor_Search.Text), true);
                return;
            }
        }

        void RememberMeChecked(object sender, ToggledEventArgs e) {}

        /// <summary>
        /// Convert.ToBoolean accepts "True" or "False" in any case, with surrounding whitespace.
        /// Null gives false, and any other text throws and falls back to false. Example: " TRUE "
        /// gives true, "yes" gives false.
        /// </summary>
        bool BParsed(String cpassed)
        {
            bool res = false;

            try
            {
                res = Convert.ToBoolean(cpassed);
            }
            catch { };

            return res;
        }

        void BtnFor_CustomDialogOk_Clicked(object sender, EventArgs Args) {}

        void LblFor_SliderUnderSeeAll_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Category_Page(), true);
        }

        /// <summary>
        /// Any URL starting with "http" (http and https) opens in the external browser and is
        /// cancelled in the web view, even if opening it fails; other schemes load inside the view.
        /// </summary>
        void WebWiewFor_MainSliderUnder_Navigating(object sender, WebNavigatingEventArgs e)
        {
            if (e.Url.StartsWith("http"))
            {
                try
                {
                    Device.OpenUri(new Uri(e.Url));
                }
                catch (Exception) { }

                e.Cancel = true;
            }
        }

        /// <summary>
        /// The tapped image's BindingContext must be a Searchitem; its ItemId selects the product
        /// for DetailPage.
        /// </summary>
        async void ImageFor_Product_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new DetailPage(((sender as Image).BindingContext as Searchitem).ItemId), true);
        }

        /// <summary>
        /// Same link policy as the slider web view: web URLs leave the app, other schemes stay in
        /// the view.
        /// </summary>
        void WebWiewFor_HorizontalList_Navigating(object sender, WebNavigatingEventArgs e)
        {
            if (e.Url.StartsWith("http"))
            {
                try
                {
                    Device.OpenUri(new Uri(e.Url));
                }
                catch (Exception) { }

                e.Cancel = true;
            }
        }

        /// <summary>
        /// Each of the eight photo tiles maps to its own App.KeywordFor_PhotoNNN keyword and shares
        /// one navigation method.
        /// </summary>
        void SPnlFor_Img001_TapGesture_Tapped(object sender, EventArgs e)
        {
            MethodFor_NavToListingPage(App.KeywordFor_Photo001);
        }

        void SPnlFor_Img002_TapGesture_Tapped(object sender, EventArgs e)
        {
            MethodFor_NavToListingPage(App.KeywordFor_Photo002);
        }

        void SPnlFor_Img003_TapGesture_Tapped(object sender, EventArgs e)
        {
            MethodFor_NavToListingPage(App.KeywordFor_Photo003);
        }

        void SPnlFor_Img004_TapGesture_Tapped(object sender, EventArgs e)
        {
            MethodFor_NavToListingPage(App.KeywordFor_Photo004);
        }

        void SPnlFor_Img005_TapGesture_Tapped(object sender, EventArgs e)
        {
            MethodFor_NavToListingPage(App.KeywordFor_Photo005);
        }

        void SPnlFor_Img006_TapGesture_Tapped(object sender, EventArgs e)
        {
            MethodFor_NavToListingPage(App.KeywordFor_Photo006);
        }

        void SPnlFor_Img007_TapGesture_Tapped(object sender, EventArgs e)
        {
            MethodFor_NavToListingPage(App.KeywordFor_Photo007);
        }

        void SPnlFor_Img008_TapGesture_Tapped(object sender, EventArgs e)
        {
            MethodFor_NavToListingPage(App.KeywordFor_Photo008);

        }

        /// <summary>
        /// Any property change on a product image clears the busy flag; repeated calls just set
        /// false again.
        /// </summary>
        async void ImageFor_Product_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            await SpinOff();
        }

        /// <summary>
        /// Closes the menu: the menu is hidden and the main grid is shown at full opacity, then
        /// slides back to offset 0. Both branches set the same values.
        /// </summary>
        async void ImgFor_MenuToLogin_Tapped(object sender, EventArgs e)
        {
            if (App.DeviceType)
            {
                this.GFor_Menu.IsVisible = false;
                this.GFor_Menu.Opacity = 0;
                this.GFor_Main.Opacity = 1;
                this.GFor_Main.IsVisible = true;
            }
            else
            {
                this.GFor_Menu.IsVisible = false;
                this.GFor_Menu.Opacity = 0;
                this.GFor_Main.Opacity = 1;
                this.GFor_Main.IsVisible = true;
            }

            await this.GFor_Main.TranslateTo(0, 0, 900, Easing.CubicInOut);
        }

        /// <summary>
        /// Hides the exception popup and its background, then pushes a fresh LoginPage on top of
        /// this one.
        /// </summary>
        async void BtnFor_ExceptionPopup_Continue_Clicked(object sender, EventArgs e)
        {
            this.GFor_ExceptionPopupBg.IsVisible = false;
            this.GFor_ExceptionPopup.IsVisible = false;

            await Navigation.PushAsync(new LoginPage(), true);
        }

        /// <summary>
        /// Async void, so the tap handlers return without waiting for the push to finish.
        /// </summary>
        async void MethodFor_NavToListingPage(String _keyword)
        {
            await Navigation.PushAsync(new ListingPage(_keyword), true);
        }

        #region Method To Get EBay Products

        /// <summary>
        /// Runs a reachability probe each time the page becomes visible; it is async void, so
        /// appearing does not wait for it.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            CheckRemoteConnection();
        }

        /// <summary>
        /// Queues the fetch on the main thread so additions to the bound collection happen there.
        /// Each result is copied into a new Searchitem with only galleryURL, Title and ItemId. An
        /// empty result adds nothing, and any failure leaves the collection as it was.
        /// </summary>
        void GetEbayProds(String _Keyword, int _Quantity)
        {
            Device.BeginInvokeOnMainThread(async () =>
           {
               try
               {
                   List<Searchitem> myEbayListing = await new ServicesManager().GeteBayProductsAsync(_Keyword, _Quantity);

                   if (myEbayListing.Count > 0)
                   {
                       foreach (Searchitem p in myEbayListing)
                       {
                           this.bayViewModel.Item.Add(new Searchitem() { galleryURL = p.galleryURL, Title = p.Title, ItemId = p.ItemId });
                       }
                   }
               }
               catch (Exception)
               {
                   // Without a connection to the marketplace the carousel keeps what it holds.
               }
           });
        }

        #endregion Method To Get EBay Products

        #region Methods and Accessor [SpinOn And SpinOff]

        /// <summary>
        /// Counterpart of SpinOff: sets IsBusy on the main thread because the dialog binds to it.
        /// </summary>
        async Task SpinOn()
        {
            await Device.InvokeOnMainThreadAsync(() =>
            {
                LoginViewModel.IsBusy = true;
            });
        }

        async Task SpinOff()
        {
            // IsBusy is bound to the dialog, so it is set on the main thread.
            await Device.InvokeOnMainThreadAsync(() =>
            {
                LoginViewModel.IsBusy = false;
            });
        }

        public void ActivityIndicatorOn()
        {
        }

        public void ActivityIndicatorOff()
        {
        }

        /// <summary>
        /// Probes a fixed host on port 80 with a 5000 ms timeout. App.IsConnected becomes true only
        /// when the host answers; no answer or any exception sets it to false.
        /// </summary>
        public async void CheckRemoteConnection()
        {
            try
            {
                if (await CrossConnectivity.Current.IsRemoteReachable("http://shop-host.example", 80, 5000))
                {
                    App.IsConnected = true;
                    return;
                }
                App.IsConnected = false;
            }
            catch (Exception)
            {
                App.IsConnected=false;
            }
        }

        /// <summary>
        /// Only forwards to the base; the constructor calls it once with App.CurrentWidth and
        /// App.CurrentHight.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }

        #endregion  Methods and Accessor [SpinOn And SpinOff]

        #region CrudWishList

        /// <summary>
        /// Same check as the basket tap: a non-empty wishlist opens the "Wishlist" listing, an
        /// empty one shows an alert.
        /// </summary>
        void BtnFor_WishList_Clicked(object sender, EventArgs e)
        {
            try
            {
                using (var cndata = new Common.Dac())
                {
                    if (cndata.GetAllWishList().Count() > 0)
                    {
                        Navigation.PushAsync(new ListingPage("Wishlist"), true);
                        return;
                    }

                    DisplayAlert("", "There isn't any Item in your Wishlist", "OK");
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion CrudWishList
    }
}
