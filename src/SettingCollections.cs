/*
 * Stores and reloads one player's saved game state in a SQLite database, through a single shared
 * instance. Per-entity progress (defenders, generals, heroes, items, levels, monsters, monster
 * buildings, transactions) is written by AddResultData, which checks for an existing row and then
 * calls SaveData to build either an insert or an update. Player-wide values, achievements,
 * tutorial flags and slot layouts are written by SaveNaitoDataToDB and read back by
 * LoadNaitoDataFromDB. SyncCurrentSettingsDB copies entity rows between two connections. Most
 * methods fall back to DBAccess.ConnectionConfig when no connection is given, and the NaitoData,
 * achievement, tutorial and slot methods only ever use it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// Holds no per-call state besides the singleton, so every method reads and writes straight through
/// to the database.
/// </summary>
public class SettingCollections {

	/// <summary>
	/// Lazily created by getInstance and kept for the life of the program.
	/// </summary>
	private static SettingCollections instance;

	private SettingCollections ()
	{}

	/// <summary>
	/// Creates the instance on the first call and returns the same object on every later call.
	/// </summary>
	public static SettingCollections getInstance() {
		if (instance == null) {
			instance = new SettingCollections ();
		}
		return instance;
	}
	
	
	
	/// <summary>
	/// Empties twelve tables through the configuration connection, covering every entity table plus
	/// NaitoData, Achievement, TutorialShow and CurrentSlotData. After this, LoadNaitoDataFromDB
	/// finds no userId and returns null.
	/// </summary>
	public void ClearData() {
		DBAccess.TruncateTable(DBAccess.ConnectionConfig, new string[] {
			"CurrentDataDefender",
			"CurrentDataGeneral",
			"CurrentDataHero",
			"CurrentDataItem",
			"CurrentDataLevel",
			"CurrentDataMonster",
			"CurrentDataMonsterBuilding",
			"CurrentDataTransactions",
			"Achievement",
			"CurrentSlotData",
			"NaitoData",
			"TutorialShow"
		}, new string[]{
			"CurrentSlotData"
		});
	}
	

	/// <summary>
	/// Upserts pValue into the table that matches its runtime type and returns the same object. An
	/// existing row is found with the matching get* lookup on the same connection, which decides
	/// between insert and update. A type that matches none of the branches is returned without any
	/// write.
	/// </summary>
	public T AddResultData<T>(string param, T pValue, SqliteDatabase connection = null) where T : CurrentData
	{
		// In each simple branch, id is the first column, because SaveData drops the first column
		// from the SET list on update and matches on it through paramId instead.
		if (pValue is CurrentDataDefender) {
			CurrentDataDefender cDefender = pValue as CurrentDataDefender;

			SaveData(getCurrentDefender(cDefender.Id, connection) != null, "CurrentDataDefender", new string[]{
				"id", "isLocked", "currentLevel"
			}, new object[]{
				cDefender.Id,
				cDefender.IsLocked,
				cDefender.CurrentLevel
			}, cDefender.Id, connection);
		} else if (pValue is CurrentDataGeneral) {
			CurrentDataGeneral cGeneral = pValue as CurrentDataGeneral;
			
			SaveData(getCurrentGeneral(cGeneral.Id, connection) != null, "CurrentDataGeneral", new string[]{
				"id", "isLocked", "currentLevel"
			}, new object[]{
				cGeneral.Id,
				cGeneral.IsLocked,
				cGeneral.CurrentLevel
			}, cGeneral.Id, connection);
		} else if (pValue is CurrentDataHero) {
			CurrentDataHero cHero = pValue as CurrentDataHero;
			
			SaveData(getCurrentHero(cHero.Id, connection) != null, "CurrentDataHero", new string[]{
				"id", "isLocked", "currentLevel", "enableHero"
			}, new object[]{
				cHero.Id,
				cHero.IsLocked,
				cHero.CurrentLevel,
				cHero.enableHero
			}, cHero.Id, connection);
		} else if (pValue is CurrentDataItem) {
			CurrentDataItem cItem = pValue as CurrentDataItem;
			
			SaveData(getCurrentItem(cItem.Id, connection) != null, "CurrentDataItem", new string[]{
				"id", "isLocked", "quantity"
			}, new object[]{
				cItem.Id,
				cItem.IsLocked,
				cItem.Quantity
			}, cItem.Id, connection);
			
		} else if (pValue is CurrentDataLevel) {
			// Levels are merged rather than overwritten, so progress already stored is never lost
			// when an older or weaker result is saved.
			CurrentDataLevel cLevel = pValue as CurrentDataLevel;

			// Levels are keyed by id and group type together, so the same id may exist once per
			// type.
			CurrentDataLevel dbLevel = getCurrentLevel(cLevel.Id, cLevel.GroupType, connection);
			bool isUpdate = (dbLevel != null);
			// The copy starts with IsOpened and HasCompleted set to false. On insert those false
			// values are written; on update they are replaced from the stored row below.
			CurrentDataLevel insertLevel = new CurrentDataLevel(
				cLevel.Id,
				cLevel.LevelType,
				cLevel.GroupType,
				cLevel.YourScore,
				cLevel.MainGoalSuccess,
				cLevel.MiniGoal1Success,
				cLevel.MiniGoal2Success,
				cLevel.MiniGoal3Success,
				false,
				false
			);

			// Each goal flag is OR'd with the stored one. For example, stored main goal true and
			// new main goal false keeps true, while stored false and new true becomes true.
			if (isUpdate)
			{
				insertLevel.MainGoalSuccess = dbLevel.MainGoalSuccess || insertLevel.MainGoalSuccess;
				insertLevel.MiniGoal1Success = dbLevel.MiniGoal1Success || insertLevel.MiniGoal1Success;
				insertLevel.MiniGoal2Success = dbLevel.MiniGoal2Success || insertLevel.MiniGoal2Success;
				insertLevel.MiniGoal3Success = dbLevel.MiniGoal3Success || insertLevel.MiniGoal3Success;
				// Opened state always comes from the database on update, and it is also written
				// back onto the caller's object so it matches what was stored.
				insertLevel.IsOpened = dbLevel.IsOpened;
				cLevel.IsOpened = dbLevel.IsOpened;

				// A level counts as completed once its stored main goal was already reached. A
				// first-time success in this same call is written as MainGoalSuccess but leaves
				// HasCompleted unchanged.
				if (dbLevel.MainGoalSuccess) {
					insertLevel.HasCompleted = true;
					cLevel.HasCompleted = true;
				}
				// Keeps the higher score. For example, stored 1200 and new 900 saves 1200; stored
				// 900 and new 1200 saves 1200.
				insertLevel.YourScore = (long)Mathf.Max(dbLevel.YourScore, insertLevel.YourScore);
			}
			// Inserts go through SaveData, but updates need a hand-written query, because SaveData
			// can only match on one key column and level rows need both id and type.
			if (!isUpdate) {
				SaveData(isUpdate, "CurrentDataLevel", new string[] {
					"id", "isLocked", "levelType", "yourScore", "type", "isMainGoalSuccess", "isMiniGoal1Success", "isMiniGoal2Success", "isMiniGoal3Success", "isOpened", "hasCompleted"
				}, new object[] {
					insertLevel.Id,
					insertLevel.IsLocked,
					ZenvirixTools.GetName(insertLevel.LevelType),
					insertLevel.YourScore,
					ZenvirixTools.GetName(insertLevel.GroupType),
					insertLevel.MainGoalSuccess,
					insertLevel.MiniGoal1Success,
					insertLevel.MiniGoal2Success,
					insertLevel.MiniGoal3Success,
					insertLevel.IsOpened,
					insertLevel.HasCompleted
				}, insertLevel.Id, connection);
			} else {
				// Placeholders {0}–{8} are the SET values and {9}/{10} the id and type, in the
				// same order as the array below.
				string query = "update CurrentDataLevel set isLocked = {0}, levelType = {1}, yourScore = {2}, isMainGoalSuccess = {3}, isMiniGoal1Success = {4}, isMiniGoal2Success = {5}, isMiniGoal3Success = {6}, isOpened = {7}, hasCompleted = {8} where id = {9} and type = {10}";

				object[] p = new object[] {
					insertLevel.IsLocked,
					ZenvirixTools.GetName(insertLevel.LevelType),
					insertLevel.YourScore,
					insertLevel.MainGoalSuccess,
					insertLevel.MiniGoal1Success,
					insertLevel.MiniGoal2Success,
					insertLevel.MiniGoal3Success,
					insertLevel.IsOpened,
					insertLevel.HasCompleted,
					insertLevel.Id,
					ZenvirixTools.GetName(insertLevel.GroupType)
				};

				(connection ?? DBAccess.ConnectionConfig).ExecuteNonQuery(query, p);
			}


		} else if (pValue is CurrentDataMonster) {
			CurrentDataMonster cMonster = pValue as CurrentDataMonster;
			
			SaveData(getCurrentMonster(cMonster.Id, connection) != null, "CurrentDataMonster", new string[]{
				"id", "isLocked", "kill", "firstSeen"
			}, new object[]{
				cMonster.Id,
				cMonster.IsLocked,
				cMonster.Kill,
				cMonster.FirstSeen
			}, cMonster.Id, connection);
		} else if (pValue is CurrentDataMonsterBuilding) {
			CurrentDataMonsterBuilding cMonsterBuilding = pValue as CurrentDataMonsterBuilding;
			
			SaveData(getCurrentMonsterBuilding(cMonsterBuilding.Id, connection) != null, "CurrentDataMonsterBuilding", new string[]{
				"id", "isLocked", "kill", "firstSeen"
			}, new object[]{
				cMonsterBuilding.Id,
				cMonsterBuilding.IsLocked,
				cMonsterBuilding.Kill,
				cMonsterBuilding.FirstSeen
			}, cMonsterBuilding.Id, connection);
		} else if (pValue is CurrentDataTransactions) {
			CurrentDataTransactions cTrx = pValue as CurrentDataTransactions;
			
			SaveData(getCurrentDataTransactions(cTrx.Id, connection) != null, "CurrentDataTransactions", new string[]{
				"id", "isLocked", "currency", "isUsed", "totalValue", "trxDate"
			}, new object[]{
				cTrx.Id,
				cTrx.IsLocked,
				ZenvirixTools.GetName(cTrx.Currency),
				cTrx.IsUsed,
				cTrx.TotalValue,
				cTrx.TrxDate
			}, cTrx.Id, connection);
		}
		
		return pValue;
	}

	/// <summary>
	/// Builds a parameterised insert or update from parallel columns/values arrays and runs it. On
	/// update, columns[0] and values[0] are treated as the key: they are left out of SET, and the
	/// row is matched on keyColumn using paramId.
	/// </summary>
	private void SaveData(bool isUpdate, string table, string[] columns, object[] values, string paramId = "", SqliteDatabase connection = null, string keyColumn = "id") {
		if (connection == null) {
			connection = DBAccess.ConnectionConfig;
		}
		string query = string.Empty;
		int skip = 0;

		// Insert example: table T with columns a, b, c gives "insert into T (a, b, c) values ({0},
		// {1}, {2})", and all three values are passed.
		if (!isUpdate) {
			query = "insert into " + table + " (";

			for (int i = 0; i < columns.Length; i++) {
				if (i == 0) {
					query += columns[i];
				} else {
					query += ", " + columns[i];
				}
			}

			query += ") values (";

			for (int i = 0; i < columns.Length; i++) {
				if (i > 0) {
					query += ", ";
				}
				query += "{" + i + "}";
			}

			query += ")";

			skip = 0;
		} else {
			// Update example: columns id, isLocked, currentLevel give "update T set isLocked =
			// {0}, currentLevel = {1} where id = {2}".
			query = "update " + table + " set ";
			int i;
			for (i = 1; i < columns.Length; i++) {
				if (i > 1) {
					query += ", ";
				}
				query += (columns[i] + " = {" + (i - 1) + "}");
			}

			// After the loop, i equals columns.Length, so i - 1 is the next placeholder index,
			// right after the last SET value.
			query += (" where " + keyColumn + " = {" + (i - 1) + "}");

			skip = 1;
		}

		// Skipping values[0] on update keeps the values aligned with the SET placeholders, which
		// start at columns[1].
		List<object> parameters = new List<object>();
		for (int i = skip; i < values.Length; i++) {
			parameters.Add(values[i]);
		}

		// paramId fills the final WHERE placeholder, so for updates it must be the key value as
		// stored in keyColumn.
		if (isUpdate) {
			parameters.Add(paramId);
		}

		connection.ExecuteNonQuery(query, parameters.ToArray());
	}

	/// <summary>
	/// All get* methods return the first row of the matching List* result, or null when nothing
	/// matches. Callers use null to mean "insert".
	/// </summary>
	public CurrentDataItem getCurrentItem(string id, SqliteDatabase connection = null) {
		List<CurrentDataItem> result = ListCurrentItem(id, connection);
		if (result != null && result.Count > 0) {
			return result[0];
		}

		return null;
	}

	public CurrentDataHero getCurrentHero(string id, SqliteDatabase connection = null) {
		List<CurrentDataHero> result = ListCurrentHero(id, connection);
		if (result != null && result.Count > 0) {
			return result[0];
		}
		
		return null;
	}
	public CurrentDataDefender getCurrentDefender(string id, SqliteDatabase connection = null) {
		List<CurrentDataDefender> result = ListCurrentDefender(id, connection);
		if (result != null && result.Count > 0) {
			return result[0];
		}
		
		return null;
	}

	public CurrentDataGeneral getCurrentGeneral(string id, SqliteDatabase connection = null) {
		List<CurrentDataGeneral> result = ListCurrentGeneral(id, connection);
		if (result != null && result.Count > 0) {
			return result[0];
		}
		
		return null;
	}
	/// <summary>
	/// Level_Type.NONE matches any type (see ListCurrentLevel); otherwise only the given type.
	/// </summary>
	public CurrentDataLevel getCurrentLevel(string id, Level_Type type, SqliteDatabase connection = null) {
		List<CurrentDataLevel> result = ListCurrentLevel(id, type, connection);
		if (result != null && result.Count > 0) {
			return result[0];
		}
		
		return null;
	}
	
	public CurrentDataMonster getCurrentMonster(string id, SqliteDatabase connection = null) {
		List<CurrentDataMonster> result = ListCurrentMonster(id, connection);
		if (result != null && result.Count > 0) {
			return result[0];
		}
		
		return null;
	}
	
	public CurrentDataMonsterBuilding getCurrentMonsterBuilding(string id, SqliteDatabase connection = null) {
		List<CurrentDataMonsterBuilding> result = ListCurrentMonsterBuilding(id, connection);
		if (result != null && result.Count > 0) {
			return result[0];
		}
		
		return null;
	}
	
	public CurrentDataTransactions getCurrentDataTransactions(string id, SqliteDatabase connection = null) {
		List<CurrentDataTransactions> result = ListCurrentDataTransactions(id, connection);
		if (result != null && result.Count > 0) {
			return result[0];
		}
		
		return null;
	}

	/// <summary>
	/// Each List* method filters with SQL LIKE, so passing "%" returns every row; an id containing
	/// % or _ is also treated as a pattern. Stored booleans are read as strings and converted, and
	/// integer columns are cast directly.
	/// </summary>
	public List<CurrentDataItem> ListCurrentItem(string id, SqliteDatabase connection = null) {
		List<CurrentDataItem> result = new List<CurrentDataItem>();
		
		if (connection == null) {
			connection = DBAccess.ConnectionConfig;
		}
		// The id goes in as a query parameter, not spliced into the SQL text.
		DataTable table = connection.ExecuteQuery("SELECT id, isLocked, quantity FROM CurrentDataItem where id like {0}", new object[] {
			id
		});
		
		foreach(DataRow row in table.Rows) {
			CurrentDataItem cdi = new CurrentDataItem((string)row["id"], (int)row["quantity"]);
			cdi.IsLocked = ZenvirixTools.ConvertStringToBoolean((string)row["isLocked"]);
			result.Add(cdi);
		}
		
		return result;
	}

	public List<CurrentDataHero> ListCurrentHero(string id, SqliteDatabase connection = null) {
		List<CurrentDataHero> result = new List<CurrentDataHero>();
		
		if (connection == null) {
			connection = DBAccess.ConnectionConfig;
		}
		DataTable table = connection.ExecuteQuery("SELECT id, isLocked, currentLevel, enableHero FROM CurrentDataHero where id like {0}", new object[] {
			id
		});
		
		foreach(DataRow row in table.Rows) {
			CurrentDataHero cdi = new CurrentDataHero((string)row["id"], (int)row["currentLevel"]);
			cdi.IsLocked = ZenvirixTools.ConvertStringToBoolean((string)row["isLocked"]);
			cdi.enableHero = ZenvirixTools.ConvertStringToBoolean((string)row["enableHero"]);
			result.Add(cdi);
		}
		
		return result;
	}
	public List<CurrentDataDefender> ListCurrentDefender(string id, SqliteDatabase connection = null) {
		List<CurrentDataDefender> result = new List<CurrentDataDefender>();
		
		if (connection == null) {
			connection = DBAccess.ConnectionConfig;
		}
		DataTable table = connection.ExecuteQuery("SELECT id, isLocked, currentLevel FROM CurrentDataDefender where id like {0}", new object[] {
			id
		});
		
		foreach(DataRow row in table.Rows) {
			CurrentDataDefender cdi = new CurrentDataDefender((string)row["id"], (int)row["currentLevel"]);
			cdi.IsLocked = ZenvirixTools.ConvertStringToBoolean((string)row["isLocked"]);
			result.Add(cdi);
		}
		
		return result;
	}

	public List<CurrentDataGeneral> ListCurrentGeneral(string id, SqliteDatabase connection = null) {
		List<CurrentDataGeneral> result = new List<CurrentDataGeneral>();
		
		if (connection == null) {
			connection = DBAccess.ConnectionConfig;
		}
		DataTable table = connection.ExecuteQuery("SELECT id, isLocked, currentLevel FROM CurrentDataGeneral where id like {0}", new object[] {
			id
		});
		
		foreach(DataRow row in table.Rows) {
			CurrentDataGeneral cdi = new CurrentDataGeneral((string)row["id"], (int)row["currentLevel"]);
			cdi.IsLocked = ZenvirixTools.ConvertStringToBoolean((string)row["isLocked"]);
			result.Add(cdi);
		}
		
		return result;
	}
	/// <summary>
	/// Reads level rows by id pattern and group type, turning the stored type names back into
	/// enums.
	/// </summary>
	public List<CurrentDataLevel> ListCurrentLevel(string id, Level_Type levelType, SqliteDatabase connection = null) {
		if (connection == null) {
			connection = DBAccess.ConnectionConfig;
		}
		List<CurrentDataLevel> result = new List<CurrentDataLevel>();

		string q = "SELECT " +
				"id, " +
				"isLocked, " +
				"levelType, " +
				"yourScore, " +
				"type, " +
				"isMainGoalSuccess, " +
				"isMiniGoal1Success, " +
				"isMiniGoal2Success, " +
				"isMiniGoal3Success, " +
				"isOpened, " +
				"hasCompleted " +
			"FROM CurrentDataLevel where id like {0} and type like {1}";

		DataTable table = null;

		// NONE becomes the "%" pattern, so every group type matches. SyncCurrentSettingsDB relies
		// on this to copy all levels.
		if (levelType == Level_Type.NONE) {
			table = connection.ExecuteQuery(q, new object[] {
				id
                ,
				"%"
			});
		} else {
			table = connection.ExecuteQuery(q, new object[] {
				id,
				ZenvirixTools.GetName(levelType)
			});
		}

		// Columns are converted in constructor order: id, level type, group type, score, four goal
		// flags, opened, completed. isLocked is set separately afterwards.
		foreach(DataRow row in table.Rows) {
			CurrentDataLevel cdi = new CurrentDataLevel(
				(string)row["id"],
				ZenvirixTools.ConvertStringToSysLevelType((string)row["levelType"]),
				ZenvirixTools.ConvertStringToLevelType((string)row["type"]),
				(int)row["yourScore"],
				ZenvirixTools.ConvertStringToBoolean((string)row["isMainGoalSuccess"]),
				ZenvirixTools.ConvertStringToBoolean((string)row["isMiniGoal1Success"]),
				ZenvirixTools.ConvertStringToBoolean((string)row["isMiniGoal2Success"]),
				ZenvirixTools.ConvertStringToBoolean((string)row["isMiniGoal3Success"]),
				ZenvirixTools.ConvertStringToBoolean((string)row["isOpened"]),
				ZenvirixTools.ConvertStringToBoolean((string)row["hasCompleted"])
			);
			
			cdi.IsLocked = ZenvirixTools.ConvertStringToBoolean((string)row["isLocked"]);
			result.Add(cdi);
		}
		return result;
	}

	public List<CurrentDataMonster> ListCurrentMonster(string id, SqliteDatabase connection = null) {
		if (connection == null) {
			connection = DBAccess.ConnectionConfig;
		}
		List<CurrentDataMonster> result = new List<CurrentDataMonster>();
		
		DataTable table = connection.ExecuteQuery("SELECT id, isLocked, kill, firstSeen FROM CurrentDataMonster where id like {0}", new object[] {
			id
		});
		
		// firstSeen is stored as text and parsed with DateTime.Parse, so it must be in a format
		// the current culture can parse.
		foreach(DataRow row in table.Rows) {
			CurrentDataMonster cdi = new CurrentDataMonster((string)row["id"], (int)row["kill"], DateTime.Parse((string)row["firstSeen"]));
			cdi.IsLocked = ZenvirixTools.ConvertStringToBoolean((string)row["isLocked"]);
			result.Add(cdi);
		}
		return result;
	}
	public List<CurrentDataMonsterBuilding> ListCurrentMonsterBuilding(string id, SqliteDatabase connection = null) {
		if (connection == null) {
			connection = DBAccess.ConnectionConfig;
		}
		List<CurrentDataMonsterBuilding> result = new List<CurrentDataMonsterBuilding>();
		
		DataTable table = connection.ExecuteQuery("SELECT id, isLocked, kill, firstSeen FROM CurrentDataMonsterBuilding where id like {0}", new object[] {
			id
		});
		
		foreach(DataRow row in table.Rows) {
			CurrentDataMonsterBuilding cdi = new CurrentDataMonsterBuilding((string)row["id"], (int)row["kill"], DateTime.Parse((string)row["firstSeen"]));
			cdi.IsLocked = ZenvirixTools.ConvertStringToBoolean((string)row["isLocked"]);
			result.Add(cdi);
		}
		
		return result;
	}
	
	public List<CurrentDataTransactions> ListCurrentDataTransactions(string id, SqliteDatabase connection = null) {
		if (connection == null) {
			connection = DBAccess.ConnectionConfig;
		}
		List<CurrentDataTransactions> result = new List<CurrentDataTransactions>();
		
		DataTable table = connection.ExecuteQuery("SELECT id, isLocked, currency, isUsed, totalValue, trxDate FROM CurrentDataTransactions where id like {0}", new object[] {
			id
		});
		
		// Transactions are rebuilt from currency, used flag, total and date. The id column is
		// selected but not passed to the constructor.
		foreach(DataRow row in table.Rows) {
			CurrentDataTransactions cdi = new CurrentDataTransactions(
				ZenvirixTools.ConvertStringToCurrency((string)row["currency"]),
				ZenvirixTools.ConvertStringToBoolean((string)row["isUsed"]),
				(int)row["totalValue"],
				DateTime.Parse((string)row["trxDate"])
			);
			cdi.IsLocked = ZenvirixTools.ConvertStringToBoolean((string)row["isLocked"]);
			result.Add(cdi);
		}
		
		return result;
	}

	/// <summary>
	/// Copies every entity row from sourceConnection into toConnection by listing with "%" and
	/// upserting each one. Existing target rows are updated, and level rows are merged as
	/// AddResultData describes, so a target's better score or goal flags survive.
	/// </summary>
	public void SyncCurrentSettingsDB(SqliteDatabase sourceConnection, SqliteDatabase toConnection) {

		foreach (CurrentDataGeneral cdg in ListCurrentGeneral("%", sourceConnection)) {
			this.AddResultData<CurrentDataGeneral>(cdg.Id, cdg, toConnection);
		}
		foreach (CurrentDataDefender cdg in ListCurrentDefender("%", sourceConnection)) {
			this.AddResultData<CurrentDataDefender>(cdg.Id, cdg, toConnection);
		}
		foreach (CurrentDataHero cdg in ListCurrentHero("%", sourceConnection)) {
			this.AddResultData<CurrentDataHero>(cdg.Id, cdg, toConnection);
		}
		foreach (CurrentDataItem cdg in ListCurrentItem("%", sourceConnection)) {
			this.AddResultData<CurrentDataItem>(cdg.Id, cdg, toConnection);
		}
		// NONE lists levels of every group type.
		foreach (CurrentDataLevel cdg in ListCurrentLevel("%", Level_Type.NONE, sourceConnection)) {
			this.AddResultData<CurrentDataLevel>(cdg.Id, cdg, toConnection);
		}
		foreach (CurrentDataMonster cdg in ListCurrentMonster("%", sourceConnection)) {
			this.AddResultData<CurrentDataMonster>(cdg.Id, cdg, toConnection);
		}
		foreach (CurrentDataMonsterBuilding cdg in ListCurrentMonsterBuilding("%", sourceConnection)) {
			this.AddResultData<CurrentDataMonsterBuilding>(cdg.Id, cdg, toConnection);
		}
		foreach (CurrentDataTransactions cdg in ListCurrentDataTransactions("%", sourceConnection)) {
			this.AddResultData<CurrentDataTransactions>(cdg.Id, cdg, toConnection);
		}
	}

	/// <summary>
	/// Saves the full player state to the configuration database. Each step upserts or only adds,
	/// so rows not present in data, such as old achievements or extra tutorial keys, are kept.
	/// </summary>
	public void SaveNaitoDataToDB(NaitoData data) {
		SaveNaitoDataProperty(data);
		SaveAchievement(data.ListAchievement);
		SaveTutorialShow(data.TutorialShow);
		saveSlotAttackerData(data.CurrentSettingSlotAttacker);
		saveSlotItemData(data.CurrentSettingSlotItem);
		saveSlotDefenderData(data.CurrentSettingSlotDefender);
	}
	
	/// <summary>
	/// Each property is one key/value row in NaitoData. LoadNaitoDataFromDB parses the same keys
	/// back with int, long, bool or DateTime parsing, so the stored text must be in a form those
	/// parsers accept.
	/// </summary>
	public void SaveNaitoDataProperty(NaitoData data) {
		SavePropertyData("userId", data.UserId);
		SavePropertyData("currentCoin", data.CurrentCoin);
		SavePropertyData("currentHeart", data.CurrentHeart);
		SavePropertyData("currentGems", data.CurrentGems);
		SavePropertyData("currentLevelCastle", data.CurrentLevelCastle);
		SavePropertyData("lastLogin", data.LastLogin);
		SavePropertyData("isLevelRoomLocked", data.LevelRoomLocked);
		SavePropertyData("isItemRoomLocked", data.ItemRoomLocked);
		SavePropertyData("isHeroRoomLocked", data.HeroRoomLocked);
		SavePropertyData("isDefenderRoomLocked", data.DefenderRoomLocked);
		SavePropertyData("isGeneralRoomLocked", data.GeneralRoomLocked);
		SavePropertyData("totalCloudMatch", data.totalCloudMatch);
		SavePropertyData("totalPlanetMatch", data.totalPlanetMatch);
		SavePropertyData("totalSunMatch", data.totalSunMatch);
		SavePropertyData("totalStarMatch", data.totalStarMatch);
		SavePropertyData("totalMeteoritMatch", data.totalMeteoritMatch);
		SavePropertyData("totalMoonMatch", data.totalMoonMatch);
		SavePropertyData("lastDailyReward", data.lastDailyReward);
		SavePropertyData("dailyReward", data.dailyReward);
		SavePropertyData("lastLevelId", data.lastLevelId);
		SavePropertyData("lastLevelType", data.lastLevelType);
	}
	
	/// <summary>
	/// Builds a NaitoData from the key/value rows and the slot, achievement and tutorial tables.
	/// Missing keys fall back to the defaults given here.
	/// </summary>
	public NaitoData LoadNaitoDataFromDB() {
		NaitoData nd = new NaitoData (0);
		nd.UserId = getNaitoFromDB("userId", "null");
		// The "null" default is the marker for a missing userId row, i.e. nothing has been saved
		// yet (for example right after ClearData).
		if (nd.UserId == "null") {
			// mean, no saved data found
			return null;
		}
		nd.CurrentCoin = int.Parse (getNaitoFromDB ("currentCoin", "0"));
		nd.CurrentHeart = int.Parse (getNaitoFromDB ("currentHeart", "0"));
		nd.CurrentGems = int.Parse (getNaitoFromDB ("currentGems", "0"));
		nd.CurrentLevelCastle = int.Parse (getNaitoFromDB ("currentLevelCastle", "0"));
		nd.LastLogin = long.Parse (getNaitoFromDB ("lastLogin", "0"));
		nd.LevelRoomLocked = bool.Parse (getNaitoFromDB ("isLevelRoomLocked", "false"));
		nd.ItemRoomLocked = bool.Parse (getNaitoFromDB ("isItemRoomLocked", "false"));
		nd.HeroRoomLocked = bool.Parse (getNaitoFromDB ("isHeroRoomLocked", "false"));
		nd.DefenderRoomLocked = bool.Parse (getNaitoFromDB ("isDefenderRoomLocked", "false"));
		nd.GeneralRoomLocked = bool.Parse (getNaitoFromDB ("isGeneralRoomLocked", "false"));
		nd.totalCloudMatch = int.Parse (getNaitoFromDB ("totalCloudMatch", "0"));
		nd.totalPlanetMatch = int.Parse (getNaitoFromDB ("totalPlanetMatch", "0"));
		nd.totalSunMatch = int.Parse (getNaitoFromDB ("totalSunMatch", "0"));
		nd.totalStarMatch = int.Parse (getNaitoFromDB ("totalStarMatch", "0"));
		nd.totalMeteoritMatch = int.Parse (getNaitoFromDB ("totalMeteoritMatch", "0"));
		nd.totalMoonMatch = int.Parse (getNaitoFromDB ("totalMoonMatch", "0"));
		// With no stored value, the current local time is turned into text and parsed back.
		nd.lastDailyReward = DateTime.Parse (getNaitoFromDB ("lastDailyReward", "" + DateTime.Now));
		nd.dailyReward = int.Parse (getNaitoFromDB ("dailyReward", "0"));
		// -1 is the default when no last level id was saved.
		nd.lastLevelId = int.Parse (getNaitoFromDB ("lastLevelId", "-1"));
		nd.lastLevelType = ZenvirixTools.ConvertStringToLevelType (getNaitoFromDB ("lastLevelType", "NONE"));
		
		// These lists are appended to the ones created by the NaitoData constructor rather than
		// replacing them.
		nd.ListAchievement.AddRange (getAchievement ());
		nd.TutorialShow = getTutorialShow ();
		nd.CurrentSettingSlotAttacker.AddRange (getSlotAttackerData ());
		nd.CurrentSettingSlotDefender.AddRange (getSlotDefenderData ());
		nd.CurrentSettingSlotItem.AddRange (getSlotItemData ());
		return nd;
	}
	
	/// <summary>
	/// Returns the value of the first row whose key matches exactly (= rather than LIKE), or
	/// defaultValue when no row exists.
	/// </summary>
	private string getNaitoFromDB(string key, string defaultValue) {
		string s = defaultValue;
		SqliteDatabase connection = DBAccess.ConnectionConfig;
		DataTable table = connection.ExecuteQuery("SELECT value FROM NaitoData where key = {0}", new object[] {key});
		
		foreach(DataRow row in table.Rows) {
			s = (string) row["value"];
			break;
		}
		
		return s;
	}

	/// <summary>
	/// With the default "%", returns every achievement id. SaveAchievement passes a single id to
	/// test whether it already exists.
	/// </summary>
	private List<string> getAchievement(string achievementId = "%") {
		List<string> achieves = new List<string> ();
		SqliteDatabase connection = DBAccess.ConnectionConfig;
		DataTable table = connection.ExecuteQuery("SELECT idAchievement FROM Achievement where idAchievement like {0}", new object[] {achievementId});
		
		foreach(DataRow row in table.Rows) {
			achieves.Add((string) row["idAchievement"]);
		}
		
		return achieves;
	}
	
	/// <summary>
	/// Reads every tutorial row into a dictionary keyed by tutorial name. Dictionary.Add throws if
	/// two rows share a name.
	/// </summary>
	private Dictionary<string, bool> getTutorialShow() {
		Dictionary<string, bool> tutorialShows = new Dictionary<string, bool> ();
		SqliteDatabase connection = DBAccess.ConnectionConfig;
		DataTable table = connection.ExecuteQuery("SELECT * FROM TutorialShow");

		foreach(DataRow row in table.Rows) {
			tutorialShows.Add((string) row["tutorial"], bool.Parse((string)row["isShow"]));
		}
		
		return tutorialShows;
	}
	
	/// <summary>
	/// Loads attacker slots, including each slot's tile type and its stored index.
	/// </summary>
	private List<SlotAttackerData> getSlotAttackerData() {
		List<SlotAttackerData> attackers = new List<SlotAttackerData> ();
		SqliteDatabase connection = DBAccess.ConnectionConfig;
		DataTable table = connection.ExecuteQuery("SELECT * FROM CurrentSlotData where slotType = {0}",
		                                          new object[] {Slot_Type.ATTACKER.ToString()});		
		foreach (DataRow row in table.Rows) {
			Slot_TilesType tile = ZenvirixTools.ConvertStringToTilesType((string)row["tiles"]);
			bool slotLocked = ZenvirixTools.ConvertStringToBoolean((string)row["isSlotLocked"]);
			int indexSlotData = (int)row["indexSlotData"];
			HeroBuyData buyData = null;
			// An empty buyData marks a slot with nothing assigned. Otherwise the id is resolved to
			// a purchase record through the DataBuyCollections singleton.
			if ((string)row["buyData"] != string.Empty) {
				buyData = DataBuyCollections.getInstance().getHeroBuyDataById((string)row["buyData"]);
			}
			SlotAttackerData slot = new SlotAttackerData(tile, slotLocked, indexSlotData, buyData);
			attackers.Add(slot);
		}
		
		return attackers;
	}
	
	/// <summary>
	/// Item and defender slots come back in row order with no index column applied, whereas saving
	/// assigns each one its list position as indexSlotData.
	/// </summary>
	private List<SlotItemData> getSlotItemData() {
		List<SlotItemData> items = new List<SlotItemData> ();
		SqliteDatabase connection = DBAccess.ConnectionConfig;
		DataTable table = connection.ExecuteQuery("SELECT * FROM CurrentSlotData where slotType = {0}",
		                                          new object[] {Slot_Type.ITEM.ToString()});
		
		foreach (DataRow row in table.Rows) {
			bool slotLocked = ZenvirixTools.ConvertStringToBoolean((string)row["isSlotLocked"]);
			ItemBuyData buyData = null;
			if ((string)row["buyData"] != string.Empty) {
				buyData = DataBuyCollections.getInstance().getItemBuyDataById((string)row["buyData"]);
			}
			SlotItemData slot = new SlotItemData(slotLocked, buyData);
			items.Add(slot);
		}
		
		return items;
	}
	
	private List<SlotDefenderData> getSlotDefenderData() {
		List<SlotDefenderData> defenders = new List<SlotDefenderData> ();
		SqliteDatabase connection = DBAccess.ConnectionConfig;
		DataTable table = connection.ExecuteQuery("SELECT * FROM CurrentSlotData where slotType = {0}",
		                                          new object[] {Slot_Type.DEFENDER.ToString()});
		
		foreach (DataRow row in table.Rows) {
			bool slotLocked = ZenvirixTools.ConvertStringToBoolean((string)row["isSlotLocked"]);
			DefenderBuyData buyData = null;
			if ((string)row["buyData"] != string.Empty) {
				buyData = DataBuyCollections.getInstance().getDefenderBuyDataById((string)row["buyData"]);
			}
			SlotDefenderData slot = new SlotDefenderData(slotLocked, buyData);
			defenders.Add(slot);
		}
		
		return defenders;
	}
	
	/// <summary>
	/// Builds pause slots from the pauseType and isSlotLocked columns of CurrentSlotData.
	/// </summary>
	private List<SlotPauseData> getSlotPauseData() {
		List<SlotPauseData> pauses = new List<SlotPauseData> ();
		SqliteDatabase connection = DBAccess.ConnectionConfig;
		DataTable table = connection.ExecuteQuery("SELECT * FROM CurrentSlotData where sloType = {0}",
		                                          new object[] {Slot_Type.PAUSE.ToString()});
		
		foreach (DataRow row in table.Rows) {
			Slot_PauseType pauseType = ZenvirixTools.ConvertStringToPauseType((string)row["pauseType"]);
			bool slotLocked = ZenvirixTools.ConvertStringToBoolean((string)row["isSlotLocked"]);
			SlotPauseData slot = new SlotPauseData(pauseType, slotLocked);
			pauses.Add(slot);
		}
		
		return pauses;
	}
	
	/// <summary>
	/// Builds tile slots from the tiles column of CurrentSlotData.
	/// </summary>
	private List<SlotTileData> getSlotTileData() {
		List<SlotTileData> tiles = new List<SlotTileData> ();
		SqliteDatabase connection = DBAccess.ConnectionConfig;
		DataTable table = connection.ExecuteQuery("SELECT * FROM CurrentSlotData where sloType = {0}",
		                                          new object[] {Slot_Type.TILE.ToString()});
		
		foreach (DataRow row in table.Rows) {
			Slot_TilesType tilesType = ZenvirixTools.ConvertStringToTilesType((string)row["tiles"]);
			SlotTileData slot = new SlotTileData(tilesType);
			tiles.Add(slot);
		}
		
		return tiles;
	}
	
	/// <summary>
	/// Upserts one NaitoData row. The key column is listed first so SaveData can use it as the
	/// WHERE key on update.
	/// </summary>
	private void SavePropertyData(string key, System.Object value) {
		SqliteDatabase connection = DBAccess.ConnectionConfig;

		// Passing string.Empty as the default makes a missing key come back as empty, which
		// selects the insert path.
		SaveData(getNaitoFromDB (key, string.Empty) != string.Empty, "NaitoData", new string[]{
			"key", "value",
		}, new object[]{
			key,
			value
		}, key, connection, "key");
	}
	
	/// <summary>
	/// Adds only the achievement ids not already stored. Existing ids are left alone, and nothing
	/// is ever removed here.
	/// </summary>
	public void SaveAchievement(List<string> achievements) {
		SqliteDatabase connection = DBAccess.ConnectionConfig;
		foreach (string achievement in achievements) {
			// Inserts never use the keyColumn argument; only the column list and values matter.
			if (getAchievement (achievement).Count == 0) this.SaveData(false, "Achievement", new string[]{
				"idAchievement"
			}, new object[]{
				achievement
			}, achievement, connection, "idAchievement");
		}
	}

	/// <summary>
	/// Writes only tutorial flags that differ from the database. Keys already stored with the same
	/// value cause no write.
	/// </summary>
	public void SaveTutorialShow(Dictionary<string, bool> tutorialShows) {
		SqliteDatabase connection = DBAccess.ConnectionConfig;

		// Read once up front, so the comparison is against the state before this call.
		Dictionary<string, bool> tutShowDb = getTutorialShow ();

		foreach (string key in tutorialShows.Keys) {
			bool val = tutorialShows[key];
			
			// Known key: update only when the flag changed. Unknown key: insert.
			if (tutShowDb.ContainsKey(key)) {
				bool dbVal = tutShowDb[key];
				if (dbVal != val) {
					this.SaveData(true, "TutorialShow", new string[]{
						"tutorial", "isShow"
					}, new object[]{
						key,
						val
					}, key, connection, "tutorial");
				}
			} else {
				this.SaveData(false, "TutorialShow", new string[]{
					"tutorial", "isShow"
				}, new object[]{
					key,
					val
				}, key, connection, "tutorial");
			}		
		}
	}
	
	/// <summary>
	/// Upserts each attacker slot, using its own IndexSlotData together with the slot type to find
	/// an existing row.
	/// </summary>
	public void saveSlotAttackerData(List<SlotAttackerData> slotAttackers) {
		SqliteDatabase connection = DBAccess.ConnectionConfig;
		foreach (SlotAttackerData slot in slotAttackers) {
			// Returns the existing row id, or -1 when no slot of this type and index is stored.
			int idPresisten = this.searchIndexSlotData(new string[] {
				"slotType", "indexSlotData"
			}, new object[] {Slot_Type.ATTACKER, slot.IndexSlotData});

			string buyData = string.Empty;
			if (slot.BuyData != null) {
				buyData = slot.BuyData.Id;
			}

			// The update lists id first so SaveData leaves it out of SET and matches on it through
			// paramId.
			if (idPresisten != -1) {
				this.SaveData(true, "CurrentSlotData", new string[] {
					"id",
					"slotType",
					"buyData",
					"isSlotLocked",
					"tiles",
					"indexSlotData"
				}, new object[] {
					idPresisten,
					slot.Type,
					buyData,
					slot.SlotLocked,
					"" + slot.Tiles,
					slot.IndexSlotData
				}, "" + idPresisten, connection, "id");
			} else {
				// The insert has no id column, so the row's id is not set by this code.
				this.SaveData(false, "CurrentSlotData", new string[]{
					"slotType",
					"buyData",
					"isSlotLocked",
					"tiles",
					"indexSlotData"
				}, new object[]{
					slot.Type,
					buyData,
					slot.SlotLocked,
					"" + slot.Tiles,
					slot.IndexSlotData
				}, string.Empty, connection);
			}
		}
	}


	
	/// <summary>
	/// Item slots use their position in the list (0, 1, 2, …) as indexSlotData, so the same order
	/// must be kept between saves for each row to keep updating the same slot.
	/// </summary>
	public void saveSlotItemData(List<SlotItemData> slotItems) {
		SqliteDatabase connection = DBAccess.ConnectionConfig;
		int indexItems = 0;
		foreach (SlotItemData slot in slotItems) {

			
			// For example, the third item in the list searches for type ITEM at index 2.
			int idPresisten = this.searchIndexSlotData(new string[] {
				"slotType", "indexSlotData"
			}, new object[] {Slot_Type.ITEM, indexItems});
			
			string buyData = string.Empty;
			if (slot.BuyData != null) {
				buyData = slot.BuyData.Id;
			}
			
			if (idPresisten != -1) {
				this.SaveData(true, "CurrentSlotData", new string[] {
					"id",
					"slotType",
					"buyData",
					"isSlotLocked",
					"indexSlotData"
				}, new object[] {
					idPresisten,
					Slot_Type.ITEM,
					buyData,
					slot.SlotLocked,
					indexItems
				}, "" + idPresisten, connection, "id");
			} else {
				this.SaveData(false, "CurrentSlotData", new string[]{
					"slotType",
					"buyData",
					"isSlotLocked",
					"indexSlotData"
				}, new object[]{
					Slot_Type.ITEM,
					buyData,
					slot.SlotLocked,
					indexItems
				}, string.Empty, connection);
			}
			indexItems++;
		}
	}
	
	/// <summary>
	/// Works like saveSlotItemData, with the list position as the defender slot index.
	/// </summary>
	public void saveSlotDefenderData(List<SlotDefenderData> slotDefenders) {
		SqliteDatabase connection = DBAccess.ConnectionConfig;
		int indexDefender = 0;
		foreach (SlotDefenderData slot in slotDefenders) {
			int idPresisten = this.searchIndexSlotData(new string[]{
				"slotType", "indexSlotData"
			}, new object[]{
				Slot_Type.DEFENDER, 
				indexDefender
			});
			
			string buyData = string.Empty;
			if (slot.BuyData != null) {
				buyData = slot.BuyData.Id;
			}
			
			if (idPresisten != -1) {
				this.SaveData(true, "CurrentSlotData", new string[]{
					"id",
					"slotType",
					"buyData",
					"isSlotLocked",
					"indexSlotData"
				}, new object[]{
					idPresisten,
					Slot_Type.DEFENDER,
					buyData,
					slot.SlotLocked,
					indexDefender
				}, "" + idPresisten, connection, "id");
			} else {
				this.SaveData(false, "CurrentSlotData", new string[]{
					"slotType",
					"buyData",
					"isSlotLocked",
					"indexSlotData"
				}, new object[]{
					Slot_Type.DEFENDER,
					buyData,
					slot.SlotLocked,
					indexDefender
				}, string.Empty, connection);
			}
			indexDefender++;
		}
	}



	/// <summary>
	/// Finds the id of the first CurrentSlotData row whose columns equal the given parameters, or
	/// -1 when none match.
	/// </summary>
	private int searchIndexSlotData(string[] columns, object[] parameters) {
		int result = -1;
		SqliteDatabase connection = DBAccess.ConnectionConfig;
		string query = string.Empty;
		
		query = "select id from CurrentSlotData where ";

		// Two columns give "slotType= {0} and indexSlotData= {1}", with parameters matched by
		// position.
		for (int i = 0; i < columns.Length; i++) {
			if (i == 0) {
				query += (columns[i] + "= {" + i + "}");
			} else {
				query += (" and " + columns[i] + "= {" + i + "}");
			}
		}
		
		DataTable table = connection.ExecuteQuery(query, parameters);

		// Only the first matching row is used, so if duplicates exist the others are never
		// updated.
		foreach (DataRow row in table.Rows) {
			result = (int)row["id"];
			break;
		}

		return result;
	}
}
