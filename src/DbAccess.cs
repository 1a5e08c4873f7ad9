using System;
using System.Collections.Generic;
using System.Threading;
using Mono.Data.Sqlite;
using UnityEngine;
using System.IO;

/// <summary>
/// Wraps one SQLite file with a separate open connection per managed thread, keyed by thread id,
/// plus table, insert, update, select and count query builders.
/// </summary>
public class DbAccess
{
    public const string LastDBPathKey = "DBPathKey";

    private const string AndroidDefaultDBPath = "/data/data/com.zenverex.runes/files/";

    private string _connectionString;
    private bool _transactionStarted;
    private readonly object _transactionLockObject = new object();
    /// <summary>
    /// Guarded by locking the dictionary itself. An entry is only removed by CloseSqlConnection or
    /// CloseSqlConnections.
    /// </summary>
    private readonly Dictionary<int, SqliteConnection> _connections = new Dictionary<int, SqliteConnection>();

    private int CurrentTrheadId
    {
        get { return Thread.CurrentThread.ManagedThreadId; }
    }

    /// <summary>
    /// Use this property instead of direct connection to the 
    /// </summary>
    private SqliteConnection GetDbConnection
    {
        get
        {
            // The id is read before taking the lock, so each thread looks up only its own entry.
            int threadId = CurrentTrheadId;

            lock (_connections)
            {
                if (!_connections.ContainsKey(threadId))
                {
                    // This re-enters the same lock, which works because Monitor locks are
                    // reentrant for the owning thread.
                    AddSqliteConnectionToThread();
                }

                return _connections[threadId];
            }
        }
    }

    private string GetDBPath(string path)
    {
        // A file under the fixed Android path takes precedence. Otherwise the path falls back to
        // persistentDataPath.
        if (File.Exists(AndroidDefaultDBPath + path))
        {
            Debug.Log("DB Exists at /data/data/com.zenverex.runes/files/" + path);
            return AndroidDefaultDBPath + path;
        }

        return Application.persistentDataPath + "/" + path;
    }

    public void OpenDB(string path)
    {
        string finalPath = GetDBPath(path);
   
        // Only the first path ever opened is recorded. Later calls with a different path leave the
        // stored key unchanged.
        if (!PlayerPrefs.HasKey(LastDBPathKey))
        {
            PlayerPrefs.SetString(LastDBPathKey,finalPath);
            PlayerPrefs.Save();
        }

        _connectionString = "URI=file:" + finalPath;
        Debug.Log ("DB Path : " + finalPath);

        // Opens a connection for the calling thread only. Other threads get theirs lazily through
        // GetDbConnection.
        AddSqliteConnectionToThread();
    }

    /// <summary>
    /// Adds SqliteConnection to the Dictionary for current thread
    /// </summary>
    private void AddSqliteConnectionToThread()
    {
        int threadId = CurrentTrheadId;

        lock (_connections)
        {
            if (_connections.ContainsKey(threadId))
            {
                return;
            }

            var dbConnection = new SqliteConnection(_connectionString);
            dbConnection.Open();

            _connections.Add(threadId, dbConnection);
        }

        Execute("PRAGMA journal_mode = OFF");
    }

    public void CloseSqlConnection()
    {
        // Closes only the calling thread's connection. Connections on other threads stay open.
        int threadId = CurrentTrheadId;

        lock (_connections)
        {
            if (_connections.ContainsKey(threadId))
            {
                _connections[threadId].Close();
                _connections.Remove(threadId);
            }
        }
    }

    public void CloseSqlConnections()
    {
        lock (_connections)
        {
            foreach (var connection in _connections.Values)
            {
                connection.Close();
            }

            _connections.Clear();
        }
    }

