/*
 * Keeps one SQLite connection, taken from the platform's ISQLite service, and runs every read and
 * write for the user, wish-list and shopping-list tables over it. The constructor must run first,
 * since it opens the connection and creates the three tables; sqlite-net's CreateTable keeps a
 * table that already exists. Dispose closes the connection, so the instance cannot be used after
 * it.
 */
namespace BriroMex.Common {
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Xamarin.Forms;
    using global::SQLite;
    using Model;
    using BriroMex.SQLite.ISQLite;
    public class Dac : IDisposable {
        private readonly SQLiteConnection Db;

        public Dac() {
            // get the connection from dependency service specific to platform android / iOS / windows
            Db = DependencyService.Get<ISQLite>().GetConnection();
            // create tables based on the model classes
            Db.CreateTable<LUser>();
            Db.CreateTable<LWishList>();
            Db.CreateTable<LListItem>();
        }

        /************* Wish List Table Methords**************/
        public int AddWishListItem(LWishList _wishList) {
            int result = 0;
            // Upserts by ItemId, not ID: a stored row with the same ItemId is overwritten, taking
            // its ID so Update targets that row. Returns 2 for an update, 1 for an insert and 0
            // when no row changed.
            var exist = Db.Table<LWishList>().Where(p => p.ItemId == _wishList.ItemId).FirstOrDefault();
            if (exist != null) {
                _wishList.ID = exist.ID;
                result = Db.Update(_wishList);

                if (result > 0)
                    result = 2;
                else
                    result = 0;
            } else {
                result = Db.Insert(_wishList);

                if (result > 0)
                    result = 1;
                else
                    result = 0;
            }
            return result;

        }
        public IEnumerable<LWishList> GetAllWishList() {
            return Db.Table<LWishList>().ToList();
        }

        public void DeleteWishListByItemId(string _ItemId) {
            var exist = Db.Table<LWishList>().Where(p => p.ItemId == _ItemId).FirstOrDefault();
            // Callers must pass a stored ItemId, because the first matching row supplies the ID to
            // delete.
            Db.Delete<LWishList>(exist.ID);
        }
        /*************End Of Wish List Table Methords**************/

        /************* Shopping List Table Methords**************/
        public int AddShoppingListItem(LListItem _ShoppingList) {
            Db.Insert(_ShoppingList);
            // Reads back the last row of the table and returns its ID as the new item's ID.
            return Db.Table<LListItem>().LastOrDefault().ID;
        }
        public int UpdateShoppingList(LListItem _listem) {
            var result = 0;
            var exist = Db.Table<LListItem>().Where(p => p.ID == _listem.ID).FirstOrDefault();
            if (exist != null) {
                // Only IsSelected and Title are copied onto the stored row. Returns 1 when the ID
                // exists, else 0 with nothing written.
                exist.IsSelected = _listem.IsSelected;
                exist.Title = _listem.Title;
                Db.Update(exist);
                result = 1;
            }
            return result;

        }
        public IEnumerable<LListItem> GetAllShoppingList() {
            return Db.Table<LListItem>().ToList();
        }

        public void DeleteShoppingListByItemId(int _ItemId) {
            var exist = Db.Table<LListItem>().Where(p => p.ID == _ItemId).FirstOrDefault();
            Db.Delete<LListItem>(exist.ID);
        }
        /*************End Of Shopping List Table Methords**************/
        /*************Login Related Methods**************/
        public LUser GetUser() {
            // Gives the first stored user, or null when the table is empty.
            return Db.Table<LUser>().FirstOrDefault();
            
        }
        public LUser CheckUser(int UserId) {
            try {
                // Returns a blank LUser, not null, both when no user has this UserID and when the
                // query throws.
                var exist = Db.Table<LUser>().Where(p => p.UserID == UserId).FirstOrDefault();
                if (exist!=null) {
                    return exist;
                }
                return new LUser();
            } catch  {
                return new LUser();
            }
        }
        public LUser CheckUserLocaly(string userName, string password) {
            try {
                // Name and password must both match exactly. No match gives null, but an exception
                // gives a blank LUser, so callers must handle both.
                var exist = Db.Table<LUser>().Where(p => p.Name == userName&&p.Password==password).FirstOrDefault();
                return exist;
            } catch(Exception) {
                return new LUser();
            }
        }
        public LUser UpdateUser(LUser luser) {
            try {
                // Overwrites the first stored user with the argument's UserID, RememberMe,
                // RemindMe and trimmed Name, leaving the password as stored. With no stored user
                // or a null Name, the catch returns a blank LUser.
                var exist = Db.Table<LUser>().FirstOrDefault();
                exist.UserID = luser.UserID;
                exist.Name = luser.Name.Trim();
                exist.RememberMe = luser.RememberMe;
                exist.RemindMe = luser.RemindMe;
                Db.Update(exist);
                return exist;
            } catch(Exception) {
                return new LUser();
            }
        }
        public void DeleteUser(int id) {
            Db.Delete<LUser>(id);
        }
        public void DeleteAllUsers() {
            Db.DeleteAll<LUser>();
        }

        public void AddUser(LUser user) {
            Db.Insert(user);
        }

        /*************End Of Login Related Methods**************/

        public void Dispose() {
            Db.Close();
        }
    }

}
