/*
 * Declares how a SQLiteConnection is obtained, with applicationDb.db3 as the default database
 * name.
 */
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS0108 


using SQLite;

namespace Core.Services
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection(string dbName = "applicationDb.db3");
    }
}
