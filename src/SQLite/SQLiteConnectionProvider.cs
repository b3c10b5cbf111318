using System;
using System.IO;
using SQLite;
using Xamarin.Forms;

[assembly: Dependency(typeof(BriroMex.SQLite.SQLiteConnectionProvider))]
namespace BriroMex.SQLite
{
    /// <summary>
    /// The database file lives in the app's local data folder.
    /// </summary>
    public class SQLiteConnectionProvider : ISQLite.ISQLite
    {
        public SQLiteConnection GetConnection()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            return new SQLiteConnection(Path.Combine(folder, "BriroMex.db3"));
        }
    }
}
