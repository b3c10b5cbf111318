using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using BriroMex;
using BriroMex.View;
using Marketplace;
using PhonePlatform;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BriroMex.Tests
{
    /// <summary>
    /// Starts the app as a fresh process would: its own database folder and App's settings as
    /// they were before any App was created; the app's requests go to the marketplace stand-in.
    /// </summary>
    static class Phone
    {
        static readonly MarketplaceServer marketplace = MarketplaceServer.Start(0);

        static Phone()
        {
            HttpClient.DefaultProxy = new WebProxy(marketplace.Url);
        }

        public static PhoneServices Start(string platform = Device.Android, TargetIdiom idiom = TargetIdiom.Phone)
        {
            var folder = Path.Combine(Path.GetTempPath(), "BriroMex.Tests", Guid.NewGuid().ToString());
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            App.DeviceType = false;
            return PhoneServices.Start(platform, idiom);
        }

        public static LoginPage Home(this PhoneServices phone, out NavigationPage navigation)
        {
            var app = new App();
            phone.Show(app);
            navigation = (NavigationPage)app.MainPage;
            return (LoginPage)navigation.RootPage;
        }

        /// <summary>
        /// Types the text into the page's search bar and presses its search button.
        /// </summary>
        public static void Search(this Page page, string text)
        {
            var search = page.FindByName<SearchBar>("TbxFor_Search");
            search.Text = text;
            search.OnSearchButtonPressed();
        }

        /// <summary>
        /// Runs the action while the marketplace is out of reach: the proxy setting points at a closed port.
        /// </summary>
        public static void Offline(Action action)
        {
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            HttpClient.DefaultProxy = new WebProxy($"http://127.0.0.1:{((IPEndPoint)closed.LocalEndpoint).Port}/");
            closed.Stop();
            try
            {
                action();
            }
            finally
            {
                HttpClient.DefaultProxy = new WebProxy(marketplace.Url);
            }
        }

        public static void Tap(this Xamarin.Forms.View view) => ((TapGestureRecognizer)view.GestureRecognizers[0]).SendTapped(view);

        public static void Wait(this PhoneServices phone, Func<bool> condition, int seconds = 15) =>
            Assert.True(phone.PumpUntil(condition, TimeSpan.FromSeconds(seconds)), "timed out");
    }
}
