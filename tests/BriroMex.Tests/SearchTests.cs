using System.Collections.Generic;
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
        static List<Searchitem> Items(ItemsView view) => view.ItemsSource?.Cast<Searchitem>().ToList() ?? new List<Searchitem>();

        static List<Searchitem> Items(ListView view) => view.ItemsSource?.Cast<Searchitem>().ToList() ?? new List<Searchitem>();

        [Fact]
        public void HomeCarouselShowsTheCarouselKeywordAndClearsTheBusyDialog()
        {
            var phone = Phone.Start();
            var home = phone.Home(out _);
            var carousel = home.FindByName<CarouselView>("CarouselZoos");
            phone.Wait(() => Items(carousel).Count == 3);
            Assert.All(Items(carousel), item => Assert.Contains(App.KeywordFor_Carosel.ToLower(), item.Title.ToLower()));
            Assert.All(Items(carousel), item => Assert.EndsWith("s-l500.jpg", item.galleryURL));
            Assert.Same(carousel.ItemsSource, home.FindByName<CollectionView>("BottomSuggestionList").ItemsSource);

            var dialog = home.FindByName<Frame>("CustomDialogWindow");
            Assert.True(dialog.IsVisible);
            var image = (Image)carousel.ItemTemplate.CreateContent();
            image.BindingContext = Items(carousel)[0];
            phone.Wait(() => !dialog.IsVisible);
        }

        [Fact]
        public void MovingPastTheFirstCarouselItemAppendsTheSecondaryKeyword()
        {
            var phone = Phone.Start();
            var carousel = phone.Home(out _).FindByName<CarouselView>("CarouselZoos");
            phone.Wait(() => Items(carousel).Count == 3);
            carousel.Position = 1;
            carousel.CurrentItem = Items(carousel)[1];
            phone.Wait(() => Items(carousel).Count == 8);
            Assert.All(Items(carousel).Skip(3), item => Assert.Contains(App.KeywordFor_CaroselSecondary, item.Title));
        }

        [Fact]
        public void ListingPageSearchesShowsNotFoundAndOpensDetails()
        {
            var phone = Phone.Start();
            var home = phone.Home(out var navigation);
            home.Search("Laptop");
            var page = Assert.IsType<ListingPage>(navigation.CurrentPage);
            var list = page.FindByName<ListView>("ListViewFor_ProdList");
            phone.Wait(() => Items(list).Count == 3);
            Assert.Equal(new[] { 7, 3, 3 }, Items(list).Select(item => item.bidCount.Value));
            Assert.All(Items(list), item => Assert.Equal(("Auction", "New"), (item.listingType, item.ConditionDisplayName)));

            page.Search("no such thing");
            phone.Wait(() => phone.Alerts.Count == 1);
            Assert.Equal("Oops!: 'no such thing' Couldt found! please try diferent keyword [OK]", phone.Alerts.Single());
            Assert.Equal(3, Items(list).Count);

            page.Search("TV");
            phone.Wait(() => Items(list).Count == 2);
            var tv = Items(list)[0];
            list.SelectedItem = tv;
            phone.Wait(() => navigation.CurrentPage is DetailPage);
            phone.Wait(() => navigation.CurrentPage.FindByName<Label>("LblFor_ProdTitle").Text == tv.Title);
        }

        [Fact]
        public void ResultsGoByBidsThenEndTimeWithNineBetterPictures()
        {
            var phone = Phone.Start();
            var search = new ServicesManager().GeteBayProductsAsync("Phone", 10);
            phone.Wait(() => search.IsCompleted);
            var items = search.Result;
            Assert.Equal(10, items.Count);
            for (int i = 1; i < items.Count; i++)
                Assert.True(items[i - 1].bidCount > items[i].bidCount
                    || items[i - 1].bidCount == items[i].bidCount && items[i - 1].endTime <= items[i].endTime);
            Assert.Equal(9, items.Count(item => item.galleryURL.EndsWith("s-l500.jpg")));
            Assert.Equal(1, items.Count(item => item.galleryURL.EndsWith("s-l140.jpg")));

            var picture = new ServicesManager().GetBetterPicture("123");
            phone.Wait(() => picture.IsCompleted);
            Assert.Null(picture.Result);
        }
    }
}
