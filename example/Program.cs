// Does the phone platform's part: starts the stand-ins, creates the app, shows its main page and
// pumps the main thread, printing the titles that the home page's carousel receives.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Http;
using BriroMex;
using BriroMex.Model;
using Marketplace;
using PhonePlatform;
using Xamarin.Forms;

using var marketplace = MarketplaceServer.Start(0);
HttpClient.DefaultProxy = new WebProxy(marketplace.Url);
var phone = PhoneServices.Start();
var app = new App();
var carousel = ((NavigationPage)app.MainPage).RootPage.FindByName<CarouselView>("CarouselZoos");
carousel.PropertyChanged += (sender, e) =>
{
    if (e.PropertyName == nameof(CarouselView.ItemsSource) && carousel.ItemsSource is INotifyCollectionChanged items)
        items.CollectionChanged += (o, change) =>
        {
            foreach (Searchitem item in change.NewItems)
                Console.WriteLine("Carousel: " + item.Title);
        };
};
phone.Show(app);
phone.PumpUntil(() => carousel.ItemsSource?.Cast<object>().Any() == true, TimeSpan.FromSeconds(15));
phone.Pump(TimeSpan.FromSeconds(1));
