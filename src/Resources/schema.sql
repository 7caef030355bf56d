-- Tables of both SQLite databases (DBAccess): player progress (SettingCollections) and cached game data.
-- Flags are stored as the text "True"/"False", enums by name.
CREATE TABLE NaitoData (key TEXT, value TEXT);
CREATE TABLE Achievement (idAchievement TEXT);
CREATE TABLE TutorialShow (tutorial TEXT, isShow TEXT);
CREATE TABLE CurrentSlotData (id INTEGER PRIMARY KEY AUTOINCREMENT, slotType TEXT, buyData TEXT, isSlotLocked TEXT, tiles TEXT, indexSlotData INTEGER, pauseType TEXT);
CREATE TABLE CurrentDataItem (id TEXT, isLocked TEXT, quantity INTEGER);
CREATE TABLE CurrentDataHero (id TEXT, isLocked TEXT, currentLevel INTEGER, enableHero TEXT);
CREATE TABLE CurrentDataDefender (id TEXT, isLocked TEXT, currentLevel INTEGER);
CREATE TABLE CurrentDataGeneral (id TEXT, isLocked TEXT, currentLevel INTEGER);
CREATE TABLE CurrentDataLevel (id TEXT, isLocked TEXT, levelType TEXT, yourScore INTEGER, type TEXT, isMainGoalSuccess TEXT, isMiniGoal1Success TEXT, isMiniGoal2Success TEXT, isMiniGoal3Success TEXT, isOpened TEXT, hasCompleted TEXT);
CREATE TABLE CurrentDataMonster (id TEXT, isLocked TEXT, kill INTEGER, firstSeen TEXT);
CREATE TABLE CurrentDataMonsterBuilding (id TEXT, isLocked TEXT, kill INTEGER, firstSeen TEXT);
CREATE TABLE CurrentDataTransactions (id TEXT, isLocked TEXT, currency TEXT, isUsed TEXT, totalValue INTEGER, trxDate TEXT);
CREATE TABLE Conversations (id INTEGER PRIMARY KEY AUTOINCREMENT, idx INTEGER, level INTEGER, say TEXT, emotion TEXT, who TEXT);
CREATE TABLE DataVersion (type TEXT PRIMARY KEY, collection TEXT, version INTEGER);
