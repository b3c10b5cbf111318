using System;
using System.IO;
using BriroMex;
using BriroMex.View;
using PhonePlatform;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BriroMex.Tests
{
    /// <summary>
    /// Starts the app as a fresh process would: its own database folder and App's settings as
    /// they were before any App was created.
    /// </summary>
    static class Phone
    {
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

        public static void Wait(this PhoneServices phone, Func<bool> condition, int seconds = 15) =>
            Assert.True(phone.PumpUntil(condition, TimeSpan.FromSeconds(seconds)), "timed out");
    }
}
