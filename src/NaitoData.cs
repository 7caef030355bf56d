/*
 * Serializable player save record holding slot loadouts, tutorial flags, achievements, currencies,
 * room locks, match counters and daily-reward state. Limited counters are clamped in their
 * setters, and version only rises through AddVersion. Collection getters return the stored lists
 * themselves, so callers edit them in place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class NaitoData {
    private List<SlotAttackerData> currentSettingSlotAttacker;
    private List<SlotItemData> currentSettingSlotItem;
    private List<SlotDefenderData> currentSettingSlotDefender;
    private List<SlotPauseData> currentSettingSlotPause;
    private List<SlotTileData> currentSettingSlotTile;
    public Dictionary<string, bool> TutorialShow;
    private List<string> listAchievement;

    private string userId;
    /// <summary>
    /// Starts at the constructor's pVersion and grows by one per AddVersion call.
    /// </summary>
    private long version;
    private int currentCoin;
    private int currentHeart;
    private int currentGems;
    private int currentLevelCastle;
    private long lastLogin;

    /// <summary>
    /// Unlike the other rooms, this one starts unlocked because the field defaults to false.
    /// </summary>
    private bool isLevelRoomLocked;
    private bool isItemRoomLocked = true;
    private bool isHeroRoomLocked = true;
    private bool isDefenderRoomLocked = true;
    private bool isGeneralRoomLocked = true;

    /// <summary>
    /// These match counters are public fields and also have properties, and both read and write the
    /// same storage.
    /// </summary>
    public int totalCloudMatch;
    public int totalPlanetMatch;
    public int totalSunMatch;
    public int totalStarMatch;
    public int totalMeteoritMatch;
    public int totalMoonMatch;

    public DateTime lastDailyReward;
    public int dailyReward;
    public Level_Type lastLevelType;
    /// <summary>
    /// Defaults to -1, and the constructor leaves it unchanged.
    /// </summary>
    public int lastLevelId = -1;

    public NaitoData(int pVersion = 0) {
        currentSettingSlotAttacker = new List<SlotAttackerData>();
        currentSettingSlotItem = new List<SlotItemData>();
        currentSettingSlotDefender = new List<SlotDefenderData>();
        currentSettingSlotPause = new List<SlotPauseData>();
        currentSettingSlotTile = new List<SlotTileData>();
        TutorialShow = new Dictionary<string, bool>();
        listAchievement = new List<string>();

        currentCoin = 0;
        currentGems = 0;
        currentLevelCastle = 1;
        currentHeart = 0;

        totalCloudMatch = 0;
        totalPlanetMatch = 0;
        totalSunMatch = 0;
        totalStarMatch = 0;
        totalMeteoritMatch = 0;
        totalMoonMatch = 0;

        // Starts as a single space rather than an empty string.
        userId = " ";
        // Uses local time, not UTC.
        lastDailyReward = DateTime.Now;
        dailyReward = 0;
        version = pVersion;
    }

    public void AddVersion() {
        version++;
    }

    public long Version {
        get { return version; }
    }

    public bool LevelRoomLocked {
        get { return isLevelRoomLocked; }
        set { isLevelRoomLocked = value; }
    }

    public List<string> ListAchievement {
        get { return listAchievement; }
    }

    public bool ItemRoomLocked {
        get { return isItemRoomLocked; }
        set { isItemRoomLocked = value; }
    }

    public string UserId {
        get { return userId; }
        set { userId = value; }
    }

    public bool HeroRoomLocked {
        get { return isHeroRoomLocked; }
        set { isHeroRoomLocked = value; }
    }

    public bool DefenderRoomLocked {
        get { return isDefenderRoomLocked; }
        set { isDefenderRoomLocked = value; }
    }

    public bool GeneralRoomLocked {
        get { return isGeneralRoomLocked; }
        set { isGeneralRoomLocked = value; }
    }

    public int TotalCloudMatch {
        get { return totalCloudMatch; }
        set { totalCloudMatch = value; }
    }

    public int TotalPlanetMatch {
        get { return totalPlanetMatch; }
        set { totalPlanetMatch = value; }
    }

    public int TotalSunMatch {
        get { return totalSunMatch; }
        set { totalSunMatch = value; }
    }

    public int TotalStarMatch {
        get { return totalStarMatch; }
        set { totalStarMatch = value; }
    }

    public int TotalMeteoritMatch {
        get { return totalMeteoritMatch; }
        set { totalMeteoritMatch = value; }
    }

    public int TotalMoonMatch {
        get { return totalMoonMatch; }
        set { totalMoonMatch = value; }
    }

    /// <summary>
    /// The attacker, item and defender lists have no setter and can change only through the
    /// returned list, while the pause and tile lists can also be replaced.
    /// </summary>
    public List<SlotAttackerData> CurrentSettingSlotAttacker {
        get { return currentSettingSlotAttacker; }
    }

    public List<SlotItemData> CurrentSettingSlotItem {
        get { return currentSettingSlotItem; }
    }

    public List<SlotDefenderData> CurrentSettingSlotDefender {
        get { return currentSettingSlotDefender; }
    }

    public List<SlotPauseData> CurrentSettingSlotPause {
        get { return currentSettingSlotPause; }
        set { currentSettingSlotPause = value; }
    }

    public List<SlotTileData> CurrentSettingSlotTile {
        get { return currentSettingSlotTile; }
        set { currentSettingSlotTile = value; }
    }

    public int CurrentCoin {
        get { return currentCoin; }
        // Clamped to 0..999999, so out-of-range results are pinned silently, e.g. 1000005 stores
        // 999999.
        set { currentCoin = Mathf.Clamp(value, 0, 999999); }
    }

    public int CurrentHeart {
        get { return currentHeart; }
        // Hearts range from 0 to 5: setting 7 stores 5 and setting -3 stores 0.
        set { currentHeart = Mathf.Clamp(value, 0, 5); }
    }

    public int CurrentGems {
        get { return currentGems; }
        set { currentGems = Mathf.Clamp(value, 0, 99999); }
    }

    public int CurrentLevelCastle {
        get { return currentLevelCastle; }
        // Accepts 0 even though a new record starts at level 1, and values above 10 store 10.
        set { currentLevelCastle = Mathf.Clamp(value, 0, 10); }
    }

    public long LastLogin {
        get { return lastLogin; }
        set { lastLogin = value; }
    }

    public override string ToString() {
        // Includes only four fields.
        return string.Format("[NaitoData: currentCoin={0}, currentHeart={1}, currentLevelCastle={2}, lastLogin={3}]", currentCoin, currentHeart, currentLevelCastle, lastLogin);
    }
} //end class
