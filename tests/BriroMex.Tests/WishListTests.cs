/*
 * Covers the detail page, the wish list views and the wish-list storage behind Dac, each test
 * starting from Phone.Start so saved items never carry over between tests. OpenFromHome reaches a
 * DetailPage as a user would, by realising the carousel's item template and tapping the image; the
 * page is pushed at once but fills its labels only after its own request completes, so WaitLoaded
 * polls the title label. Save writes a wish-list row directly through Dac so a test can set up the
 * list without the UI.
 */
using System.Linq;
using BriroMex.Common;
using BriroMex.Model;
using BriroMex.View;
using PhonePlatform;
using Xamarin.Forms;
using Xunit;

namespace BriroMex.Tests
{
    public class WishListTests
    {
        const string Laptop = "283900000119", Television = "283900000147";

        /// <summary>
        /// Taps the first product image of the home carousel; the detail page is still loading.
        /// </summary>
        static DetailPage OpenFromHome(PhoneServices phone, out Searchitem item, out NavigationPage navigation)
        {
            var carousel = phone.Home(out navigation).FindByName<CarouselView>("CarouselZoos");
            // A null ItemsSource makes the comparison false, so this waits for at least one
            // carousel item.
            phone.Wait(() => carousel.ItemsSource?.Cast<Searchitem>().Any() == true);
            var image = (Image)carousel.ItemTemplate.CreateContent();
            // The out item is assigned inside the expression, so the caller gets exactly the item
            // the tapped image is bound to.
            image.BindingContext = item = carousel.ItemsSource.Cast<Searchitem>().First();
            // Tap fires the view's first gesture recognizer, which is what opens the detail page.
            image.Tap();
            return Assert.IsType<DetailPage>(navigation.CurrentPage);
        }

        /// <summary>
        /// A non-empty title label is taken as the sign that the detail request has finished.
        /// </summary>
        static void WaitLoaded(PhoneServices phone, DetailPage page) =>
            phone.Wait(() => !string.IsNullOrEmpty(page.FindByName<Label>("LblFor_ProdTitle").Text));

        static void Save(string itemId, string title)
        {
            using (var dac = new Dac())
                dac.AddWishListItem(new LWishList { ItemId = itemId, Title = title, CurrentPrice = "1.00", ConditionDisplayName = "New" });
        }

        [Fact]
        public void DetailPageShowsTheListingWithDollarPrice()
        {
            var phone = Phone.Start();
            var page = OpenFromHome(phone, out var item, out var navigation);
            WaitLoaded(phone, page);
            string Text(string name) => page.FindByName<Label>(name).Text;
            // The first carousel listing shows 14 bids and a price formatted with a dollar sign
            // and two decimals.
            Assert.Equal((item.Title, "Virtual Reality Headsets", "14", "New", item.endTime.ToString(), "$189.00"),
                (Text("LblFor_ProdTitle"), Text("LblFor_Category"), Text("LblFor_BidCount_"), Text("LblFor_ItemCondition_"), Text("LblFor_EndTime_"), Text("LblFor_Price")));
            // The product image uses the listing's galleryURL unchanged.
            Assert.Equal(item.galleryURL, ((UriImageSource)page.FindByName<Image>("ImgFor_Product").Source).Uri.ToString());

            Phone.Offline(() =>
            {
                // A DetailPage built for the same item while offline reports the failure with
                // exactly one alert.
                navigation.PushAsync(new DetailPage(item.ItemId));
                phone.Wait(() => phone.Alerts.Count == 1);
            });
            Assert.StartsWith("Oops! Something went wrong!", phone.Alerts.Single());
        }

        [Fact]
        public void PoundPricesShowThePoundSign()
        {
            var phone = Phone.Start();
            var home = phone.Home(out var navigation);
            home.Search("Fashion leather");
            var list = navigation.CurrentPage.FindByName<ListView>("ListViewFor_ProdList");
            phone.Wait(() => list.ItemsSource != null);
            // This search must yield exactly one listing; Single throws otherwise.
            list.SelectedItem = list.ItemsSource.Cast<Searchitem>().Single();
            var page = Assert.IsType<DetailPage>(navigation.CurrentPage);
            WaitLoaded(phone, page);
            // This listing is priced in pounds, so the label carries the pound sign instead of the
            // dollar sign.
            Assert.Equal("£45.00", page.FindByName<Label>("LblFor_Price").Text);
        }

        [Fact]
        public void HeartSavesTheLoadedListingOnce()
        {
            var phone = Phone.Start();
            var page = OpenFromHome(phone, out var item, out _);
            var heart = page.FindByName<Button>("BtnFor_AddToWishList");
            // Clicking the heart before the page has loaded stores nothing.
            heart.SendClicked();
            using (var dac = new Dac())
                Assert.Empty(dac.GetAllWishList());

            WaitLoaded(phone, page);
            // After loading, the first click shows the notice frame with its message.
            heart.SendClicked();
            Assert.Equal("Item added to wish list", page.FindByName<Label>("LblFor_Notify").Text);
            Assert.True(page.FindByName<Frame>("FrameFor_Notify").IsVisible);
            // A second click adds no duplicate: the wish list still holds one row with the item's
            // id.
            heart.SendClicked();
            using (var dac = new Dac())
                Assert.Equal(item.ItemId, Assert.Single(dac.GetAllWishList()).ItemId);
        }

