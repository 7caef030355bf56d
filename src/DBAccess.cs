using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The two SQLite databases under persistentDataPath: the player's progress (config) and the
/// cached game data (game). A database file that does not exist yet is created from the schema
/// shipped in Resources/schema.sql. The connections open on first use and again after
/// CloseConnection.
/// </summary>
public static class DBAccess {

	private static SqliteDatabase connectionConfig;
	private static SqliteDatabase connectionGame;

	public static SqliteDatabase ConnectionConfig {
		get {
			if (connectionConfig == null) {
				connectionConfig = Open("NaitoConfig.db");
			}
			return connectionConfig;
		}
	}

	public static SqliteDatabase ConnectionGame {
		get {
			if (connectionGame == null) {
				connectionGame = Open("NaitoGame.db");
			}
			return connectionGame;
		}
	}

	private static SqliteDatabase Open(string fileName) {
		string path = Path.Combine(Application.persistentDataPath, fileName);
		bool isNew = !File.Exists(path);
		SqliteDatabase db = new SqliteDatabase(path);
		if (isNew) {
			db.ExecuteNonQuery(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "schema.sql")));
		}
		return db;
	}

	public static void CloseConnection() {
		if (connectionConfig != null) {
			connectionConfig.Close();
			connectionConfig = null;
		}
		if (connectionGame != null) {
			connectionGame.Close();
			connectionGame = null;
		}
	}

	/// <summary>
	/// Deletes every row of the tables, and restarts the AUTOINCREMENT counter of those named in
	/// resetTables.
	/// </summary>
	public static void TruncateTable(SqliteDatabase db, string[] tables, string[] resetTables) {
		foreach (string table in tables) {
			db.ExecuteNonQuery("delete from " + table);
		}
		foreach (string table in resetTables) {
			db.ExecuteNonQuery("delete from sqlite_sequence where name = {0}", table);
		}
	}

	/// <summary>
	/// Empties every table of the game data database, versions included, so every collection is
	/// downloaded again.
	/// </summary>
	public static void TruncateAllTable() {
		List<string> tables = new List<string>();
		foreach (DataRow row in ConnectionGame.ExecuteQuery("SELECT name FROM sqlite_master where type = 'table' and name not like 'sqlite%'").Rows) {
			tables.Add((string)row["name"]);
		}
		TruncateTable(ConnectionGame, tables.ToArray(), tables.ToArray());
	}

	public static void UpdateVersion(XML_Type type, string collectionName, int version) {
		ConnectionGame.ExecuteNonQuery("insert or replace into DataVersion (type, collection, version) values ({0}, {1}, {2})",
			type.ToString(), collectionName, version);
	}
}
