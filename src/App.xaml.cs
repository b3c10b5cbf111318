/*
 * Keeps app-wide settings and device-dependent layout sizes in static members of the Application
 * subclass, then opens the first page. The constructor loads the XAML and records network
 * reachability in IsConnected. It then copies the Android build string into VersionNumber_OnClient
 * and fills the font, button and dimension values, first by idiom (tablet or not) and then by
 * platform. Because the members are static, any code in the process sees what the constructor
 * writes, and it writes all of it before creating the first page.
 */
using BriroMex.View;
using System;

using Xamarin.Forms;

namespace BriroMex
{
    public partial class App : Application
    {
        public static string AppTitle { get; set; } = "BriroMex";

        /// <summary>
        /// Identifier and tracking strings kept as settable statics so other code can read or
        /// replace them at runtime; nothing in this class reads them.
        /// </summary>
        public static string GlobalID { get; set; } = "EBAY-US";
        public static string SecurityAppName { get; set; } = "YOUR_EBAY_APP_ID";
        public static string AffiliateTrackingId { get; set; } = "YOUR_AFFILIATE_TRACKING_ID";
        public static string CustomID { get; set; } = "YOUR_CUSTOM_ID";


        /// <summary>
        /// Colors are stored as hex strings, not Color values, so a consumer has to convert them,
        /// for example with Color.FromHex.
        /// </summary>
        public static string ChromeColor { get; set; } = "#FB8506";
        public static string DarkerThanChrome { get; set; } = "#CE6B00";

        public static string BuildNumber = "1.0.03";
        public static string Color001 { get; set; } = "#cafdb8";

        public static string Color002 { get; set; } = "#E04783";

        public static string Color003 { get; set; } = "#2A8EF2";

        public static string AppBarBackground { get; set; } = "#FB8506";

        public static string BuildNumber_Android = "1.1.03";
        /// <summary>
        /// Keyword strings grouped by the slot named in each property; this class only stores them.
        /// </summary>
        public static string KeywordFor_Carosel { get; set; } =  "Virtual reality";
        public static string KeywordFor_CaroselSecondary { get; set; } = "iPhone";

        public static string KeywordFor_Photo001 { get; set; } = "Laptop";
        public static string KeywordFor_Photo002 { get; set; } = "Phone";
        public static string KeywordFor_Photo003 { get; set; } = "TV";
        public static string KeywordFor_Photo004 { get; set; } = "Furniture";
        public static string KeywordFor_Photo005 { get; set; } = "Fashion";
        public static string KeywordFor_Photo006 { get; set; } = "Flower";
        public static string KeywordFor_Photo007 { get; set; } = "Women Shoes";
        public static string KeywordFor_Photo008 { get; set; } = "Luggage";


        public static string LinkFor_L001 { get; set; } = "http://app-links.example/Android/BriroMex_PopularAuctions_eby_en_US";
        public static string LinkFor_C001 { get; set; } = "http://app-links.example/Android/BriroMex_Categories_eby_en_US";
        public static string LinkFor_C002 { get; set; } = "http://app-links.example/Android/BriroMex_PopularAuctions_eby_en_US";

      

       public static string Logo = "BriroMex.Asset.1024x500.png";

        public static bool IsUserLoggedIn { get; set; }
        /// <summary>
        /// Set by CheckRemoteConnection during construction and not refreshed here on resume or on
        /// later network changes, so by default it reflects reachability at launch.
        /// </summary>
        public static bool IsConnected { get; set; }

        public static double LabelMicrofontSize { get; set; } = 16;


         /// <summary>
         /// True only when the constructor sees a tablet idiom; on every other idiom it keeps its
         /// default of false.
         /// </summary>
         public static bool DeviceType { get; set; }
         public static double CurrentWidth { get; set; }
         public static double Moin25CurrentWidth { get; set; }

        public static double DemiDeCurrentHeight { get; set; }

        public static double CurrentHight { get; set; }
        /// <summary>
        /// Unlike most neighbouring members these two are plain fields; each idiom branch sets
        /// them, to 37 by 37 on tablets and to 52 high by 40 wide otherwise.
        /// </summary>
        public static double BtnFor_SettingHeight;

        public static double BtnFor_SettingWidth;

        public static double LabelfontSize { get; set; }
        public static double ButtonFontSize { get; set; }
        public static double ButtonHeightRequest { get; set; }
        public static double ButtonWidthRequest { get; set; }
        public static double ButtonMicroFonSize { get; set; }
        public static double EntryLargeFontSize { get; set; }
        public static double EditorLargeFontSize { get; set; }
        public static double BtnFor_Add_Height { get; set; }
        public static double WidhtFor_ActionIcon { get; set; }
        public static double HeightFor_Note { get; set; }






        /// <summary>
        /// Filled only on Android, from BuildNumber_Android; on iOS and UWP it keeps its initial
        /// value.
        /// </summary>
        public static string VersionNumber_OnClient = "";


