/*
 * Drives the home page as a user would and checks where each control leads. Search and photo tiles
 * push listing pages, and the hamburger slides the side menu in and out. Menu entries push pages
 * or open URIs, web views hand outside links to the browser, log-out buttons return to a fresh
 * home page, and connectivity events set App.IsConnected on every page. Results that arrive later,
 * such as listing items or slide positions, are awaited with phone.Wait rather than read at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriroMex.Common;
using BriroMex.Model;
using BriroMex.View;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;
using Xunit;

namespace BriroMex.Tests
{
    public class NavigationTests
    {
        /// <summary>
        /// Finds the entry by its Keyword, so a keyword that is missing from the menu or appears
        /// twice makes Single throw; setting SelectedItem is what triggers the menu's selection
        /// handling.
        /// </summary>
        static void Select(LoginPage home, string keyword)
        {
            var menu = home.FindByName<ListView>("ListViewFor_Menu");
            menu.SelectedItem = ((IEnumerable<LMenu>)menu.ItemsSource).Single(m => m.Keyword == keyword);
        }

        [Fact]
        public void SearchBarAndPhotoTilesOpenListingsForTheirKeywords()
        {
            var phone = Phone.Start();
            var home = phone.Home(out var navigation);
            // A blank search must not navigate: the home page stays current.
            home.Search(" ");
            Assert.Same(home, navigation.CurrentPage);

            // Entry i-1 is the keyword of tile i, and the ninth is typed into the search bar, so
            // the order matches the push order below.
            var keywords = new[] { App.KeywordFor_Photo001, App.KeywordFor_Photo002, App.KeywordFor_Photo003, App.KeywordFor_Photo004,
                App.KeywordFor_Photo005, App.KeywordFor_Photo006, App.KeywordFor_Photo007, App.KeywordFor_Photo008, "Luggage scale" };
            for (int i = 1; i <= 8; i++)
                home.FindByName<StackLayout>($"SPnlFor_Img00{i}").Tap();
            home.Search(keywords[8]);
            // Skip(1) drops the home page, leaving nine listing pages in push order: eight tiles,
            // then the search.
            var lists = navigation.Navigation.NavigationStack.Skip(1).Select(page => page.FindByName<ListView>("ListViewFor_ProdList")).ToList();
            Assert.Equal(9, lists.Count);
            // Results arrive from the marketplace asynchronously, so the test waits until every
            // list has an ItemsSource.
            phone.Wait(() => lists.All(list => list.ItemsSource != null));
            for (int i = 0; i < 9; i++)
                Assert.All(lists[i].ItemsSource.Cast<Searchitem>(), item =>
                    Assert.All(keywords[i].Split(' '), word => Assert.Contains(word.ToLower(), item.Title.ToLower())));
        }

        [Theory]
        [InlineData(TargetIdiom.Phone)]
        [InlineData(TargetIdiom.Tablet)]
        public void HamburgerOpensTheSideMenuAndHomeClosesIt(TargetIdiom idiom)
        {
            var phone = Phone.Start(Device.Android, idiom);
            var home = phone.Home(out _);
            var main = home.FindByName<Grid>("GFor_Main");
            var menu = home.FindByName<Grid>("GFor_Menu");
            // The menu is closed once by its close image and once by selecting Home, and both ways
            // must restore the same state.
            foreach (Action close in new Action[] { () => home.FindByName<Image>("ImgFor_MenuToLogin").Tap(), () => Select(home, "Home") })
            {
                home.FindByName<Image>("ImgFor_HamburgerMenu").Tap();
                Assert.True(menu.IsVisible);
                // The main grid is hidden only after the menu shows, so its hiding is waited for
                // rather than asserted.
                phone.Wait(() => !main.IsVisible);
                // The main grid is shifted right by 300 on a tablet and by the full
                // App.CurrentWidth on a phone.
                Assert.Equal(idiom == TargetIdiom.Tablet ? 300 : App.CurrentWidth, main.TranslationX);
                close();
                // Closing shows main and hides menu at once, but the slide back to 0 is waited
                // for.
                Assert.True(main.IsVisible);
                Assert.False(menu.IsVisible);
                phone.Wait(() => main.TranslationX == 0);
            }
        }

        [Fact]
        public void MenuEntriesAndSeeAllOpenTheirPages()
        {
            var phone = Phone.Start();
            using (var dac = new Dac())
                dac.AddWishListItem(new LWishList { ItemId = "283900000119", Title = "Laptop", CurrentPrice = "1", ConditionDisplayName = "New" });
            var home = phone.Home(out var navigation);
            Select(home, "CATEGORIES");
            Assert.IsType<Category_Page>(navigation.CurrentPage);
            // See All under the slider also leads to a Category_Page.
            home.FindByName<Button>("LblFor_SliderUnderSeeAll").SendClicked();
            Assert.IsType<Category_Page>(navigation.CurrentPage);
            Select(home, "FAVORITES");
            var list = navigation.CurrentPage.FindByName<ListView>("ListViewFor_ProdList");
            // The favorites list must hold exactly the one item stored above.
            phone.Wait(() => list.ItemsSource?.Cast<Searchitem>().Single().ItemId == "283900000119");

            // TODAY DEALS and SELL open URIs instead of pushing pages: first the deals address,
            // ending in %2Fdeals, then the last menu entry's Content.
            Select(home, "TODAY DEALS");
            Select(home, "SELL");
            Assert.Equal(2, phone.OpenedUris.Count);
            Assert.EndsWith("%2Fdeals", phone.OpenedUris.First().ToString());
            Assert.Equal(((IEnumerable<LMenu>)home.FindByName<ListView>("ListViewFor_Menu").ItemsSource).Last().Content, phone.OpenedUris.Last().ToString());
        }

        [Fact]
        public void WebViewsSendHttpLinksToTheBrowser()
        {
            var phone = Phone.Start();
            var home = phone.Home(out _);
            // Two web views on home and two on each of these three pages make eight views.
            var pages = new Page[] { new Category_Page(), new ListingPage("Laptop"), new ListingPage("Wishlist") };
            var views = new[] { home.FindByName<WebView>("WebWiewFor_MainSliderUnder"), home.FindByName<WebView>("WebWiewFor_HorizontalList") }
                .Concat(pages.SelectMany(page => new[] { page.FindByName<WebView>("WebWiewFor_Categories"), page.FindByName<WebView>("WebWiewFor_MainSliderUnder") }));
            foreach (var view in views)
            {
                var link = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, "https://shop.example/item");
                var local = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, "file:///android_asset/page.html");
                view.SendNavigating(link);
                view.SendNavigating(local);
                Assert.True(link.Cancel);
                Assert.False(local.Cancel);
            }
            // Only the eight outside links reach OpenedUris; none of the local pages do.
            Assert.Equal(8, phone.OpenedUris.Count(uri => uri.ToString() == "https://shop.example/item"));
            Assert.Equal(8, phone.OpenedUris.Count);
        }

        [Fact]
        public void LogOutButtonsGoToANewHomePage()
        {
            var phone = Phone.Start();
            var home = phone.Home(out var navigation);
            foreach (var page in new Page[] { new ListingPage("Wishlist"), new Category_Page() })
            {
                // Each page goes on top of home, and its log-out button must leave a new
                // LoginPage, not the original one, on top.
                navigation.PushAsync(page);
                // The flag is set first so that the next assertion proves the button cleared it.
                App.IsUserLoggedIn = true;
                page.FindByName<Button>("BtnFor_LogOut").SendClicked();
                Assert.False(App.IsUserLoggedIn);
                Assert.NotSame(home, Assert.IsType<LoginPage>(navigation.CurrentPage));
            }
        }

        [Fact]
        public void ConnectivityChangesReachEachPageAndHomeProbesAgainOnAppearing()
        {
            var phone = Phone.Start();
            var home = phone.Home(out var navigation);
            App.IsConnected = true;
            // Once set to true, the flag is expected to fall back to false while the phone is
            // pumped.
            phone.Wait(() => !App.IsConnected);
            var pages = new Page[] { new ListingPage("Wishlist"), new DetailPage("283900000119"), new Category_Page() };
            // The event's private delegate is read by reflection so that each page's handler can
            // be called directly, without a real network change.
            var changed = (MulticastDelegate)typeof(Connectivity).GetField("ConnectivityChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(CrossConnectivity.Current);
            foreach (var page in pages.Append(home))
                foreach (var connected in new[] { false, true })
                {
                    // The flag starts opposite to the event's value, so a handler that ignored the
                    // event would fail the assertion.
                    App.IsConnected = !connected;
                    // Single requires each page to have subscribed exactly one handler of its own.
                    changed.GetInvocationList().Single(handler => handler.Target == page).DynamicInvoke(null, new ConnectivityChangedEventArgs { IsConnected = connected });
                    Assert.Equal(connected, App.IsConnected);
                }

            // Pushing and then popping Category_Page makes PhoneServices send Appearing to home
            // again, after which the flag set to true must fall back to false.
            navigation.PushAsync(pages[2]);
            App.IsConnected = true;
            navigation.PopAsync();
            phone.Wait(() => !App.IsConnected);
        }
    }
}
