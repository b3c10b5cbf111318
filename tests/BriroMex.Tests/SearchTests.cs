/*
 * Drives the app's search features end to end against the marketplace server that Phone routes
 * every HttpClient request to, covering the home carousel, the listing page's search box and the
 * ServicesManager calls under them. Each test starts with Phone.Start for a fresh database folder,
 * opens the home page, then pumps the phone's message loop with Wait until asynchronous results
 * reach the bound views. Phone.Offline points the proxy at a closed port for the length of a
 * block, which is how the failure paths are reached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BriroMex.Common;
using BriroMex.Model;
using BriroMex.View;
using Xamarin.Forms;
using Xunit;

namespace BriroMex.Tests
{
    public class SearchTests
    {
        /// <summary>
        /// An unbound view yields an empty list instead of throwing, so a Wait condition such as
        /// Count == 3 stays false until ItemsSource is set.
        /// </summary>
        static List<Searchitem> Items(ItemsView view) => view.ItemsSource?.Cast<Searchitem>().ToList() ?? new List<Searchitem>();

        /// <summary>
        /// ListView does not derive from the ItemsView base that CarouselView uses, so it needs its
        /// own overload.
        /// </summary>
        static List<Searchitem> Items(ListView view) => view.ItemsSource?.Cast<Searchitem>().ToList() ?? new List<Searchitem>();

        [Fact]
        public void HomeCarouselShowsTheCarouselKeywordAndClearsTheBusyDialog()
        {
            var phone = Phone.Start();
            var home = phone.Home(out _);
            var carousel = home.FindByName<CarouselView>("CarouselZoos");
            phone.Wait(() => Items(carousel).Count == 3);
            // Both sides are lowered, so the keyword matches regardless of how the listing titles
            // are cased.
            Assert.All(Items(carousel), item => Assert.Contains(App.KeywordFor_Carosel.ToLower(), item.Title.ToLower()));
            Assert.All(Items(carousel), item => Assert.EndsWith("s-l500.jpg", item.galleryURL));
            // Same checks reference identity, so this fails if the bottom suggestion list is given
            // a copy instead of the carousel's own collection.
            Assert.Same(carousel.ItemsSource, home.FindByName<CollectionView>("BottomSuggestionList").ItemsSource);

            var dialog = home.FindByName<Frame>("CustomDialogWindow");
            Assert.True(dialog.IsVisible);
            // The flag becomes true if any property change on the dialog's binding context is
            // raised off the main thread, where view bindings must not be updated.
            var offMainThread = false;
            ((INotifyPropertyChanged)dialog.BindingContext).PropertyChanged += (sender, e) => offMainThread |= Device.IsInvokeRequired;
            // The carousel's item template is realised and bound to the first item, as the view
            // would do on screen, before waiting for the dialog to close.
            var image = (Image)carousel.ItemTemplate.CreateContent();
            image.BindingContext = Items(carousel)[0];
            phone.Wait(() => !dialog.IsVisible);
            Assert.False(offMainThread);
        }

        [Fact]
        public void MovingPastTheFirstCarouselItemAppendsTheSecondaryKeyword()
        {
            var phone = Phone.Start();
            var carousel = phone.Home(out _).FindByName<CarouselView>("CarouselZoos");
            phone.Wait(() => Items(carousel).Count == 3);
            // While the server is unreachable, moving to the second item must leave the carousel
            // alone: one second of pumping gives any request time to fail, and the count stays at
            // three.
            carousel.Position = 1;
            Phone.Offline(() =>
            {
                carousel.CurrentItem = Items(carousel)[1];
                phone.Pump(TimeSpan.FromSeconds(1));
            });
            Assert.Equal(3, Items(carousel).Count);
            // Back online, reaching the third item appends five results to the three, giving
            // eight.
            carousel.CurrentItem = Items(carousel)[2];
            phone.Wait(() => Items(carousel).Count == 8);
            // Only the appended items are checked for the secondary keyword; the first three came
            // from the primary search.
            Assert.All(Items(carousel).Skip(3), item => Assert.Contains(App.KeywordFor_CaroselSecondary, item.Title));
        }

        [Fact]
        public void ListingPageSearchesShowsNotFoundAndOpensDetails()
        {
            var phone = Phone.Start();
            var home = phone.Home(out var navigation);
            // The search from home pushes the listing page at once; its results arrive later,
            // hence the Wait.
            home.Search("Laptop");
            var page = Assert.IsType<ListingPage>(navigation.CurrentPage);
            var list = page.FindByName<ListView>("ListViewFor_ProdList");
            phone.Wait(() => Items(list).Count == 3);
            // Results come back by bid count, highest first: 7, then 3 and 3.
            Assert.Equal(new[] { 7, 3, 3 }, Items(list).Select(item => item.bidCount.Value));
            Assert.All(Items(list), item => Assert.Equal(("Auction", "New"), (item.listingType, item.ConditionDisplayName)));

            // A search with no results raises one alert and keeps the previous three results
            // rather than clearing the list.
            page.Search("no such thing");
            phone.Wait(() => phone.Alerts.Count == 1);
            Assert.Equal("Oops!: 'no such thing' Couldt found! please try diferent keyword [OK]", phone.Alerts.Single());
            Assert.Equal(3, Items(list).Count);

            page.Search("TV");
            phone.Wait(() => Items(list).Count == 2);
            var tv = Items(list)[0];
            // Selecting a result pushes a DetailPage, whose title label fills only after its own
            // request returns.
            list.SelectedItem = tv;
            phone.Wait(() => navigation.CurrentPage is DetailPage);
            phone.Wait(() => navigation.CurrentPage.FindByName<Label>("LblFor_ProdTitle").Text == tv.Title);

            // Offline, both searches fail, each adding an alert and taking the total from one to
            // three; the loading grid is hidden again and the TV results stay.
            Phone.Offline(() =>
            {
                page.Search("Laptop");
                home.Search("Laptop");
                phone.Wait(() => phone.Alerts.Count == 3);
            });
            Assert.All(phone.Alerts.Skip(1), alert => Assert.StartsWith("Oops! Something went wrong!", alert));
            Assert.All(new[] { page, navigation.CurrentPage }, listing => Assert.False(listing.FindByName<Grid>("GridFor_Looper").IsVisible));
            Assert.Equal(2, Items(list).Count);
        }

        [Fact]
        public void ResultsGoByBidsThenEndTimeWithNineBetterPictures()
        {
            var phone = Phone.Start();
            // Called without any page: ten results ordered by bid count descending, ties broken by
            // earlier end time; nine of the ten get the larger picture and one keeps the small
            // one.
            var search = new ServicesManager().GeteBayProductsAsync("Phone", 10);
            phone.Wait(() => search.IsCompleted);
            var items = search.Result;
            Assert.Equal(10, items.Count);
            for (int i = 1; i < items.Count; i++)
                Assert.True(items[i - 1].bidCount > items[i].bidCount
                    || items[i - 1].bidCount == items[i].bidCount && items[i - 1].endTime <= items[i].endTime);
            Assert.Equal(9, items.Count(item => item.galleryURL.EndsWith("s-l500.jpg")));
            Assert.Equal(1, items.Count(item => item.galleryURL.EndsWith("s-l140.jpg")));

            var flowers = new ServicesManager().GeteBayProductsAsync("Flower", 10);
            phone.Wait(() => flowers.IsCompleted);
            // This one listing keeps its small picture.
            Assert.EndsWith("283900000217/s-l140.jpg", flowers.Result.Single(item => item.ItemId == "283900000217").galleryURL);

            // For id "123" the lookup completes with null rather than throwing.
            var picture = new ServicesManager().GetBetterPicture("123");
            phone.Wait(() => picture.IsCompleted);
            Assert.Null(picture.Result);
        }
    }
}
