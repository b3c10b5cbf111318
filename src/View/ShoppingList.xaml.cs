/*
 * Backs the shopping-list page. The constructor loads every stored item through Dac into the
 * ObservableCollection that the list view is bound to. Adds and deletes write to the database
 * before changing that collection, and ticking a box saves the row's IsSelected. Each operation
 * opens its own Dac in a using block.
 */
using System;
using System.Collections.ObjectModel;
using BriroMex.Common;
using BriroMex.Model;
using Xamarin.Forms;

namespace BriroMex.View
{
    public partial class ShoppingList : ContentPage
    {
        ObservableCollection<LListItem> Items;

        public ShoppingList()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            using (var GetDataFromDb = new Dac())
            {
                Items = new ObservableCollection<LListItem>(GetDataFromDb.GetAllShoppingList());
            }
            ListViewFor_ShoppingList.ItemsSource = Items;
        }

        async void BtnFor_Add_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(TbxFor_ItemTitle.Text))
            {
                await DisplayAlert("", "Please enter an item", "OK");
                return;
            }

            var item = new LListItem { Title = TbxFor_ItemTitle.Text };
            using (var GetDataFromDb = new Dac())
            {
                // The returned ID is kept so that a later update or delete of this row can find
                // it.
                item.ID = GetDataFromDb.AddShoppingListItem(item);
            }
            Items.Add(item);
            TbxFor_ItemTitle.Text = "";
        }

        void ChkFor_Item_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // The binding context is still empty while a row is being built.
            if (!((sender as CheckBox).BindingContext is LListItem item))
                return;

            item.IsSelected = e.Value;
            using (var GetDataFromDb = new Dac())
            {
                GetDataFromDb.UpdateShoppingList(item);
            }
        }

        void BtnFor_Delete_Clicked(object sender, EventArgs e)
        {
            var item = (sender as Button).BindingContext as LListItem;
            using (var GetDataFromDb = new Dac())
            {
                GetDataFromDb.DeleteShoppingListByItemId(item.ID);
            }
            // Removing the item from Items is what takes the row off the screen, because the list
            // view follows the collection.
            Items.Remove(item);
        }
    }
}
