/*
 * Keeps a log of uploads in a SQLite file under the user's roaming application data folder. The
 * constructor makes sure the folder and table exist. Add inserts one record, and GetAll reads back
 * the newest 1000 records. Each call opens and closes its own connection, so no connection is held
 * between calls.
 */
using System;
using System.Collections.ObjectModel;
using Braravik.Desktop.Models;
using Microsoft.Data.Sqlite;

namespace Braravik.Desktop.Services
{
    public class UploadHistoryService
    {
        private readonly string _dbPath = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "Braravik", "upload_history.db");

        public UploadHistoryService()
        {
            // التأكد من وجود الجدول
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_dbPath)!);

            // CREATE TABLE IF NOT EXISTS keeps existing rows when the service is constructed
            // again.
            using (var conn = new SqliteConnection($"Data Source={_dbPath}"))
            {
                conn.Open();
                var cmd = conn.CreateCommand();
                cmd.CommandText = @"
    CREATE TABLE IF NOT EXISTS UploadHistory (
        Id INTEGER PRIMARY KEY AUTOINCREMENT,
        FileName TEXT,
        TemplateName TEXT,
        UploadedAt TEXT,
        Status TEXT,
        Message TEXT,
        IsAutomatic INTEGER
    )";
                cmd.ExecuteNonQuery();
            }
        }

        public void Add(UploadHistoryModel item)
        {
            using var conn = new SqliteConnection($"Data Source={_dbPath}");
            conn.Open();

            var cmd = conn.CreateCommand();
            cmd.CommandText = @"
    INSERT INTO UploadHistory (FileName, TemplateName, UploadedAt, Status, Message, IsAutomatic)
    VALUES ($FileName, $TemplateName, $UploadedAt, $Status, $Message, $IsAutomatic)";
            // Values are bound as parameters, so quotes in file names or messages don't affect the
            // SQL text.
            cmd.Parameters.AddWithValue("$FileName", item.FileName);
            cmd.Parameters.AddWithValue("$TemplateName", item.TemplateName);
            // The column is TEXT; GetAll turns it back into a DateTime with DateTime.Parse.
            cmd.Parameters.AddWithValue("$UploadedAt", item.UploadedAt);
            cmd.Parameters.AddWithValue("$Status", item.Status);
            // A null message is stored as an empty string, so GetString in GetAll doesn't meet a
            // null in this column.
            cmd.Parameters.AddWithValue("$Message", item.Message ?? "");
            // The flag is stored as 0 or 1 and read back by comparing with 1.
            cmd.Parameters.AddWithValue("$IsAutomatic", item.IsAutomatic ? 1 : 0);

            cmd.ExecuteNonQuery();
        }



        public ObservableCollection<UploadHistoryModel> GetAll()
        {
            var list = new ObservableCollection<UploadHistoryModel>();

            using var conn = new SqliteConnection($"Data Source={_dbPath}");
            conn.Open();

            var cmd = conn.CreateCommand();
            // SELECT * is read by position below, so the ordinals depend on the column order in
            // CREATE TABLE. LIMIT caps the result at the 1000 latest rows by UploadedAt.
            cmd.CommandText = "SELECT * FROM UploadHistory ORDER BY UploadedAt DESC LIMIT 1000";

            using var reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                list.Add(new UploadHistoryModel
                {
                    Id = reader.GetInt32(0),
                    FileName = reader.GetString(1),
                    TemplateName = reader.GetString(2),
                    UploadedAt = DateTime.Parse(reader.GetString(3)),
                    Status = reader.GetString(4),
                    Message = reader.GetString(5),
                    IsAutomatic = reader.GetInt32(6) == 1
                });
            }

            return list;
        }
    }
}
