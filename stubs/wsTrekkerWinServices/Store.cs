// Stand-in for the database behind the program's web-service server: one DataSet read from the
// data file that ships beside this assembly (path from the appSetting "wsTrekkerWinServicesData"),
// and an in-memory SQLite database made from it, on which the SQL text the program sends runs.
// What the program saves through the services is kept in them for the life of the process.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace wsTrekkerWinServices
{
    internal static class Store
    {
        private static DataSet data;
        private static SqliteConnection database;
        private static readonly object sync = new object();

        /// <summary>
        /// The SQL types the tables of the data file are made with, by the type of their columns;
        /// a result column of such a type comes back as that type. A REAL value of no declared type
        /// (a sum, a product) comes back as decimal, as the server's amounts do.
        /// </summary>
        private static readonly Dictionary<Type, string> sqlTypes = new Dictionary<Type, string>
        {
            { typeof(long), "BIGINT" }, { typeof(int), "INT" }, { typeof(short), "SMALLINT" }, { typeof(bool), "BIT" },
            { typeof(decimal), "REAL" }, { typeof(double), "FLOAT" }, { typeof(DateTime), "DATETIME" }, { typeof(string), "NVARCHAR" }
        };

        /// <summary>
        /// A leading T-SQL declaration with its value, as the program puts in front of its queries:
        /// "Declare @Name Type  Set @Name=value" (a number, or text in single quotes).
        /// </summary>
        private static readonly Regex declaration = new Regex(@"^\s*Declare\s+@(?<name>\w+)\s+\w+(\s*\(\s*\w+\s*\))?\s+Set\s+@\k<name>\s*=\s*(?<value>'(?:[^']|'')*'|[^\s']+)\s*", RegexOptions.IgnoreCase);

        /// <summary>
        /// The whole store, read from the data file on first use.
        /// </summary>
        internal static DataSet Data
        {
            get
            {
                Load();
                return data;
            }
        }

        /// <summary>
        /// The SQLite database made from the store when it is first read.
        /// </summary>
        private static SqliteConnection Database
        {
            get
            {
                Load();
                return database;
            }
        }

        /// <summary>
        /// Reads the data file and makes the database from it, once.
        /// </summary>
        private static void Load()
        {
            lock (sync)
            {
                if (data == null)
                {
                    string path = ConfigurationManager.AppSettings["wsTrekkerWinServicesData"];
                    if (string.IsNullOrEmpty(path))
                    {
                        path = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Store).Assembly.CodeBase).LocalPath), "wsTrekkerWinServices.xml");
                    }
                    DataSet ds = new DataSet();
                    ds.ReadXml(path, XmlReadMode.ReadSchema);
                    database = CreateDatabase(ds);
                    data = ds;
                }
            }
        }

        /// <summary>
        /// The rows of a stored table whose columns hold the given values (pairs of column name and
        /// value); none when the table is not in the store.
        /// </summary>
        internal static List<DataRow> Find(string table, params object[] columnValues)
        {
            List<DataRow> found = new List<DataRow>();
            DataTable dt = Data.Tables[table];
            if (dt == null)
            {
                return found;
            }
            foreach (DataRow dr in dt.Rows)
            {
                bool match = true;
                for (int i = 0; i < columnValues.Length; i += 2)
                {
                    if (!Equals(dr[(string)columnValues[i]], Convert.ChangeType(columnValues[i + 1], dt.Columns[(string)columnValues[i]].DataType)))
                    {
                        match = false;
                        break;
                    }
                }
                if (match)
                {
                    found.Add(dr);
                }
            }
            return found;
        }

        /// <summary>
        /// A DataSet with one table holding copies of the given rows, with the columns of the stored
        /// table (all of them, or only those named; text columns when the store has no such table).
        /// </summary>
        internal static DataSet Result(string table, IEnumerable<DataRow> rows, params string[] columns)
        {
            DataSet ds = new DataSet();
            DataTable source = Data.Tables[table];
            DataTable dt = columns.Length == 0 && source != null ? source.Clone() : new DataTable(table);
            foreach (string column in columns)
            {
                dt.Columns.Add(column, source == null ? typeof(string) : source.Columns[column].DataType);
            }
            foreach (DataRow dr in rows)
            {
                DataRow copy = dt.NewRow();
                foreach (DataColumn dc in dt.Columns)
                {
                    copy[dc.ColumnName] = dr[dc.ColumnName];
                }
                dt.Rows.Add(copy);
            }
            ds.Tables.Add(dt);
            return ds;
        }

        /// <summary>
        /// An answer holding no data: a DataSet with one empty table.
        /// </summary>
        internal static DataSet EmptyResult()
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(new DataTable("Table"));
            return ds;
        }

        /// <summary>
        /// Runs SQL text on the database with the given parameters: one table per result set
        /// ("Table", "Table1", ...); none for text that only writes.
        /// </summary>
        internal static DataSet Query(string sql, string[] names, object[] values)
        {
            lock (sync)
            {
                DataSet ds = new DataSet();
                using (SqliteCommand command = Command(sql, names, values))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.FieldCount > 0)
                    {
                        ds.Tables.Add(ReadTable(reader, "Table" + (ds.Tables.Count == 0 ? "" : ds.Tables.Count.ToString())));
                        if (!reader.NextResult())
                        {
                            break;
                        }
                    }
                }
                return ds;
            }
        }

        /// <summary>
        /// The first cell of what the SQL text returns; DBNull when it returns no row.
        /// </summary>
        internal static object Scalar(string sql, string[] names, object[] values)
        {
            DataSet ds = Query(sql, names, values);
            return ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0][0] : DBNull.Value;
        }

        /// <summary>
        /// Runs SQL text that writes, in one transaction when asked; false when it fails (what it
        /// did inside the transaction is then undone).
        /// </summary>
        internal static bool Execute(string sql, string[] names, object[] values, bool inTransaction)
        {
            lock (sync)
            {
                using (SqliteCommand command = Command(sql, names, values))
                using (SqliteTransaction transaction = inTransaction ? Database.BeginTransaction() : null)
                {
                    try
                    {
                        command.Transaction = transaction;
                        command.ExecuteNonQuery();
                        if (transaction != null)
                        {
                            transaction.Commit();
                        }
                        return true;
                    }
                    catch (Exception ex) when (ex is SqliteException || ex is InvalidOperationException)
                    {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// The in-memory database: a table for each table of the store, with its columns and rows.
        /// </summary>
        private static SqliteConnection CreateDatabase(DataSet ds)
        {
            SqliteConnection connection = new SqliteConnection("Data Source=:memory:");
            connection.Open();
            foreach (DataTable dt in ds.Tables)
            {
                List<string> columns = new List<string>(), parameters = new List<string>();
                foreach (DataColumn dc in dt.Columns)
                {
                    columns.Add("[" + dc.ColumnName + "] " + sqlTypes[dc.DataType]);
                    parameters.Add("@p" + dc.Ordinal);
                }
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "Create Table [" + dt.TableName + "] (" + string.Join(", ", columns) + ")";
                    command.ExecuteNonQuery();
                    command.CommandText = "Insert Into [" + dt.TableName + "] Values (" + string.Join(", ", parameters) + ")";
                    foreach (DataRow dr in dt.Rows)
                    {
                        command.Parameters.Clear();
                        foreach (DataColumn dc in dt.Columns)
                        {
                            command.Parameters.AddWithValue("@p" + dc.Ordinal, dr[dc]);
                        }
                        command.ExecuteNonQuery();
                    }
                }
            }
            return connection;
        }

        /// <summary>
        /// A command for SQL text. Its leading declarations become parameters of their names and
        /// values, and the rest is run; each name the rest uses (in any case) takes its value from
        /// those or from the names/values given (a name with or without "@"; a null name is no
        /// parameter).
        /// </summary>
        private static SqliteCommand Command(string sql, string[] names, object[] values)
        {
            Dictionary<string, object> given = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; names != null && i < names.Length; i++)
            {
                if (names[i] != null)
                {
                    given[names[i].TrimStart('@')] = values[i] ?? DBNull.Value;
                }
            }
            for (Match match = declaration.Match(sql); match.Success; match = declaration.Match(sql))
            {
                string value = match.Groups["value"].Value;
                given[match.Groups["name"].Value] = value.StartsWith("'") ? value.Substring(1, value.Length - 2).Replace("''", "'") : (object)long.Parse(value, CultureInfo.InvariantCulture);
                sql = sql.Substring(match.Length);
            }
            SqliteCommand command = Database.CreateCommand();
            command.CommandText = sql;
            foreach (Match name in Regex.Matches(sql, @"(?<!@)@(\w+)"))
            {
                object value;
                if (given.TryGetValue(name.Groups[1].Value, out value) && !command.Parameters.Contains(name.Value))
                {
                    command.Parameters.AddWithValue(name.Value, value);
                }
            }
            return command;
        }

        /// <summary>
        /// The rows of the reader's current result set as a table. A column takes the type its SQL
        /// type stands for (sqlTypes), else the type of its first value (text when it has none).
        /// </summary>
        private static DataTable ReadTable(SqliteDataReader reader, string name)
        {
            DataTable dt = new DataTable(name);
            Type[] types = new Type[reader.FieldCount];
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string declared = reader.GetDataTypeName(i);
                foreach (KeyValuePair<Type, string> type in sqlTypes)
                {
                    if (string.Equals(type.Value, declared, StringComparison.OrdinalIgnoreCase))
                    {
                        types[i] = type.Key;
                    }
                }
            }
            List<object[]> rows = new List<object[]>();
            while (reader.Read())
            {
                object[] row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
            for (int i = 0; i < reader.FieldCount; i++)
            {
                foreach (object[] row in rows)
                {
                    if (types[i] == null && row[i] != DBNull.Value)
                    {
                        types[i] = row[i] is double ? typeof(decimal) : row[i].GetType();
                    }
                }
                // Like the server's data adapter, a repeated column name gets a number.
                string column = reader.GetName(i);
                for (int n = 1; dt.Columns.Contains(column); n++)
                {
                    column = reader.GetName(i) + n;
                }
                dt.Columns.Add(column, types[i] ?? typeof(string));
            }
            foreach (object[] row in rows)
            {
                for (int i = 0; i < row.Length; i++)
                {
                    row[i] = ToColumnType(row[i], dt.Columns[i].DataType);
                }
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// A stored value as the column's type; DBNull when it does not convert (SQLite keeps any
        /// value in any column).
        /// </summary>
        private static object ToColumnType(object value, Type type)
        {
            try
            {
                return value == DBNull.Value || value.GetType() == type ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException)
            {
                return DBNull.Value;
            }
        }
    }
}