    /// <summary>
    /// Executes the query.
    /// BEWARE: you should call CloseReader() of returned SqliteDataReader after use to close sqlite resutls
    /// </summary>
    /// <returns>Returns the SqliteDataReader</returns>
    /// <param name="sqlQuery">Sql query.</param>
    public SqliteDataReader ExecuteQuery(string sqlQuery)
    {
        try
        {
            // Disposing the command does not close the reader returned from inside the using
            // block. The caller must close it, and on a SqliteException the caller gets null
            // instead.
            using (SqliteCommand dbCmd = GetDbConnection.CreateCommand())
            {
                dbCmd.CommandText = sqlQuery;
                return dbCmd.ExecuteReader();
            }
        }
        catch (SqliteException e)
        {
            Debug.LogError("Sqlite query error: " + e);
            return null;
        }
    }

    /// <summary>
    /// Executes the specified query without returning results
    /// </summary>
    /// <param name="sqlQuery">Sql query.</param>
    public void Execute(string sqlQuery)
    {
        try
        {
            using (SqliteCommand dbCmd = GetDbConnection.CreateCommand())
            {
                dbCmd.CommandText = sqlQuery;
                dbCmd.ExecuteNonQuery();
            }
        }
        catch (SqliteException e)
        {
            Debug.LogError("Sqlite error: " + e);
        }
    }

    private static void AddValueParameters(SqliteCommand dbCmd, List<string> values)
    {
        for (int i = 0; i < values.Count; i++)
        {
            dbCmd.Parameters.AddWithValue("@p" + i, values[i]);
        }
    }

    public SqliteDataReader ExecuteQueryWithValues(string sqlQuery, List<string> values)
    {
        try
        {
            using (SqliteCommand dbCmd = GetDbConnection.CreateCommand())
            {
                dbCmd.CommandText = sqlQuery;
                AddValueParameters(dbCmd, values);
                return dbCmd.ExecuteReader();
            }
        }
        catch (SqliteException e)
        {
            Debug.LogError("Sqlite query error: " + e);
            return null;
        }
    }

    public void ExecuteWithValues(string sqlQuery, List<string> values)
    {
        try
        {
            using (SqliteCommand dbCmd = GetDbConnection.CreateCommand())
            {
                dbCmd.CommandText = sqlQuery;
                AddValueParameters(dbCmd, values);
                dbCmd.ExecuteNonQuery();
            }
        }
        catch (SqliteException e)
        {
            Debug.LogError("Sqlite error: " + e);
        }
    }

    /// <summary>
    /// Begins the transaction.  
    /// BEWARE: Transaction will block all access to the database from other threads immidiately 
    /// after this method call, and will be unblocked on EndTransaction()
    /// </summary>
    public void BeginTransaction()
    {
        // Waits while a transaction flag is set, then sets it. The flag is checked again under the
        // lock that sets it, which the wait gives up, so only one thread passes the wait.
        WhaitForTransaction();

        lock (_transactionLockObject)
        {
            while (_transactionStarted)
            {
                Monitor.Wait(_transactionLockObject, 100);
            }

            _transactionStarted = true;
            // BEGIN EXCLUSIVE runs on this thread's connection. COMMIT in EndTransaction must run
            // on the same thread to end it.
            Execute("BEGIN EXCLUSIVE");
        }
    }

    /// <summary>
    /// Ends the transaction.
    /// </summary>
    public void EndTransaction()
    {
        lock (_transactionLockObject)
        {
            Execute("COMMIT");
            _transactionStarted = false;
        }
    }

    public bool IsTransactinStarted
    {
        get
        {
            lock (_transactionLockObject)
            {
                return _transactionStarted;
            }
        }
    }

    /// <summary>
    /// Waits for the transaction to finish if it has been started.
    /// </summary>
    public void WhaitForTransaction()
    {
        // Polls every 100 ms and has no timeout. If EndTransaction is never called, this waits
        // forever.
        while (IsTransactinStarted)
        {
            Thread.Sleep(100);
        }
    }

    /// <summary>
    /// Reads the full table.
    /// BEWARE: you should call CloseReader() of returned SqliteDataReader after use to close sqlite resutls
    /// </summary>
    /// <returns>Returns the resutls SqliteDataReader</returns>
    /// <param name="tableName">Table name.</param>
    public SqliteDataReader ReadFullTable(string tableName)
    {
        string query = "SELECT * FROM " + tableName;

        return ExecuteQuery(query);
    }

