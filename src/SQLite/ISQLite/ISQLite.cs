/*
 * Declares one method that gives callers a SQLite connection.
 */
using SQLite;

namespace BriroMex.SQLite.ISQLite
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }
}
