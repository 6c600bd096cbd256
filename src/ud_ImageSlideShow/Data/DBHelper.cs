/*
 * Each public call opens its own connection from the "Sqlite" connection string, binds the values
 * by position, runs one command and disposes command and connection before returning. ExecuteTable
 * copies the rows into a DataTable first, so its result stays usable after the connection is
 * closed.
 */
using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;

namespace ud_ImageSlideShow.Data
{
    /// <summary>SQLite access for the feature's data classes: values are passed as @p0, @p1, ...</summary>
    internal static class DBHelper
    {
        private static SqliteCommand Command(SqliteConnection connection, string sql, object[] values)
        {
            SqliteCommand command = new SqliteCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return command;
        }

        /// <summary>
        /// If the config has no connection string named Sqlite, the indexer gives null and this
        /// line throws.
        /// </summary>
        private static SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection(ConfigurationManager.ConnectionStrings["Sqlite"].ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// The affected-row count is dropped. The using blocks close the connection even when the
        /// command throws.
        /// </summary>
        internal static void ExecuteNonQuery(string sql, params object[] values)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = Command(connection, sql, values))
            {
                command.ExecuteNonQuery();
            }
        }

        internal static DataTable ExecuteTable(string sql, params object[] values)
        {
            DataTable table = new DataTable();
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = Command(connection, sql, values))
            using (IDataReader reader = command.ExecuteReader())
            {
                // Load reads every row before the reader and connection are disposed, so the
                // returned table needs no open connection.
                table.Load(reader);
            }
            return table;
        }
    }
}
