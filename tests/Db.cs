/*
 * Builds a fresh SQLite file from the schema script beside the test binaries and runs single
 * statements on it, each on a connection closed before returning.
 */
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace Ixlelin.UserPanel.Tests
{
    /// <summary>
    /// Test databases made from the shipped schema, and direct reads and writes on them.
    /// </summary>
    static class Db
    {
        public static string Create(string path)
        {
            path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // File.Delete does nothing when the file is absent, so a first run and a rerun both
            // start empty.
            File.Delete(path);
            Execute(path, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UID02127A.sql")));
            return path;
        }

        public static object Execute(string path, string sql, params object[] args)
        {
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + path))
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                conn.Open();
                cmd.CommandText = sql;
                // Arguments bind in order to the statement's ? placeholders.
                foreach (object arg in args) cmd.Parameters.Add(new SqliteParameter { Value = arg });
                return cmd.ExecuteScalar();
            }
        }
    }
}
