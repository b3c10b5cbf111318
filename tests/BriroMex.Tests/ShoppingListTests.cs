/*
 * Exercises the shopping list page through the app's own views and the local user records through
 * Dac, both stored under the per-test folder that Phone.Start sets. Open selects the menu entry
 * whose Keyword is SHOPPING LIST and waits for the navigation, Add fills the title entry and
 * clicks the add button, and Rows reads the realised list cells. Reopening a page after popping it
 * shows what was written to storage rather than what is still held in memory.
 */
using System.Collections.Generic;
using System.Linq;
using BriroMex.Common;
using BriroMex.CustomRenderers;
using BriroMex.Model;
using BriroMex.View;
using Xamarin.Forms;
using Xunit;

namespace BriroMex.Tests
{
    public class ShoppingListTests
    {
        static ShoppingList Open(PhonePlatform.PhoneServices phone, LoginPage home, NavigationPage navigation)
        {
            var menu = home.FindByName<ListView>("ListViewFor_Menu");
            // Single throws if the menu holds no SHOPPING LIST entry or more than one.
            menu.SelectedItem = ((IEnumerable<LMenu>)menu.ItemsSource).Single(m => m.Keyword == "SHOPPING LIST");
            phone.Wait(() => navigation.CurrentPage is ShoppingList);
            return (ShoppingList)navigation.CurrentPage;
        }

        static void Add(ShoppingList page, string title)
        {
            page.FindByName<Entry>("TbxFor_ItemTitle").Text = title;
            page.FindByName<Button>("BtnFor_Add").SendClicked();
        }

        static List<Xamarin.Forms.View> Rows(ShoppingList page)
        {
            var list = page.FindByName<ListView>("ListViewFor_ShoppingList");
            // TemplatedItems holds the cells the ListView built from its template, one per item
            // and in order, so each View is the row Grid the template created.
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            return cells.Select(cell => ((ViewCell)cell).View).ToList();
        }

        [Fact]
        public void ItemsAreAddedCheckedAndDeleted()
        {
            var phone = Phone.Start();
            var home = phone.Home(out var navigation);
            var page = Open(phone, home, navigation);
            Add(page, "Milk");
            Add(page, "Bread");
            var rows = Rows(page);
            // Each row is expected to hold exactly one Label; Single throws otherwise.
            Assert.Equal(new[] { "Milk", "Bread" }, rows.Select(row => ((Grid)row).Children.OfType<Label>().Single().Text));
            ((Grid)rows[0]).Children.OfType<CheckBox>().Single().IsChecked = true;
            ((Grid)rows[1]).Children.OfType<IconFor_Delete>().Single().SendClicked();

            // The page is popped without animation and a new one opened, so the rows below come
            // from storage.
            navigation.PopAsync(false);
            page = Open(phone, home, navigation);
            // Only Milk survives the delete, and its checked state was kept.
            var row = (Grid)Assert.Single(Rows(page));
            Assert.Equal("Milk", row.Children.OfType<Label>().Single().Text);
            Assert.True(row.Children.OfType<CheckBox>().Single().IsChecked);
        }

        [Fact]
        public void BlankTitleIsRefused()
        {
            var phone = Phone.Start();
            var home = phone.Home(out var navigation);
            // Two spaces count as blank: the add raises one alert and nothing is stored.
            Add(Open(phone, home, navigation), "  ");
            Assert.Single(phone.Alerts);
            using (var dac = new Dac())
                Assert.Empty(dac.GetAllShoppingList());
        }

        [Fact]
        public void UsersAreKeptLocally()
        {
            Phone.Start();
            using (var dac = new Dac())
            {
                dac.AddUser(new LUser { Id = 1, UserID = 7, Name = "ana", Password = "secret" });
                // CheckUserLocaly needs both name and password to match and returns null when the
                // password is wrong.
                Assert.Equal(7, dac.CheckUserLocaly("ana", "secret").UserID);
                Assert.Null(dac.CheckUserLocaly("ana", "wrong"));

                // UpdateUser stores the name trimmed, so " bob " reads back as "bob".
                dac.UpdateUser(new LUser { UserID = 8, Name = " bob ", RememberMe = true, RemindMe = true });
                var user = dac.GetUser();
                Assert.Equal(("bob", true, true), (user.Name, user.RememberMe, user.RemindMe));
                Assert.Equal("bob", dac.CheckUser(8).Name);
                // An unknown UserID gives a user whose Name is null, not a null user.
                Assert.Null(dac.CheckUser(9).Name);
            }
        }
    }
}