    /// <summary>
    /// Reads the full table.
    /// BEWARE: you should call CloseReader() of returned SqliteDataReader after use to close sqlite resutls
    /// </summary>
    /// <returns>Returns the resutls SqliteDataReader</returns>
    /// <param name="tableName">Table name.</param>
    public SqliteDataReader ReadFullTableOrderedBy(string tableName, string columnName)
    {
        string query = "SELECT * FROM " + tableName + " ORDER BY " + columnName;

        return ExecuteQuery(query);
    }

    /// <summary>
    /// Inserts new values to the table.
    /// </summary>
    /// <param name="tableName">Table name.</param>
    /// <param name="values">Values.</param>
    public void InsertInto(string tableName, string[] values)
    {
        // Positional insert: values must match the table's column order. A null element becomes a
        // literal NULL and uses no parameter slot.
        string query = "INSERT INTO " + tableName + " VALUES (";
        var parameters = new List<string>();
        for (int i = 0; i < values.Length; i++)
        {
            if (i > 0)
            {
                query += ", ";
            }

            // The parameter index comes from parameters.Count, not i. For example, {"a", null,
            // "b"} gives VALUES (@p0, NULL, @p1).
            if (values[i] != null)
            {
                query += "@p" + parameters.Count;
                parameters.Add(values[i]);
            }
            else
            {
                query += "NULL";
            }
        }

        query += ")";

        ExecuteWithValues(query, parameters);
    }

    /// <summary>
    /// Inserts new values to the table to specific columns.
    /// </summary>
    /// <param name="tableName">Table name.</param>
    /// <param name="cols">Columns.</param>
    /// <param name="values">Values.</param>
    public void InsertIntoSpecific(string tableName, string[] cols, string[] values)
    {
        // Throws SqliteException rather than ArgumentException, so callers that catch
        // SqliteException also catch this.
        if (cols.Length != values.Length)
        {
            throw new SqliteException("columns.Length != values.Length");
        }

        string query = "INSERT INTO " + tableName + "(";
        for (int i = 0; i < cols.Length; i++)
        {
            if (i > 0)
            {
                query += ", ";
            }

            query += cols[i];
        }

        var parameters = new List<string>();
        // Every value is bound, as @p0 onward.
        query += ") VALUES (";
        for (int i = 0; i < values.Length; i++)
        {
            if (i > 0)
            {
                query += ", ";
            }
            query += "@p" + parameters.Count;
            // Null becomes an empty string rather than SQL NULL, unlike InsertInto.
            parameters.Add(values[i] ?? string.Empty);
        }

        query += ")";

        ExecuteWithValues(query, parameters);
    }

    /// <summary>
    /// Updates values by condition
    /// </summary>
    /// <param name="tableName">Table name.</param>
    /// <param name="cols">Cols.</param>
    /// <param name="values">Values.</param>
    /// <param name="whereCondition">Where condition.</param>
    public void Update(string tableName, string[] cols, string[] values, string whereCondition = null)
    {
        if (cols.Length != values.Length)
        {
            throw new SqliteException("columns.Length != values.Length");
        }

        string query = "UPDATE " + tableName + " SET ";
        var parameters = new List<string>();

        for (int i = 0; i < cols.Length; i++)
        {
            if (i > 0)
            {
                query += ", ";
            }

            // Each column is paired with the parameter of the same position. Null values are
            // stored as empty strings.
            query += cols[i] + "=@p" + parameters.Count;
            parameters.Add(values[i] ?? string.Empty);
        }

        // With no condition, every row in the table is updated.
        if (whereCondition != null)
        {
            query += " WHERE " + whereCondition;
        }

        query += ";";

        ExecuteWithValues(query, parameters);
    }

    public void DeleteContents(string tableName)
    {
        string query = "DELETE FROM " + tableName;

        Execute(query);
    }

    public void DeleteWhere(string tableName, string whereCondition)
    {
        // whereCondition is raw SQL text and is not parameterized.
        string query = "DELETE FROM " + tableName + " WHERE " + whereCondition;

        Execute(query);
    }

