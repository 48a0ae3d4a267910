// Part of the stand-in for the MasterMenu REST API: the SQLite database that takes the place of
// the maker's SQL Server. It is built anew from sql/schema.sql and seed.sql on every start.
using Microsoft.Data.Sqlite;

namespace MasterMenuApi;

public class Db
{
    private readonly string connectionString;

    public Db(string path)
    {
        if (File.Exists(path)) File.Delete(path);
        connectionString = new SqliteConnectionStringBuilder { DataSource = path }.ToString();
        using var con = Open();
        foreach (var file in new[] { "schema.sql", "seed.sql" })
        {
            using var cmd = con.CreateCommand();
            cmd.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, file));
            cmd.ExecuteNonQuery();
        }
    }

    public SqliteConnection Open()
    {
        var con = new SqliteConnection(connectionString);
        con.Open();
        return con;
    }

    public static SqliteCommand Command(SqliteConnection con, string sql, params (string name, object? value)[] parameters)
    {
        var cmd = con.CreateCommand();
        cmd.CommandText = sql;
        foreach (var (name, value) in parameters)
            cmd.Parameters.AddWithValue(name, value ?? DBNull.Value);
        return cmd;
    }

    public List<Dictionary<string, object?>> Query(string sql, params (string name, object? value)[] parameters)
    {
        using var con = Open();
        using var cmd = Command(con, sql, parameters);
        using var reader = cmd.ExecuteReader();
        var rows = new List<Dictionary<string, object?>>();
        while (reader.Read())
        {
            var row = new Dictionary<string, object?>();
            for (int i = 0; i < reader.FieldCount; i++)
                row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
            rows.Add(row);
        }
        return rows;
    }
}
