// Stand-in for the SQLite wrapper's SqliteDatabase (over Microsoft.Data.Sqlite), see README.
using System;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

public class SqliteDatabase
{
	SqliteConnection connection;

	public SqliteDatabase(string path)
	{
		connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
	}

	public DataTable ExecuteQuery(string query, params object[] args)
	{
		DataTable table = new DataTable();
		using (SqliteCommand command = Command(query, args))
		using (SqliteDataReader reader = command.ExecuteReader()) {
			while (reader.Read()) {
				DataRow row = new DataRow();
				for (int i = 0; i < reader.FieldCount; i++) {
					object value = reader.IsDBNull(i) ? null : reader.GetValue(i);
					// The callers unbox INTEGER columns with (int).
					if (value is long) value = (int)(long)value;
					row[reader.GetName(i)] = value;
				}
				table.Rows.Add(row);
			}
		}
		return table;
	}

	public void ExecuteNonQuery(string query, params object[] args)
	{
		using (SqliteCommand command = Command(query, args)) {
			command.ExecuteNonQuery();
		}
	}

	public void Close()
	{
		connection.Close();
	}

	// {0}, {1}... become the parameters $p0, $p1... bound to args; SQL given without args stays as it is.
	SqliteCommand Command(string query, object[] args)
	{
		if (connection.State != System.Data.ConnectionState.Open) connection.Open();
		if (args == null) args = new object[0];
		SqliteCommand command = connection.CreateCommand();
		command.CommandText = args.Length == 0 ? query : Regex.Replace(query, @"\{(\d+)\}",
			m => int.Parse(m.Groups[1].Value) < args.Length ? "$p" + m.Groups[1].Value : m.Value);
		for (int i = 0; i < args.Length; i++) {
			object value = args[i];
			// Booleans are stored as "True"/"False" and enums by name, as the callers read them back.
			if (value is bool || value is Enum) value = value.ToString();
			command.Parameters.AddWithValue("$p" + i, value ?? DBNull.Value);
		}
		return command;
	}
}
