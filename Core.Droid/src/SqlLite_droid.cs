/*
 * Android implementation of ISQLite that opens a connection to a named database file in the app's
 * personal folder.
 */
using System;
using System.IO;
using Core.Services;
using SQLite;
namespace Core.Droid
{
    public class SqlLite_droid : ISQLite
    {
        public SqlLite_droid()
        {
        }

        SQLite.SQLiteConnection ISQLite.GetConnection(string dbName)
        {
            // Each call opens a new connection and creates the file if it is missing. FullMutex
            // serialises use across threads, and the final true stores DateTime values as ticks.
            return new SQLite.SQLiteConnection(System.IO.Path.Combine(
                           Environment.GetFolderPath(Environment.SpecialFolder.Personal), dbName)
                                            , SQLite.SQLiteOpenFlags.ReadWrite | SQLite.SQLiteOpenFlags.Create
                                              | SQLite.SQLiteOpenFlags.FullMutex | SQLite.SQLiteOpenFlags.PrivateCache
                                            , true);
        }
    }
}
