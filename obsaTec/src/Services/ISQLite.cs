using SQLite;

namespace obsaTec.Services
{
    public interface ISQLite
    {
        /// <summary>
        /// Callers that omit the name all open the same obsaTecDb.db3 file.
        /// </summary>
        SQLiteConnection GetConnection(string dbName = "obsaTecDb.db3");
    }
}
