using System;
using System.Linq;
using Core.Models;
using System.Linq.Expressions;
using System.Collections.Generic;
using SQLite;
using Xamarin.Forms;
using Core.Services;

namespace Core.Data
{
    /// <summary>
    /// DataManager class implements ORM functionality using sqlite .db3
    /// </summary>
    /// <typeparam name="T">Object type that will be saved/read/deleted from sqlite storage</typeparam>
    public class DataManager<T> where T : new()
    {
        /// <summary>
        /// Static fields of a generic class exist once per closed type, so each T gets its own
        /// instance and its own connection field.
        /// </summary>
        private static DataManager<T> instance = null;

        private ISQLite dataHelper;

        /// <summary>
        /// Instance of the DataManager will take care of opening/closing connection via "Initialize" method
        /// </summary>
        public static DataManager<T> Instance
        {
            get
            {
                // Created on first access, and Initialize runs right away, so the table for T
                // exists before the first caller uses it.
                if (instance == null)
                {
                    instance = new DataManager<T>();
                    instance.Initialize();
                }
                return instance;
            }
        }

        #region Private fields
        /// <summary>
        /// Set only after table creation and the Logs cleanup both succeed; if either throws, it
        /// stays false and the next Initialize call repeats both steps.
        /// </summary>
        private bool isInitialized;

        private SQLiteConnection connection;

        /// <summary>
        /// Nothing here changes this value, so CurrentVersion always reads "1.0".
        /// </summary>
        private string currentVersion = "1.0";
        #endregion

        #region Public properties / fields
        /// <summary>
        /// Opens a connection on demand. After CloseConnection sets the field to null, the next
        /// access opens a new one. If no ISQLite is registered this returns null, and the call made
        /// on it throws inside the caller's try block.
        /// </summary>
        public SQLiteConnection Connection
        {
            get
            {
                if (dataHelper == null)
                {
                    dataHelper = DependencyService.Get<ISQLite>();
                }

                if (connection == null && dataHelper != null)
                {
                    connection = dataHelper.GetConnection();
                }

                return connection;
            }
        }

        public string CurrentVersion => currentVersion;
        #endregion

        #region Methods