        [Fact]
        public void BidOpensTheListingAndBackGoesHome()
        {
            var phone = Phone.Start();
            var page = OpenFromHome(phone, out var item, out var navigation);
            WaitLoaded(phone, page);
            // The bid button opens the listing's web address, built from the item id.
            page.FindByName<Button>("BtnFor_Bid").SendClicked();
            Assert.Equal("http://www.ebay.com/itm/" + item.ItemId, Assert.Single(phone.OpenedUris).ToString());
            // Go back returns all the way to the home page, not only one step.
            page.FindByName<Button>("BtnFor_GoBack").SendClicked();
            Assert.IsType<LoginPage>(navigation.CurrentPage);
        }

        [Fact]
        public void WishListButtonAndBasketOpenTheWishListOnlyWhenItHoldsItems()
        {
            var phone = Phone.Start();
            var home = phone.Home(out var navigation);
            // The basket is found by its position as the third child of the app bar grid.
            var basket = (Xamarin.Forms.View)home.FindByName<Grid>("GFor_MenuAppBar").Children[2];
            // With an empty wish list, both the button and the basket raise the same alert and
            // leave home as the current page.
            home.FindByName<Button>("BtnFor_WishList").SendClicked();
            basket.Tap();
            Assert.Equal(new[] { ": There isn't any Item in your Wishlist [OK]", ": There isn't any Item in your Wishlist [OK]" }, phone.Alerts);
            Assert.Same(home, navigation.CurrentPage);

            // Once one item is saved, both open a ListingPage; the pop in between lets the basket
            // be tapped from home.
            Save(Laptop, "Laptop");
            home.FindByName<Button>("BtnFor_WishList").SendClicked();
            Assert.IsType<ListingPage>(navigation.CurrentPage);
            navigation.PopAsync(false);
            basket.Tap();
            Assert.IsType<ListingPage>(navigation.CurrentPage);
        }

        [Fact]
        public void WishListPopupDeletesAndViews()
        {
            var phone = Phone.Start();
            // Both items are saved before the home page opens, so the wish list page loads both.
            Save(Laptop, "Laptop");
            Save(Television, "Television");
            var home = phone.Home(out var navigation);
            home.FindByName<Button>("BtnFor_WishList").SendClicked();
            var page = navigation.CurrentPage;
            var list = page.FindByName<ListView>("ListViewFor_ProdList");
            phone.Wait(() => list.ItemsSource?.Cast<Searchitem>().Count() == 2);

            // Selecting an item opens the popup; deleting from it hides the popup and removes only
            // that item, from the list and from storage.
            list.SelectedItem = list.ItemsSource.Cast<Searchitem>().First();
            Assert.True(page.FindByName<Grid>("GridFor_PopUp").IsVisible);
            page.FindByName<Image>("BtnFor_PopUp_Delete").Tap();
            Assert.False(page.FindByName<Grid>("GridFor_PopUp").IsVisible);
            Assert.Equal(Television, list.ItemsSource.Cast<Searchitem>().Single().ItemId);
            using (var dac = new Dac())
                Assert.Equal(Television, dac.GetAllWishList().Single().ItemId);

            // View on the remaining item opens its DetailPage, which loads that listing's title.
            list.SelectedItem = list.ItemsSource.Cast<Searchitem>().Single();
            page.FindByName<Image>("BtnFor_PopUp_View").Tap();
            var detail = Assert.IsType<DetailPage>(navigation.CurrentPage);
            WaitLoaded(phone, detail);
            Assert.Equal("Smart TV 55 inch 4K UHD HDR", detail.FindByName<Label>("LblFor_ProdTitle").Text);
        }

        [Fact]
        public void AddWishListItemTellsNewFromUpdatedAndDeleteTakesOnlyItsItem()
        {
            Phone.Start();
            using (var dac = new Dac())
            {
                // AddWishListItem returns 1 for an id it has not stored yet and 2 when the id is
                // already present.
                Assert.Equal(1, dac.AddWishListItem(new LWishList { ItemId = Laptop }));
                Assert.Equal(1, dac.AddWishListItem(new LWishList { ItemId = Television }));
                Assert.Equal(2, dac.AddWishListItem(new LWishList { ItemId = Laptop }));
                // Deleting by item id removes only the matching row.
                dac.DeleteWishListByItemId(Laptop);
                Assert.Equal(Television, dac.GetAllWishList().Single().ItemId);
            }
        }
    }
}
