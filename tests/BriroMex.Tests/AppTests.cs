/*
 * Checks that a new App opens on a LoginPage inside a NavigationPage, and that the static sizes
 * App exposes depend on platform and idiom. The theory has one row for each of an Android or iOS
 * phone or tablet. Each test calls Phone.Start before creating App, so App is built under the
 * chosen platform and idiom.
 */
using BriroMex.View;
using Xamarin.Forms;
using Xunit;

namespace BriroMex.Tests
{
    public class AppTests
    {
        [Fact]
        public void AppStartsOnTheHomePage()
        {
            Phone.Start();
            var app = new App();
            var navigation = Assert.IsType<NavigationPage>(app.MainPage);
            Assert.IsType<LoginPage>(navigation.RootPage);
        }

        /// <summary>
        /// On a phone Moin25CurrentWidth is 3 below CurrentWidth (580 to 577). On a tablet it is 30
        /// below on Android (320 to 290) and 60 below on iOS (322 to 262).
        /// </summary>
        [Theory]
        [InlineData(Device.Android, TargetIdiom.Phone, false, 20, 67, 580, 577, 260)]
        [InlineData(Device.iOS, TargetIdiom.Phone, false, 25, 67, 580, 577, 260)]
        [InlineData(Device.Android, TargetIdiom.Tablet, true, 20, 47, 320, 290, 580)]
        [InlineData(Device.iOS, TargetIdiom.Tablet, true, 16, 47, 322, 262, 582)]
        public void SizesFollowThePlatformAndIdiom(string platform, TargetIdiom idiom, bool tablet, double labelFont, double buttonHeight, double width, double narrowed, double halfHeight)
        {
            Phone.Start(platform, idiom);
            new App();
            Assert.Equal(tablet, App.DeviceType);
            Assert.Equal(labelFont, App.LabelfontSize);
            Assert.Equal(buttonHeight, App.ButtonHeightRequest);
            Assert.Equal(width, App.CurrentWidth);
            Assert.Equal(narrowed, App.Moin25CurrentWidth);
            Assert.Equal(halfHeight, App.DemiDeCurrentHeight);
        }
    }
}