        /// <summary>
        /// Method initializes DataManager instance, which is used for communication with Sqlite database
        /// </summary>
        public void Initialize()
        {
            // This check is made before taking the lock.
            if (isInitialized == true)
            {
                return;
            }

            // Every operation in this class locks the same DataLock.LockObj member and closes the
            // connection in finally, so no connection is kept open between calls.
            lock (DataLock.LockObj)
            {
                try
                {
                    //Get sqlite data helper via DependencyService
                    dataHelper = DependencyService.Get<ISQLite>();

                    //Create table if not exists
                    Connection.CreateTable<T>();

                    // Runs whatever T is, so a Logs table must exist; otherwise this throws and
                    // isInitialized stays false. The retention value is placed into the SQL text
                    // rather than bound.
                    Connection.CreateCommand("DELETE FROM Logs where time < " + LogEntry.getRetentionSince()).ExecuteScalar<int>();

                    isInitialized = true;
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        /// <summary>
        /// Closes database connection and prepares instance for storing new entry
        /// </summary>
        public void CloseConnection()
        {
            // Setting the field to null is what makes the Connection getter reopen on the next
            // call. Callers invoke this inside their own lock.
            if (connection != null)
            {
                try
                {
                    connection.Close();
                    connection.Dispose();
                    connection = null;
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Insert single entry object into sqlite database
        /// </summary>
        /// <param name="entry">Object that will be written in database</param>
        public void InsertEntry(T entry)
        {
            // A null entry makes the call a no-op.
            if (entry == null)
            {
                return;
            }

            lock (DataLock.LockObj)
            {
                try
                {
                    // Exceptions are caught here and nothing is returned, so callers cannot tell a
                    // failed insert from a successful one.
                    Connection.Insert(entry);
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        public void InsertOrReplaceEntry(T entry)
        {
            if (entry == null)
            {
                return;
            }

            lock (DataLock.LockObj)
            {
                try
                {
                    // A row with the same primary key is replaced instead of raising a constraint
                    // error.
                    Connection.InsertOrReplace(entry);
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        /// <summary>
        /// Update one single entry stored in database. Sqlite SingleEntry method is used for finding and updated, so it is necessary to provide primary key
        /// annotation in your class. Primary key should be unique, otherwise record won't be updated. Entry object is strictly typed, therefor only one object
        /// class can use this class instance.
        /// </summary>
        /// <param name="entry">Object that will be updated into database</param>
        public void UpdateEntry(T entry)
        {
            if (entry == null)
            {
                return;
            }

            lock (DataLock.LockObj)
            {
                try
                {
                    // sqlite-net matches the row by the primary key declared on T.
                    Connection.Update(entry);
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        /// <summary>
        /// Only the values are bound. The table name is quoted, but rowName and pkName go into the
        /// SQL as written, so they must be real column names. Example: ("Items", 5, "Name", "x")
        /// runs update "Items" set Name = ? where Id = ? with "x" and 5.
        /// </summary>
        public void UpdateEntry(string tableName, object pk, string rowName, object rowValue, string pkName = "Id")
        {
            // A null rowValue also makes this a no-op, so this overload cannot set a column to
            // NULL.
            if (string.IsNullOrEmpty(tableName) || pk == null || string.IsNullOrEmpty(rowName) || rowValue == null)
            {
                return;
            }

            var update = string.Format("update \"{0}\" set {1} = ? where {2} = ?", tableName, rowName, pkName);

            lock (DataLock.LockObj)
            {
                try
                {
                    Connection.Execute(update, rowValue, pk);
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        public void UpdateEntryWithParams(string tableName, object pkValue, string rowName, object rowValue, string pkName = "Id", string secndIdName = "Number",string secndId = "1")
        {
            if (string.IsNullOrEmpty(tableName) || pkValue == null || string.IsNullOrEmpty(rowName) || rowValue == null)
            {
                return;
            }

            // Example with the defaults: update "T" set Col = ? where Id = ? and Number = ? with
            // Number bound to the string "1".
            var update = string.Format("update \"{0}\" set {1} = ? where {2} = ? and {3} = ?", tableName, rowName, pkName, secndIdName);

            lock (DataLock.LockObj)
            {
                try
                {
                    Connection.Execute(update, rowValue, pkValue, secndId);
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        /// <summary>
        /// Update existing entry without any condition. Use with caution when conditions are not specified.
        /// </summary>
        /// <param name="entriesList">Entries list.</param>
        public void UpdateEntriesList(List<T> entriesList)
        {
            lock (DataLock.LockObj)
            {
                try
                {
                    // Runs in one transaction, so one failing row rolls back the whole list.
                    Connection.UpdateAll(entriesList, true);
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        public void InsertEntriesList(List<T> entriesList)
        {
            lock (DataLock.LockObj)
            {
                try
                {
                    // Runs in one transaction, so one failing row rolls back the whole batch.
                    Connection.InsertAll(entriesList, true);
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        public void InsertOrReplaceEntriesList(List<T> entriesList)
        {
            lock (DataLock.LockObj)
            {
                try
                {
                    // Rows are written one by one without a transaction; if one fails, the earlier
                    // rows stay written and the rest are skipped.
                    foreach (var entry in entriesList)
                    {
                        Connection.InsertOrReplace(entry);
                    }
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        /// <summary>
        /// Method is used for getting entries stored in Sqlite database that satisfy equality "=" operator
        /// </summary>
        /// <returns>The entries.</returns>
        /// <param name="propertyName">Property name.</param>
        /// <param name="propertyValue">Property value.</param>
        public List<T> GetEntries(string propertyName, object propertyValue)
        {
            lock (DataLock.LockObj)
            {
                List<T> ResultList = null;

                try
                {
                    // propertyName is placed into the SQL text twice, for the filter and for the
                    // ordering. The result is null on failure and an empty list when nothing
                    // matches.
                    ResultList = Connection.Query<T>("SELECT * FROM " + Connection.Table<T>().Table.TableName + " WHERE " + propertyName + " = ? ORDER BY " + propertyName + " ASC", propertyValue);
                }
                catch (InvalidOperationException)
                {
                }
                catch (SQLiteException)
                {
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }

                return ResultList;
            }
        }

        /// <summary>
        /// Method is used to get list of Entries that satisfy selector condition
        /// </summary>
        /// <returns>The entries.</returns>
        /// <param name="selector">Selector.</param>
        public List<T> GetEntries(Expression<Func<T, bool>> selector)
        {
            lock (DataLock.LockObj)
            {
                List<T> ResultList = null;

                try
                {
                    // The result is null on failure and an empty list when nothing matches.
                    ResultList = Connection.Table<T>().Where(selector).ToList();
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }

                return ResultList;
            }
        }

        /// <summary>
        /// Run sql query. Query object should not contain semicolumn char (';')
        /// </summary>
        /// <param name="query">query text</param>
        /// <returns></returns>
        public List<T> RunQuery(string query)
        {
            lock (DataLock.LockObj)
            {
                List<T> ResultList = null;

                try
                {
                    // The query text runs exactly as given, with no parameters.
                    ResultList = Connection.Query<T>(query).ToList();
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }

                return ResultList;
            }
        }

        /// <summary>
        /// Method is used for inserting new entry in case there is no entry found fulfilling match equality
        /// </summary>
        /// <param name="dataItem">Data item.</param>
        /// <param name="primaryKey">Primary key.</param>
        public void InsertIfNotExists(T dataItem, object primaryKey)
        {
            lock (DataLock.LockObj)
            {
                try
                {
                    // Only primaryKey is looked up; the key stored in dataItem is never compared
                    // with it.
                    if (Connection.Find<T>(primaryKey) == null)
                    {
                        Connection.Insert(dataItem);
                    }
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }

        }

        /// <summary>
        /// Returns (dataItem, true) after an insert, (existing row, false) when a match is found,
        /// and (default, false) if an exception occurs. The finally block closes the connection
        /// even on the early return.
        /// </summary>
        public Tuple<T, bool> InsertIfNotExists(T dataItem, Expression<Func<T, bool>> predicate)
        {
            lock (DataLock.LockObj)
            {
                T result = default(T);
                try
                {
                    result = Connection.Find<T>(predicate);
                    if (result == null)
                    {
                        Connection.Insert(dataItem);
                        return new Tuple<T, bool>(dataItem, true);
                    }
                }
                catch (Exception ex)
                {

                }
                finally
                {
                    CloseConnection();
                }
                return new Tuple<T, bool>(result, false);
            }
        }

        /// <summary>
        /// propertyNames and propertyValues pair up by position. Example: names {"A","B"}, values
        /// {1,2}, condition "Id" = 7 gives update Tbl set A = ?, B = ? where Id = ? with arguments
        /// 1, 2, 7. An empty condition name updates every row.
        /// </summary>
        public List<T> UpdateByCondition(string[] propertyNames, object[] propertyValues, string conditionPropertyName = "", object conditionPropertyValue = null)
        {
            List<T> ResultList = null;

            string updateSql = "update " + Connection.Table<T>().Table.TableName + " set ";
            updateSql += string.Join(" = ?, ", propertyNames) + " = ? ";

            var valList = propertyValues.ToList();

            if (!string.IsNullOrEmpty(conditionPropertyName.Trim()))
            {
                updateSql += "where " + conditionPropertyName.Trim() + " = ?";
                // The condition value goes last so that it lines up with the final placeholder
                // after the SET values.
                valList.AddRange(new[] { conditionPropertyValue });
            }

            lock (DataLock.LockObj)
            {
                try
                {
                    // An UPDATE yields no rows, so on success the returned list is empty; on failure
                    // it stays null.
                    ResultList = Connection.Query<T>(updateSql, valList.ToArray());
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }

            return ResultList;
        }

        /// <summary>
        /// The ids are written into the SQL text instead of being bound. Example: {3, 5} on "Id"
        /// gives where Id in (3,5).
        /// </summary>
        public List<T> UpdateMultipleEntriesByCondition(string[] propertyNames, object[] propertyValues, string conditionPropertyName = "", long[] conditionPropertyValue = null)
        {
            List<T> ResultList = null;

            string updateSql = "update " + Connection.Table<T>().Table.TableName + " set ";
            updateSql += string.Join(" = ?, ", propertyNames) + " = ? ";

            var valList = propertyValues.ToList();

            if (!string.IsNullOrEmpty(conditionPropertyName.Trim()))
            {
                updateSql += "where " + conditionPropertyName.Trim() + " in (";
                for (int i = 0; i < conditionPropertyValue.Count(); i++)
                {
                    if (i != 0)
                    {
                        updateSql += ",";
                    }
                    updateSql = updateSql + conditionPropertyValue[i];

                }

                updateSql += ")";
            }

            lock (DataLock.LockObj)
            {
                try
                {
                    ResultList = Connection.Query<T>(updateSql, valList.ToArray());
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }

            return ResultList;
        }

        /// <summary>
        /// Method is used for finding single record in sqlite storage. If record is found method will return true.
        /// </summary>
        /// <returns><c>true</c>, if exists was recorded, <c>false</c> otherwise.</returns>
        /// <param name="searcher">Searcher.</param>
        public bool RecordExists(Expression<Func<T, bool>> searcher)
        {
            lock (DataLock.LockObj)
            {
                T item = default(T);

                try
                {
                    // Returns the first matching row or null, so the result is false both when
                    // nothing matches and when the lookup throws.
                    item = Connection.Find<T>(searcher);
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
                return item != null;
            }
        }

        /// <summary>
        /// Method finds entry based on predicate and returns that entry. In case no entries have been found it will return default value.
        /// </summary>
        /// <param name="predicate">Predicate.</param>
        public T FindEntry(Func<T, bool> predicate)
        {
            T item = default(T);

            lock (DataLock.LockObj)
            {
                try
                {
                    // A Func rather than an Expression, so the filter is not translated to SQL;
                    // rows are read and tested in memory until the first match.
                    item = Connection.Table<T>().FirstOrDefault(predicate);
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }
            return item;
        }

        /// <summary>
        /// Method returns all entries in current table
        /// </summary>
        /// <returns>The all entries.</returns>
        public List<T> GetAllEntries()
        {
            // Starts as an empty list, so unlike GetEntries a failure returns an empty list, not
            // null.
            List<T> ResultList = new List<T>();

            lock (DataLock.LockObj)
            {
                try
                {
                    ResultList = Connection.Table<T>().ToList();
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }
            return ResultList;
        }

        /// <summary>
        /// Method will delete entries based on entry type
        /// </summary>
        /// <param name="entry">Entry.</param>
        public void DeleteEntry(T entry)
        {
            if (entry == null)
            {
                return;
            }

            lock (DataLock.LockObj)
            {
                try
                {
                    // sqlite-net deletes by the primary key of T, so the other field values are
                    // ignored.
                    Connection.Delete(entry);
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        /// <summary>
        /// Deletes the list of eqaul property names and values..
        /// </summary>
        /// <returns>The entries.</returns>
        /// <param name="propertyName">Property name.</param>
        /// <param name="propertyValue">Property value.</param>
        public List<T> DeleteEntries(string propertyName, object propertyValue, string comparison = "=")
        {
            List<T> ResultList = null;

            lock (DataLock.LockObj)
            {
                try
                {
                    // comparison is placed between the column and the placeholder as written.
                    // Example: ("Time", x, "<") runs DELETE FROM Tbl WHERE Time < ?. A DELETE
                    // yields no rows, so success returns an empty list and failure returns null.
                    ResultList = Connection.Query<T>("DELETE FROM " + Connection.Table<T>().Table.TableName + " WHERE " + propertyName + " " + comparison + " ?", propertyValue);
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }
            return ResultList;
        }

        /// <summary>
        /// Method will delete the list that have been selected with given expression
        /// </summary>
        /// <returns>The entries.</returns>
        /// <param name="deleter">Deleter.</param>
        public int DeleteEntries(Expression<Func<T, bool>> deleter)
        {
            int deleted = 0;
            lock (DataLock.LockObj)
            {
                try
                {
                    // Returns the number of rows removed; 0 covers both no match and failure.
                    deleted = Connection.Table<T>().Delete(deleter);
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }
            return deleted;
        }

        /// <summary>
        /// Method will delete all entries that have match on propertyValues for selected propertyName
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        /// <param name="propertyValues">Property values.</param>
        public void DeleteMultipleEntries(string propertyName, IEnumerable<string> propertyValues)
        {
            lock (DataLock.LockObj)
            {
                try
                {
                    var values = propertyValues.Cast<object>().ToArray();
                    // One placeholder per value. Example: {"a","b"} gives IN (?,?), with both
                    // values bound in order.
                    var commaSeparatedPropertValues = string.Join(",", values.Select(v => "?"));
                    var deleteMultipleQuery = string.Format("DELETE FROM {0} WHERE {1} IN ({2})",
                                                              Connection.Table<T>().Table.TableName,
                                                              propertyName,
                                                              commaSeparatedPropertValues);
                    Connection.Execute(deleteMultipleQuery, values);
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        /// <summary>
        /// Creates the table.
        /// </summary>
        /// <param name="flag">CreateFlags.</param>
        public void CreateTable(CreateFlags flag = CreateFlags.None)
        {
            lock (DataLock.LockObj)
            {
                try
                {
                    // The flags are passed to sqlite-net's CreateTable for T.
                    Connection.CreateTable<T>(flag);
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        #region Delete methods

        /// <summary>
        /// Method will delete all entries from current table
        /// </summary>
        public void DeleteAllEntries()
        {

            lock (DataLock.LockObj)
            {
                try
                {
                    // Removes every row of T's table; the table itself remains.
                    Connection.DeleteAll<T>();
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        #endregion

        #endregion
    }
}