        public App()
        {
            InitializeComponent();
            // Runs first so that IsConnected already holds the launch-time reachability when the
            // login page is created at the end.
            CheckRemoteConnection();
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    break;

                case Device.Android:
                    VersionNumber_OnClient = BuildNumber_Android;

                    break;

                case Device.UWP:
                    break;
            }

            // Tablets get fixed sizes per platform; any other idiom starts from the Large named
            // sizes and is then adjusted per platform below.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                DeviceType = true;
                BtnFor_SettingHeight = 37;
                BtnFor_SettingWidth = 37;

                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        LabelfontSize = 16;
                        ButtonFontSize = 15;
                        ButtonHeightRequest = 47;
                        ButtonWidthRequest = 140;
                        ButtonMicroFonSize = 12;
                        EntryLargeFontSize = Device.GetNamedSize(NamedSize.Small, typeof(Entry));
                        EditorLargeFontSize = 22;
                        WidhtFor_ActionIcon = 26;
                        HeightFor_Note = 42;
                        CurrentHight = 582;
                        CurrentWidth = 322;
                        // On an iOS tablet, CurrentWidth 322 gives Moin25CurrentWidth 262, and
                        // DemiDeCurrentHeight copies the full 582.
                        Moin25CurrentWidth = CurrentWidth - 60;
                        DemiDeCurrentHeight = CurrentHight;
                        break;

                    case Device.Android:
                        LabelfontSize = 20;
                        ButtonFontSize = 15;
                        ButtonHeightRequest = 47;
                        ButtonWidthRequest = 140;
                        ButtonMicroFonSize = 14;
                        EntryLargeFontSize = Device.GetNamedSize(NamedSize.Small, typeof(Entry));
                        EditorLargeFontSize = 22;
                        WidhtFor_ActionIcon = 26;
                        HeightFor_Note = 60;
                        CurrentHight = 580;
                        CurrentWidth = 320;
                        // An Android tablet subtracts only 30, so 320 gives 290.
                        Moin25CurrentWidth = CurrentWidth - 30;
                        DemiDeCurrentHeight = CurrentHight;
                        break;

                    case Device.UWP:

                        // UWP tablets take the platform's named sizes for labels and buttons
                        // instead of fixed numbers, and set DemiDeCurrentHeight to a fixed 300
                        // instead of copying CurrentHight.
                        LabelfontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                        ButtonFontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button));
                        EntryLargeFontSize = 22;
                        ButtonHeightRequest = 42;
                        ButtonWidthRequest = 140;
                        ButtonMicroFonSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button));
                        EditorLargeFontSize = 22;
                        WidhtFor_ActionIcon = 26;
                        DemiDeCurrentHeight = 300;
                        HeightFor_Note = 60;


                        Moin25CurrentWidth = CurrentWidth - 60;

                        break;


                }
            }
            else
            {
                // These shared values are written before the platform switch so that each case
                // only overrides what differs, such as LabelfontSize on iOS.
                LabelfontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                ButtonFontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
                ButtonHeightRequest = 67;
                ButtonWidthRequest = 220;
                ButtonMicroFonSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
                EntryLargeFontSize = Device.GetNamedSize(NamedSize.Large, typeof(Entry));
                EditorLargeFontSize = Device.GetNamedSize(NamedSize.Large, typeof(Editor));
                WidhtFor_ActionIcon = 54;
                HeightFor_Note = 250;
                CurrentHight = 560;
                CurrentWidth = 580;
                // Default is 580 - 3 = 577; UWP replaces it below with 580 - 10 = 570.
                Moin25CurrentWidth = CurrentWidth - 3;
                BtnFor_SettingHeight = 52;
                BtnFor_SettingWidth = 40;


                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        // With CurrentHight 560 this gives 260; LabelfontSize is then replaced
                        // with a fixed 25, discarding the Large named size set above.
                        DemiDeCurrentHeight = CurrentHight - 300;
                        LabelfontSize = 25;

                        break;

                    case Device.Android:

                        DemiDeCurrentHeight = CurrentHight - 300;
                        break;

                    case Device.UWP:
                        DemiDeCurrentHeight = CurrentHight;
                        Moin25CurrentWidth = CurrentWidth - 10;

                        break;
                }
            }



            // Created last so that every static size and flag above is in place before LoginPage
            // is constructed; the NavigationPage wrapper gives it a stack for further pages.
            MainPage = new NavigationPage(new LoginPage());
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }

        /// <summary>
        /// Copies the connectivity plugin's current reachability into IsConnected; it is public, so
        /// it can be called again later to refresh the flag.
        /// </summary>
        public void CheckRemoteConnection()
        {
            try
            {

                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    IsConnected = false;
                }
                else
                {
                    IsConnected = true;
                }
            }
            catch (Exception)
            {

                // Any exception from the plugin is treated as no connection, so a failed check
                // cannot stop the constructor from finishing.
                IsConnected = false;
            }
        }
    }
}
