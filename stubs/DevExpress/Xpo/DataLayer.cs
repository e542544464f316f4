// Stand-in for DevExpress XPO (outside code, not available here): the data layer over one SQLite
// file through Mono.Data.Sqlite: tables created/extended on demand, rows read and written.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Mono.Data.Sqlite;

namespace DevExpress.Xpo
{
    public interface IDataLayer : IDisposable
    {
        /// <summary>Creates or extends the tables of the given persistent classes.</summary>
        void UpdateSchema(params Type[] types);
    }

    /// <summary>
    /// One SQLite database over one connection (used under a lock). Connection string: "Data Source=file"
    /// (an "XpoProvider=..." part is ignored).
    /// </summary>
    public class SimpleDataLayer : IDataLayer
    {
        readonly SqliteConnection connection;
        readonly HashSet<string> checkedTables = new HashSet<string>();

        /// <summary>
        /// Takes a connection string, unlike XPO's SimpleDataLayer, which is built over a data
        /// store. The XpoProvider part is dropped, so the file is always opened with SQLite.
        /// </summary>
        public SimpleDataLayer(string connectionString)
        {
            var parts = connectionString.Split(';').Where(p => !p.TrimStart().StartsWith("XpoProvider", StringComparison.OrdinalIgnoreCase));
            connection = new SqliteConnection(string.Join(";", parts));
            connection.Open();
        }

        public void Dispose() { connection.Dispose(); }

        public void UpdateSchema(params Type[] types)
        {
            foreach (var t in types.Where(XPClass.IsPersistentType).SelectMany(XPClass.TablesOf).Distinct())
                EnsureTable(t);
        }

        internal void EnsureTable(XPClass table)
        {
            lock (this)
            {
                if (checkedTables.Contains(table.Table)) return;
                var existing = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                using (var r = Command("PRAGMA table_info([" + table.Table + "])").ExecuteReader())
                    while (r.Read()) existing.Add(r.GetString(1));
                var columns = table.TableColumns().ToList();
                if (existing.Count == 0)
                {
                    var defs = columns.Select(c => "[" + c.Column + "] " + c.SqlType + (c.IsKey ? " PRIMARY KEY" : ""));
                    // ObjectType is a TEXT column in this stub, unlike XPO, which keeps an integer
                    // key into its XPObjectType table.
                    Execute("CREATE TABLE [" + table.Table + "] (" + string.Join(", ", defs) + ", [ObjectType] TEXT)");
                }
                else
                {
                    foreach (var c in columns.Where(c => !existing.Contains(c.Column)))
                        Execute("ALTER TABLE [" + table.Table + "] ADD COLUMN [" + c.Column + "] " + c.SqlType);
                    if (!existing.Contains("ObjectType")) Execute("ALTER TABLE [" + table.Table + "] ADD COLUMN [ObjectType] TEXT");
                }
                checkedTables.Add(table.Table);
            }
        }

        internal SqliteCommand Command(string sql, params object[] values)
        {
            var cmd = connection.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
            return cmd;
        }

        internal int Execute(string sql, params object[] values)
        {
            lock (this)
                using (var cmd = Command(sql, values)) return cmd.ExecuteNonQuery();
        }

        internal object ExecuteScalar(string sql, string[] names, object[] values)
        {
            lock (this)
                using (var cmd = Command(sql))
                {
                    for (int i = 0; i < (names?.Length ?? 0); i++) cmd.Parameters.AddWithValue(names[i], values[i]);
                    var result = cmd.ExecuteScalar();
                    return result is DBNull ? null : result;
                }
        }

        /// <summary>The rows of a table (optionally where one column has a value), as column/value maps.</summary>
        internal List<Dictionary<string, object>> Select(XPClass table, string column = null, object value = null)
        {
            EnsureTable(table);
            var rows = new List<Dictionary<string, object>>();
            var sql = "SELECT * FROM [" + table.Table + "]" + (column == null ? "" : " WHERE [" + column + "] = @p0");
            lock (this)
                using (var cmd = column == null ? Command(sql) : Command(sql, value))
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                    {
                        var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                        for (int i = 0; i < r.FieldCount; i++) row[r.GetName(i)] = r.GetValue(i);
                        rows.Add(row);
                    }
            return rows;
        }

        internal IDbTransaction BeginTransaction() { return connection.BeginTransaction(); }
    }
}

namespace DevExpress.Xpo.DB
{
    public static class SQLiteConnectionProvider
    {
        /// <summary>The connection string of the SQLite database file.</summary>
        public static string GetConnectionString(string database) { return "XpoProvider=SQLite;Data Source=" + database; }
    }
}