    public void SafeCreateTable(string name, string[] col, string[] colType)
    {
        if (col.Length != colType.Length)
        {
            throw new SqliteException("columns.Length != colType.Length");
        }
        string query = "CREATE TABLE IF NOT EXISTS " + name + " (";

        for (int i = 0; i < col.Length; i++)
        {
            if (i > 0)
            {
                query += ", ";
            }
            query += col[i] + " " + colType[i];
        }
        query += ")";
        Execute(query);
    }

    public SqliteDataReader SelectAllWhere(string tableName, string whereCondition = null)
    {
        // whereCondition, like tableName, is inserted as raw SQL text.
        string query = "SELECT * FROM " + tableName + (whereCondition != null ? " WHERE " + whereCondition : String.Empty);
        return ExecuteQuery(query);
    }

    public SqliteDataReader SelectWhere(string tableName, string whereCondition, params string[] items)
    {
        // An empty items list selects all columns with "*".
        string query = "SELECT " + (items.Length > 0 ? String.Empty : "*");

        for (int i = 0; i < items.Length; i++)
        {
            query += (i > 0 ? ", " : String.Empty) + items[i];
        }

        query += " FROM " + tableName + (whereCondition != null ? " WHERE " + whereCondition : String.Empty);

        return ExecuteQuery(query);
    }

    public SqliteDataReader SelectWhere(string tableName, string[] items, string[] col, string[] operation, string[] values)
    {
        if (col.Length != operation.Length || operation.Length != values.Length)
        {
            throw new SqliteException("col.Length != operation.Length != values.Length");
        }
        // Requires at least one item and one condition, otherwise indexing [0] throws. Conditions
        // are joined with AND, and each operator string (for example "=") sits directly between
        // the column and its parameter.
        string query = "SELECT " + items[0];
        for (int i = 1; i < items.Length; i++)
        {
            query += ", " + items[i];
        }

        var parameters = new List<string>();
        query += " FROM " + tableName + " WHERE " + col[0] + operation[0] + "@p0 ";
        parameters.Add(values[0] ?? string.Empty);
        for (int i = 1; i < col.Length; i++)
        {
            query += " AND " + col[i] + operation[i] + "@p" + parameters.Count + " ";
            parameters.Add(values[i] ?? string.Empty);
        }

        return ExecuteQueryWithValues(query, parameters);
    }

    public int Sum(string tableName, string columnName, string whereCondition)
    {
        string query = "SELECT SUM(" + columnName + ") FROM " + tableName;

        if (whereCondition != null)
        {
            query += " WHERE " + whereCondition;
        }

        query += ";";

        SqliteDataReader reader = ExecuteQuery(query);

        int result = 0;

        // SUM over zero matching rows is SQL NULL, which leaves the result 0. A null reader from a
        // failed query throws here.
        if (reader.Read() && !reader.IsDBNull(0))
        {
            result = reader.GetInt32(0);
        }

        reader.Close();

        return result;
    }

    public int RecordsCount(string tableName)
    {
        return RecordsCount(tableName, null);
    }

    public int RecordsCount(string tableName, string whereCondition)
    {
        // "AS Count" aliases the table, not the result column, so whereCondition may refer to
        // Count.col.
        string query = "SELECT COUNT(*) FROM " + tableName + " AS Count";

        if (whereCondition != null)
        {
            query += " WHERE " + whereCondition;
        }

        query += ";";

        SqliteDataReader reader = ExecuteQuery(query);

        int result = 0;

        if (reader.Read())
        {
            result = reader.GetInt32(0);
        }

        reader.Close();

        return result;
    }

    public int MaxIntValue(string tableName, string columnName)
    {
        string query = "SELECT MAX(" + columnName + ") FROM " + tableName;

        SqliteDataReader reader = ExecuteQuery(query);

        int result = 0;

        // MAX on an empty table yields NULL, which leaves the default of 0.
        if (reader.Read() && !reader.IsDBNull(0))
        {
            result = reader.GetInt32(0);
        }

        reader.Close();

        return result;
    }
}
