/*
 * Keeps the player's save record in one static NaitoData object and is the one place that reads,
 * changes and stores it: coins, gems, hearts, tutorial flags, slot setups, daily-reward timing and
 * achievement progress. LoadData must run before any other member, because almost every member
 * reads that record. OnEnableManager runs LoadData and then LoadXMLData when loadStartUp is set,
 * and LoadXMLData also reads the attacker slots. Most changes are written back at once, by
 * platform: on Android the whole record is binary-serialized into a PlayerPrefs string, and
 * elsewhere SettingCollections stores it or only the changed part. Level, hero, monster and
 * transaction totals come from SettingCollections queries, and the two notification handlers turn
 * them into Social achievement and score reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

using UnityEngine;

using TorvaTra;

/// <summary>
/// Unity component that also runs in the editor because of ExecuteInEditMode. The record it manages
/// is static, so every instance works on the same data.
/// </summary>
[ExecuteInEditMode]
public class ZenvirixDataManager : AbstractZenvirixManager
{
    public TextAsset DataSQL;
    /// <summary>
    /// Each XML TextAsset below is parsed into its collection singleton by LoadXMLData when isHttp
    /// is false. One left unassigned there throws NullReferenceException when its text is read.
    /// </summary>
    public TextAsset CreatureResourceXML;
    public TextAsset BuildingResourceXML;
    public TextAsset DefenderResourceXML;
    public TextAsset ItemPuzzleDataResourceXML;
    public TextAsset BuyDataResourceXML;
    public TextAsset LevelDataResourceXML;
    public TextAsset ConversationDataResourceXML;

    public String CreaturePathXML = "Http://";
    public String BuildingPathXML = "Http://";
    public String DefenderPathXML = "Http://";
    public String ItemPuzzleDataPathXML = "Http://";
    public String LevelDataPathXML = "Http://";
    public String BuyDataPathXML = "Http://";
    public String ConversationDataPathXML = "Http://";
    /// <summary>
    /// When true, LoadXMLData still posts its progress notifications but parses none of the
    /// TextAssets.
    /// </summary>
    public bool isHttp = false;

    /// <summary>
    /// Status text that LoadData builds up ("New Data", then "Refresh Login..."); this class only
    /// writes it.
    /// </summary>
    static string _label = "???";
    /// <summary>
    /// The one save record for the whole game. It is static so the static load and save helpers and
    /// every instance share it, and it stays null until LoadData runs.
    /// </summary>
    static NaitoData naitoData;
    /// <summary>
    /// Filled lazily by InitLunaTutorial on the first getTutorialData call.
    /// </summary>
    Dictionary<String, TutorialData> naitoTutorial;
    /// <summary>
    /// Filled lazily by InitDailyReward on the first getDailyRewardData call.
    /// </summary>
    Dictionary<String, DailyObject> listDailyReward;

    /// <summary>
    /// Number of attacker, item and defender slots that AddDefaultValue creates for a new record.
    /// </summary>
    public static int maxSlotNumber = 6;

    /// <summary>
    /// When set, OnEnableManager loads the save record and the XML data. When not set, another
    /// caller has to run LoadData before any member touches naitoData.
    /// </summary>
    public bool loadStartUp = false;

    /// <summary>
    /// Each of these returns a new array copied from the record's list on every read. Replacing an
    /// element of the returned array does not change the stored slot list; ReplaceData and
    /// setDataList do that.
    /// </summary>
    public SlotItemData[] AllItemDataSettings { get { return naitoData.CurrentSettingSlotItem.ToArray(); } }
    public SlotAttackerData[] AllAttackerDataSettings { get { return naitoData.CurrentSettingSlotAttacker.ToArray(); } }
    public SlotDefenderData[] AllDefenderDataSettings { get { return naitoData.CurrentSettingSlotDefender.ToArray(); } }
    public SlotPauseData[] AllPauseDataSettings { get { return naitoData.CurrentSettingSlotPause.ToArray(); } }
    public SlotTileData[] AllTileDataSettings { get { return naitoData.CurrentSettingSlotTile.ToArray(); } }

    /// <summary>
    /// These four switches live in PlayerPrefs as 1 or 0, not in the save record. A missing key
    /// reads as 1, so each switch is on by default, and every set saves PlayerPrefs at once.
    /// </summary>
    public bool NotificationActive { 
        get{
            return (PlayerPrefs.GetInt("NotificationActive",1) == 0) ? false : true;
        }

        set{
            PlayerPrefs.SetInt("NotificationActive",(value) ? 1 : 0);
            PlayerPrefs.Save();
        } 
    }

    public bool TileAnimationActive { 
        get{
            return (PlayerPrefs.GetInt("UseTileAnimation",1) == 0) ? false : true;
        }

        set{
            PlayerPrefs.SetInt("UseTileAnimation",(value) ? 1 : 0);
            PlayerPrefs.Save();
        } 
    }

    public bool MusicActive { 
        get{
            return (PlayerPrefs.GetInt("MusicActive",1) == 0) ? false : true;
        }

        set{
            PlayerPrefs.SetInt("MusicActive",(value) ? 1 : 0);
            PlayerPrefs.Save();
        } 
    }

    public bool SoundEffectActive { 
        get{
            return (PlayerPrefs.GetInt("SoundEffectActive",1) == 0) ? false : true;
        }

        set{
            PlayerPrefs.SetInt("SoundEffectActive",(value) ? 1 : 0);
            PlayerPrefs.Save();
        } 
    }

    /// <summary>
    /// Reading this property advances the streak. The post-increment returns the value before the
    /// step, stores the stepped value and then persists it. Example: a dailyReward of 4 returns 4
    /// and leaves 5 saved, so every read counts as one claim.
    /// </summary>
    public int CounterDailyReward{
        get{
            int result = naitoData.dailyReward++;
			if(Application.platform == RuntimePlatform.Android){
                SaveDataToLocal();
            }else{
                SaveNaitoDataProperty();
            }

            return result;
        }
    }

    /// <summary>
    /// Returns true once at least a whole day (TotalDays &gt;= 1) separates the local clock from
    /// lastDailyReward. Both branches return true, so the split at two days changes nothing here.
    /// Example: 1.5 or 3 days give true, and 0.9 days gives false.
    /// </summary>
    private bool CheckLocal(){
        DateTime now = DateTime.Now;
        DateTime oldDate = naitoData.lastDailyReward;

        double differenceInDay = (now - oldDate).TotalDays;
        if(differenceInDay >= 1 && differenceInDay < 2){
            return true;
        }else if(differenceInDay >= 2){
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reading this property claims the reward: when it returns true, it has already stamped
    /// lastDailyReward and saved. The local check runs first, so the date from
    /// ZenvirixTools.GetNISTDate is fetched only after a day has passed on the device clock.
    /// </summary>
    public bool HasDailyReward{
        get{
            if(CheckLocal()){
                // Converted to local time so it can be compared with the locally stamped
                // lastDailyReward below.
                DateTime nowDummy = ZenvirixTools.GetNISTDate().ToLocalTime();

                // When the fetched date falls on the same calendar day as
                // ZenvirixTools.GetDummyDate, no reward is given. Day, month and year must all
                // match for this early false.
                int differenceInDayHack = DateTime.Compare(nowDummy.Date,ZenvirixTools.GetDummyDate().Date);
                int differenceInMonthHack = nowDummy.Month - ZenvirixTools.GetDummyDate().Month;
                int differenceInYearHack = nowDummy.Year - ZenvirixTools.GetDummyDate().Year;

                if( differenceInDayHack == 0 && differenceInMonthHack == 0 && differenceInYearHack == 0){
                    return false;
                }

                DateTime oldDate = naitoData.lastDailyReward;

                // The gap is measured from the fetched date, and the new stamp below is taken from
                // DateTime.Now. Example: a last claim at 10:00 and a fetched time of 12:00 the
                // next day give 1.08 days, and the streak counter is kept. A gap of 3.0 days sends
                // the counter back to 0.
                double differenceInDay = (nowDummy - oldDate).TotalDays;
                if(differenceInDay >= 1 && differenceInDay < 2){
                    naitoData.lastDailyReward = DateTime.Now;
                    
                    if(Application.platform == RuntimePlatform.Android){
                        SaveDataToLocal();
                    }else{
                        SaveNaitoDataProperty();
                    }
                    return true;
                }else if(differenceInDay >= 2){
                    naitoData.lastDailyReward = DateTime.Now;
                    // A gap of two days or more breaks the streak, so the next read of
                    // CounterDailyReward returns 0.
                    naitoData.dailyReward = 0;

                    if(Application.platform == RuntimePlatform.Android){
                        SaveDataToLocal();
                    }else{
                        SaveNaitoDataProperty();
                    }
                    return true;

                }else{
                    // Less than one day by the fetched date, even though the device clock passed
                    // CheckLocal.
                    return false;
                }
            }else
            {
                // No day has passed on the device clock, so no date is fetched.
                return false;
            }
        }
    }

    /// <summary>
    /// LastLevel and LastLevelType return what SetRewardsTemp set or what was loaded with the
    /// record.
    /// </summary>
    public int LastLevel{
        get{
            return naitoData.lastLevelId;
        }
    }

    public Level_Type LastLevelType{
        get{
            return naitoData.lastLevelType;
        }
    }

    /// <summary>
    /// Changes the record in memory only. Nothing is saved here, so these values reach storage only
    /// through a later save.
    /// </summary>
    public void SetRewardsTemp(int lastLevelId, Level_Type type){
        naitoData.lastLevelId = lastLevelId;
        naitoData.lastLevelType = type;
    }

    /// <summary>
    /// LoadData must come first, because LoadXMLData walks naitoData.CurrentSettingSlotAttacker,
    /// which does not exist before the record is loaded.
    /// </summary>
    protected override void OnEnableManager()
    {
        if(loadStartUp){
            this.LoadData();
            this.LoadXMLData();
        }
    }

    /// <summary>
    /// Builds the tutorial table on first use. The dictionary indexer throws KeyNotFoundException
    /// for an id that InitLunaTutorial never added.
    /// </summary>
    public TutorialData getTutorialData(String tutorialId){
        if(naitoTutorial == null){
            this.InitLunaTutorial();
        }
        return naitoTutorial[tutorialId];
    }

    /// <summary>
    /// Uses the same lazy pattern. Valid keys are "Day1" to "Day30", and any other key throws
    /// KeyNotFoundException.
    /// </summary>
    public DailyObject getDailyRewardData(String keyDailyReward){
        if(listDailyReward == null){
            this.InitDailyReward();
        } 
        return listDailyReward[keyDailyReward];
    }

    protected override void OnDisableManager()
    {
    }

    /// <summary>
    /// Fills the XML-backed singletons, then patches attacker slots and registers the two
    /// notification handlers. Each step posts "UpdateProgressLoadGame" with 0.05. Both paths make
    /// eight posts, so a progress listener sees the same sequence whether or not anything is
    /// parsed.
    /// </summary>
    public void LoadXMLData()
    {	
        if(this.isHttp){
            NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load Creature Naito Data..",0.05f));
            NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load Creature Building Data..",0.05f));
            NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load Creature Defender Data..",0.05f));
            NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load Item Puzzle Data..",0.05f));
            NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load List Buy Data..",0.05f));
            NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load Level Data..",0.05f));
            NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load Conversation Data..",0.05f));
        }else{
            // All parsing finishes before the slot loop below, which looks up DataBuyCollections.
            // The three creature-type files share ParseXMLCollections and are told apart by
            // XML_Type.
            ParseXMLCollections.getInstance(XML_Type.CREATURE).LoadFromText<ParseXMLCollections>(this.CreatureResourceXML.text);
            NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load Creature Naito Data..",0.05f));
            ParseXMLCollections.getInstance(XML_Type.BUILDING).LoadFromText<ParseXMLCollections>(this.BuildingResourceXML.text);
            NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load Creature Building Data..",0.05f));
            ParseXMLCollections.getInstance(XML_Type.DEFENDER).LoadFromText<ParseXMLCollections>(this.DefenderResourceXML.text);
            NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load Creature Defender Data..",0.05f));
            ItemPuzzleCollections.getInstance().LoadFromText<ItemPuzzleCollections>(this.ItemPuzzleDataResourceXML.text);
            NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load Item Puzzle Data..",0.05f));
            DataBuyCollections.getInstance().LoadFromText<DataBuyCollections>(this.BuyDataResourceXML.text);
            NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load List Buy Data..",0.05f));
            LevelDataCollections.getInstance().LoadFromText<LevelDataCollections>(this.LevelDataResourceXML.text);
            NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load Level Data..",0.05f));
            StoryConversationCollections.getInstance().LoadFromText<StoryConversationCollections>(this.ConversationDataResourceXML.text);
            NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load Conversation Data..",0.05f));
        }

        //correct buy slot - only in attacker
        for (int i=0; i < naitoData.CurrentSettingSlotAttacker.Count; i++) {
            // Works on a clone, so the list entry is swapped only when a change is made. A slot
            // qualifies only when it has both a tile and a summoned hero. If SettingCollections
            // reports that hero as not enabled, the slot's BuyData is replaced by the buy entry
            // found through the attacker's EvolveReference, and a second clone is stored back at
            // the same index.
            SlotAttackerData sad = (SlotAttackerData) naitoData.CurrentSettingSlotAttacker[i].Clone();

            if(sad.Tiles != Slot_TilesType.None && sad.SummonHero != Slot_NaitoHero.None){
                CurrentDataHero cdh = SettingCollections.getInstance().getCurrentHero(""+sad.AttackerData.RefSprite);


                if(cdh != null && cdh.enableHero == false){
                    String refId = sad.AttackerData.EvolveReference.ToString();
                    HeroBuyData heh = DataBuyCollections.getInstance().getHeroBuyDataByRefId(refId);

                    sad.BuyData = heh;

                    naitoData.CurrentSettingSlotAttacker[i] = (SlotAttackerData) sad.Clone();
                }
            }
        }
        
        // Registers this game object for the "PostScoreToGPG" and "ProcessAchievement"
        // notifications. These names match the two handler methods further down.
        NotificationCenter.DefaultCenter().AddObserver(this.gameObject,"PostScoreToGPG");
        NotificationCenter.DefaultCenter().AddObserver(this.gameObject,"ProcessAchievement");
        // Clears the scene-wide force-update flag once the data is in place.
        SceneProperties.IsForceUpdate = false;
        
        // Last of the eight 0.05 progress posts.
        NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load Inner Reference Data..",0.05f));
    }

    /// <summary>
    /// Thirty fixed entries keyed "Day1" to "Day30". Each DailyObject gets a display label, a
    /// reward type, an amount and a fourth string that is non-empty only on the ITEM entries.
    /// Nothing here wraps around or picks a day; callers build the key themselves.
    /// </summary>
    private void InitDailyReward(){
        listDailyReward = new Dictionary<string, DailyObject>();
	
		listDailyReward.Add("Day1",new DailyObject("Day 1",General_Type.COINS,25,""));
        listDailyReward.Add("Day2",new DailyObject("Day 2",General_Type.COINS,25,""));
        listDailyReward.Add("Day3",new DailyObject("Day 3",General_Type.COINS,25,""));
        listDailyReward.Add("Day4",new DailyObject("Day 4",General_Type.COINS,25,""));
        listDailyReward.Add("Day5",new DailyObject("Day 5",General_Type.ITEM,3,"9"));
        listDailyReward.Add("Day6",new DailyObject("Day 6",General_Type.COINS,25,""));
        listDailyReward.Add("Day7",new DailyObject("Day 7",General_Type.COINS,25,""));
        listDailyReward.Add("Day8",new DailyObject("Day 8",General_Type.COINS,25,""));
        listDailyReward.Add("Day9",new DailyObject("Day 9",General_Type.COINS,25,""));
        listDailyReward.Add("Day10",new DailyObject("Day 10",General_Type.GEMS,1,""));
        listDailyReward.Add("Day11",new DailyObject("Day 11",General_Type.COINS,115,""));
        listDailyReward.Add("Day12",new DailyObject("Day 12",General_Type.COINS,125,""));
        listDailyReward.Add("Day13",new DailyObject("Day 13",General_Type.COINS,140,""));
        listDailyReward.Add("Day14",new DailyObject("Day 14",General_Type.COINS,1,""));
        listDailyReward.Add("Day15",new DailyObject("Day 15",General_Type.ITEM,2,"10"));
        listDailyReward.Add("Day16",new DailyObject("Day 16",General_Type.COINS,80,""));
        listDailyReward.Add("Day17",new DailyObject("Day 17",General_Type.COINS,100,""));
        listDailyReward.Add("Day18",new DailyObject("Day 18",General_Type.COINS,120,""));
        listDailyReward.Add("Day19",new DailyObject("Day 19",General_Type.COINS,130,""));
        listDailyReward.Add("Day20",new DailyObject("Day 20",General_Type.GEMS,1,""));
        listDailyReward.Add("Day21",new DailyObject("Day 21",General_Type.COINS,1,""));
        listDailyReward.Add("Day22",new DailyObject("Day 22",General_Type.COINS,55,""));
        listDailyReward.Add("Day23",new DailyObject("Day 23",General_Type.COINS,65,""));
        listDailyReward.Add("Day24",new DailyObject("Day 24",General_Type.COINS,75,""));
        listDailyReward.Add("Day25",new DailyObject("Day 25",General_Type.ITEM,1,"3"));
        listDailyReward.Add("Day26",new DailyObject("Day 26",General_Type.COINS,85,""));
        listDailyReward.Add("Day27",new DailyObject("Day 27",General_Type.COINS,90,""));
        listDailyReward.Add("Day28",new DailyObject("Day 28",General_Type.COINS,95,""));
        listDailyReward.Add("Day29",new DailyObject("Day 29",General_Type.COINS,100,""));
        listDailyReward.Add("Day30",new DailyObject("Day 30",General_Type.GEMS,2,""));
    }

    /// <summary>
    /// Fixed tutorial texts keyed by id. Each TutorialData gets the id, a title, the text, a text
    /// anchor, a flag and a Vector2 position. The ids are not contiguous, so getTutorialData must
    /// be asked only for ids added here. Dictionary.Add throws ArgumentException if an id is listed
    /// twice.
    /// </summary>
    private void InitLunaTutorial(){
        this.naitoTutorial = new Dictionary<string, TutorialData>();

        this.naitoTutorial.Add("Tutorial1",new TutorialData("Tutorial1","Tutorial - Heart Status","This is your heart status and only able to store 5 hearts. Used hearts will be able to be restored within certain time.",TextAnchor.MiddleCenter,true,new Vector2(-0.75f,5.5f)));
        this.naitoTutorial.Add("Tutorial2",new TutorialData("Tutorial2","Tutorial - Coin Status","This is your coin status and will be increased as you played the game. You can buy your coins by tapping plus button.",TextAnchor.MiddleCenter,true,new Vector2(1.35f,5.5f)));
        this.naitoTutorial.Add("Tutorial3",new TutorialData("Tutorial3","Tutorial - Gem Status","This is your gem status. Gem only available from stage reward and from cash shop.",TextAnchor.MiddleCenter,true,new Vector2(3.8f,5.5f)));
        this.naitoTutorial.Add("Tutorial4",new TutorialData("Tutorial4","Tutorial - Goal Status","This star represent your mini goal status. It will increase each time you finish the stage",TextAnchor.MiddleCenter,false,new Vector2(2f,5.5f)));
        this.naitoTutorial.Add("Tutorial5",new TutorialData("Tutorial5","Tutorial - Stage","There are two types of stages, puzzle stage and war stage. Puzzle Stage is indicated by tiles image. War stage is indicated by battle image.",TextAnchor.UpperCenter,false,new Vector2(-2.5f,-1.45f)));
        this.naitoTutorial.Add("Tutorial6",new TutorialData("Tutorial6","Tutorial - Achievement","Achievement Status is represented by your avatar/luna avatar.",TextAnchor.LowerCenter,false,new Vector2(-2.45f,2.65f)));
        this.naitoTutorial.Add("Tutorial7",new TutorialData("Tutorial7","Tutorial - Naitopedia","Naitopedia consist of both Naito and bUbA Encyclopedia.",TextAnchor.MiddleCenter,true,new Vector2(-1.7f,-5.65f)));
        //===================================================================//
        this.naitoTutorial.Add("Tutorial8",new TutorialData("Tutorial8","Tutorial - Map Navigator","Tapping this button will show you map of naito world.",TextAnchor.MiddleCenter,true,new Vector2(-0.85f,-7.0f)));
        this.naitoTutorial.Add("Tutorial9",new TutorialData("Tutorial9","Tutorial - Item Navigator","Tapping this button will show you item shop menu",TextAnchor.MiddleCenter,true,new Vector2(0.575f,-7.0f)));
        this.naitoTutorial.Add("Tutorial10",new TutorialData("Tutorial10","Tutorial - Hero Navigator","Tapping this button will show you Naito hero custom menu",TextAnchor.MiddleCenter,true,new Vector2(2.375f,-7.0f)));
        this.naitoTutorial.Add("Tutorial11",new TutorialData("Tutorial11","Tutorial - Defender Navigator","Tapping this button will show you Naito defender custom menu",TextAnchor.MiddleCenter,false,new Vector2(-0.2f,-7.0f)));
        this.naitoTutorial.Add("Tutorial12",new TutorialData("Tutorial12","Tutorial - General Navigator","Tapping this button will show you general/miscellanous shop menu",TextAnchor.MiddleCenter,false,new Vector2(2f,-7.0f)));
        //===================================================================//
        this.naitoTutorial.Add("Tutorial13",new TutorialData("Tutorial13","Tutorial - Button Group","Tapping this button will group item based on group type.",TextAnchor.MiddleCenter,true,new Vector2(3.8f,4.25f)));
        this.naitoTutorial.Add("Tutorial14",new TutorialData("Tutorial14","Tutorial - Item Detail Button","Tapping this button will show you detail popup window",TextAnchor.LowerCenter,true,new Vector2(-0.65f,1.8f)));
        this.naitoTutorial.Add("Tutorial15",new TutorialData("Tutorial15","Tutorial - Item Price","This value indicate how much coin will be charged if you buy this item.",TextAnchor.LowerCenter,true,new Vector2(-0.25f,0.4f)));
        this.naitoTutorial.Add("Tutorial16",new TutorialData("Tutorial16","Tutorial - Item Detail Description","Item description shows how important these items to be purchased.",TextAnchor.LowerCenter,false,new Vector2(-3.5f,1.85f)));
        this.naitoTutorial.Add("Tutorial17",new TutorialData("Tutorial17","Tutorial - Buy Item","If you want to buy this item, you can tap this button to purchase it",TextAnchor.LowerCenter,false,new Vector2(-2.7f,0.5f)));
        this.naitoTutorial.Add("Tutorial18",new TutorialData("Tutorial18","Tutorial - Equip Item","If you want to equip this item, you can tap this button to put your item into active slot game.",TextAnchor.LowerCenter,false,new Vector2(0f,0.5f)));
        this.naitoTutorial.Add("Tutorial19",new TutorialData("Tutorial19","Tutorial - Item Quantity","This indicate how many item that you have",TextAnchor.LowerCenter,false,new Vector2(2.25f,3.25f)));
        this.naitoTutorial.Add("Tutorial20",new TutorialData("Tutorial20","Tutorial - Item Slot Active","This is your open item slot. You can put active item into it and this item will be available in your war game.",TextAnchor.MiddleCenter,true,new Vector2(-1.75f,-5.5f)));
        this.naitoTutorial.Add("Tutorial21",new TutorialData("Tutorial21","Tutorial - Item Slot Locked","It can't use for your battle until you buy this slot at general shop or get it from reward game.",TextAnchor.MiddleCenter,false,new Vector2(-2.8f,-5.5f)));
        //===================================================================//
        this.naitoTutorial.Add("Tutorial22",new TutorialData("Tutorial22","Tutorial - Button Group","Tapping this button will group hero based on group type.",TextAnchor.MiddleCenter,true,new Vector2(3.8f,4.25f)));
        this.naitoTutorial.Add("Tutorial23",new TutorialData("Tutorial23","Tutorial - Hero Detail Button","Tapping this button will show you detail popup window",TextAnchor.MiddleCenter,true,new Vector2(-0.65f,1.8f)));
        this.naitoTutorial.Add("Tutorial24",new TutorialData("Tutorial24","Tutorial - Hero Price","This value indicate how much coin will be charged if you buy/upgrade/unlock this hero.",TextAnchor.LowerCenter,true,new Vector2(-0.25f,0.4f)));
        this.naitoTutorial.Add("Tutorial25",new TutorialData("Tutorial25","Tutorial - Summon Point","This point indicates you how much point you have to get to summon this hero. Each tile has different value points. Tile point can be upgraded in general/miscellanous shop.",TextAnchor.LowerCenter,true,new Vector2(-0.75f,2.8f)));
        this.naitoTutorial.Add("Tutorial26",new TutorialData("Tutorial26","Tutorial - Hero Detail Description","Hero description shows how important these hero to be unlocked/upgraded.",TextAnchor.MiddleCenter,false,new Vector2(-3.5f,1.85f)));
        this.naitoTutorial.Add("Tutorial27",new TutorialData("Tutorial27","Tutorial - Upgrade Hero","If you want to upgrade this hero, you can tap this button to upgrade it.",TextAnchor.LowerCenter,false,new Vector2(-2.7f,0.5f)));
        this.naitoTutorial.Add("Tutorial28",new TutorialData("Tutorial28","Tutorial - Pick Hero","If you want to pick this hero, you can tap this button to pick your hero into active slot game.",TextAnchor.LowerCenter,false,new Vector2(0f,0.5f)));
        this.naitoTutorial.Add("Tutorial29",new TutorialData("Tutorial29","Tutorial - Hero Slot Active","This is your open hero slot. You can put active hero into it and this hero will be available in your war game.",TextAnchor.MiddleCenter,true,new Vector2(-1.75f,-5.5f)));
        this.naitoTutorial.Add("Tutorial30",new TutorialData("Tutorial30","Tutorial - Hero Slot Locked","It can't use for your battle until you buy this slot at general shop or get it from reward game.",TextAnchor.MiddleCenter,false,new Vector2(-2.8f,-5.5f)));
        //===================================================================//
        this.naitoTutorial.Add("Tutorial31",new TutorialData("Tutorial31","Tutorial - Defender Detail Button","Tapping this button will show you detail popup window",TextAnchor.MiddleCenter,true,new Vector2(-0.85f,3.6f)));
        this.naitoTutorial.Add("Tutorial33",new TutorialData("Tutorial33","Tutorial - Defender Price","This value indicate how much coin will be charged if you buy this item.",TextAnchor.MiddleCenter,true,new Vector2(-0.25f,2f)));
        this.naitoTutorial.Add("Tutorial34",new TutorialData("Tutorial34","Tutorial - Defender Detail Description","Defender description shows how important these Defender to be purchased.",TextAnchor.MiddleCenter,false,new Vector2(-3.65f,4f)));
        this.naitoTutorial.Add("Tutorial35",new TutorialData("Tutorial35","Tutorial - Upgrade Defender","If you want to upgrade/unlock this Defender, you can tap this button to upgrade/unlock it.",TextAnchor.MiddleCenter,false,new Vector2(-2.25f,2f)));
        //===================================================================//
        this.naitoTutorial.Add("Tutorial40",new TutorialData("Tutorial40","Tutorial - General Detail Button","Tapping this button will show you detail popup window",TextAnchor.MiddleCenter,true,new Vector2(-0.85f,3.6f)));
        this.naitoTutorial.Add("Tutorial41",new TutorialData("Tutorial41","Tutorial - Stat Value","This value point indicate you what you have and what will be added",TextAnchor.MiddleCenter,true,new Vector2(-0.85f,5f)));
        this.naitoTutorial.Add("Tutorial42",new TutorialData("Tutorial42","Tutorial - General Price","This value indicate how much coin will be charged if you buy this item.",TextAnchor.MiddleCenter,true,new Vector2(-0.25f,2f)));
        this.naitoTutorial.Add("Tutorial43",new TutorialData("Tutorial43","Tutorial - General Detail Description","General description shows how important these General to be purchased.",TextAnchor.MiddleCenter,false,new Vector2(-3.65f,4f)));
        this.naitoTutorial.Add("Tutorial44",new TutorialData("Tutorial44","Tutorial - Upgrade General","If you want to upgrade this General, you can tap this button to upgrade it.",TextAnchor.MiddleCenter,false,new Vector2(-2.25f,2f)));
        //===================================================================//
        this.naitoTutorial.Add("Tutorial45",new TutorialData("Tutorial45","Tutorial - Board Puzzle","As you can see this is your board of puzzle.",TextAnchor.LowerCenter,false,new Vector2(-4f,-2f)));
        this.naitoTutorial.Add("Tutorial46",new TutorialData("Tutorial46","Tutorial - Tile Goal","This icon shows tile type and how much tiles you need to gather.",TextAnchor.MiddleCenter,true,new Vector2(-0.5f,-7.5f)));
        this.naitoTutorial.Add("Tutorial47",new TutorialData("Tutorial47","Tutorial - Score","This is your score based on tiles that you match.",TextAnchor.MiddleCenter,false,new Vector2(-2f,-7.5f)));
        this.naitoTutorial.Add("Tutorial48",new TutorialData("Tutorial48","Tutorial - Mini Goals","This icon indicates your mini goals that you've completed in current stage.",TextAnchor.MiddleCenter,true,new Vector2(0.5f,-7.25f)));
        this.naitoTutorial.Add("Tutorial49",new TutorialData("Tutorial49","Tutorial - Item Panel","This panel shows item that you've already purchased from item shop. Tapping on item icon will allow you to use it.",TextAnchor.MiddleCenter,false,new Vector2(-3.5f,3f)));
        this.naitoTutorial.Add("Tutorial50",new TutorialData("Tutorial50","Tutorial - Button Panel","This button display item panel and summon panel. Summon panel will only available at war stage.",TextAnchor.MiddleCenter,true,new Vector2(-1.25f,3.365f)));
        this.naitoTutorial.Add("Tutorial51",new TutorialData("Tutorial51","Tutorial - Pause Button","This button allows you pause the game.",TextAnchor.MiddleCenter,false,new Vector2(2f,3.25f)));
        this.naitoTutorial.Add("Tutorial52",new TutorialData("Tutorial52","Tutorial - Key Item Goal","In puzzle stage there are key pieces that you can drop. Gathered key pieces from puzzle stage will be shown here. New Hero will be available in Custom Hero menu (some heroes need to be unlocked) when you collect all key pieces.",TextAnchor.MiddleCenter,false,new Vector2(0.4f,5f)));
        this.naitoTutorial.Add("Tutorial54",new TutorialData("Tutorial54","Tutorial - Special Goal","You will be required to clear special panel for accomplish this goal.",TextAnchor.MiddleCenter,true,new Vector2(-2.5f,5f)));
        this.naitoTutorial.Add("Tutorial55",new TutorialData("Tutorial55","Tutorial - War Area","This panel here show you area of war.",TextAnchor.MiddleCenter,false,new Vector2(-3.5f,4f)));
        this.naitoTutorial.Add("Tutorial56",new TutorialData("Tutorial56","Tutorial - Mini Map","Mini map show the current battle condition.",TextAnchor.MiddleCenter,false,new Vector2(-3.5f,5.75f)));
        this.naitoTutorial.Add("Tutorial57",new TutorialData("Tutorial57","Tutorial - Enemy Castle","This icon shows enemy's castle Health. Tapping this icon will navigate you to enemy castle.",TextAnchor.MiddleCenter,false,new Vector2(1.25f,5.75f)));
        this.naitoTutorial.Add("Tutorial58",new TutorialData("Tutorial58","Tutorial - Hero Castle","This icon shows hero's castle Health. Tapping this icon will navigate you to hero castle.",TextAnchor.MiddleCenter,true,new Vector2(-1.5f,5.75f)));
        this.naitoTutorial.Add("Tutorial59",new TutorialData("Tutorial59","Tutorial - Summon Panel","This is slot for summoning naito hero that you've already choosen from custom hero menu",TextAnchor.LowerCenter,true,new Vector2(1.25f,1.75f)));
    }


    /// <summary>
    /// Removes only the Android PlayerPrefs copy. The "LastVersion" key, the store used on other
    /// platforms and the record already in memory stay as they are, so the next save writes the
    /// in-memory data back.
    /// </summary>
    public void DeleteSaveData()
    {
        PlayerPrefs.DeleteKey("NaitoData");
    }

    /// <summary>
    /// Recursively deletes the Resources/Data folder under persistentDataPath when it exists, and
    /// does nothing otherwise.
    /// </summary>
    public void ClearCacheData(){
        if(System.IO.Directory.Exists(Application.persistentDataPath+"/Resources/Data/"))
            System.IO.Directory.Delete(Application.persistentDataPath+"/Resources/Data/",true);
    }

    /// <summary>
    /// Returns the ValuePoint of the general buy entry with that id, or 0 when no entry is found.
    /// </summary>
    public int GetGeneralValue(string key){
        GeneralBuyData genD = DataBuyCollections.getInstance().getGeneralBuyDataById(key);
        if(genD != null){
            return genD.ValuePoint;     
        }else{
            return 0;
        }
    }

    /// <summary>
    /// Marks a tutorial as shown, adding the key if it is new. Android saves the whole record, and
    /// other platforms save only the tutorial map.
    /// </summary>
    public void SetShowTutorial(String key)
    {
        if(naitoData.TutorialShow.ContainsKey(key)){
            naitoData.TutorialShow[key] = true;
        }else{
            naitoData.TutorialShow.Add(key,true);
        }
        
        if(Application.platform == RuntimePlatform.Android){
            SaveDataToLocal();
        }else{
            SaveNaitoDataTutorials();
        }
    }

    /// <summary>
    /// Unknown keys count as not shown, so every tutorial is unshown on a fresh record.
    /// </summary>
    public bool HasShownTutorial(String key)
    {
        if(naitoData.TutorialShow.ContainsKey(key)){
            return naitoData.TutorialShow[key];
        }else{
            return false;
        }
    }

    /// <summary>
    /// On Android, reads the Base64 string written by SaveDataToLocal and deserializes it. An
    /// absent or empty string returns null, which LoadData treats as a new player. Other platforms
    /// ask SettingCollections for the record.
    /// </summary>
    static NaitoData LoadDataFromLocal()
    {
        NaitoData nd = null;
        if(Application.platform == RuntimePlatform.Android){
            string savedState = PlayerPrefs.GetString("NaitoData");
            if (!string.IsNullOrEmpty(savedState)){
                BinaryFormatter formatter = new BinaryFormatter();
                
                byte[] b = System.Convert.FromBase64String(savedState);
                MemoryStream ms = new MemoryStream(b);
                nd = (NaitoData) formatter.Deserialize(ms);
            }
        }else{
            nd = SettingCollections.getInstance().LoadNaitoDataFromDB();
        }
		
        return nd;
    }

    /// <summary>
    /// Deserializes a record from a raw byte array with the same formatter that SaveDataToLocal
    /// uses. Null input returns null.
    /// </summary>
    static NaitoData LoadDataFromBytes(byte[] dataCloud)
    {
        if(dataCloud == null)
            return null;

        BinaryFormatter formatter = new BinaryFormatter();
        MemoryStream ms = new MemoryStream(dataCloud);

        NaitoData nd = (NaitoData) formatter.Deserialize(ms);
        return nd;
    }

    /// <summary>
    /// AddVersion runs before serializing, so the stored record and the "LastVersion" float both
    /// carry the raised version. The method is static because it touches only the static record.
    /// </summary>
    static void SaveDataToLocal()
    {
        naitoData.AddVersion();
        if(Application.platform == RuntimePlatform.Android){
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            
            formatter.Serialize(ms, naitoData);
    
            byte[] b = ms.GetBuffer();
            PlayerPrefs.SetString("NaitoData", System.Convert.ToBase64String(b));
            PlayerPrefs.SetFloat("LastVersion",(float) naitoData.Version);
            PlayerPrefs.Save();
        }else{
            // On other platforms the whole record goes to the SettingCollections store in one
            // call.
            SettingCollections.getInstance().SaveNaitoDataToDB(naitoData);
        }
    }
    
    /// <summary>
    /// Public entry point to the platform-dependent full save.
    /// </summary>
    public void SaveData()
    {
        SaveDataToLocal();
    }

    /// <summary>
    /// These helpers each save one part of the record through SettingCollections, without the
    /// version bump. They are the non-Android branches of the mutators in this class; on Android
    /// those mutators call the full save instead.
    /// </summary>
    public void SaveNaitoDataProperty(){
        SettingCollections.getInstance().SaveNaitoDataProperty(naitoData);   
    }

    public void SaveNaitoDataAchievements(){
        SettingCollections.getInstance().SaveAchievement(naitoData.ListAchievement);
    }

    public void SaveNaitoDataTutorials(){
        SettingCollections.getInstance().SaveTutorialShow(naitoData.TutorialShow);
    }

    public void SaveNaitoDataAttackerSlots(){
        SettingCollections.getInstance().saveSlotAttackerData(naitoData.CurrentSettingSlotAttacker);
    }

    public void SaveNaitoDataItemSlots(){
        SettingCollections.getInstance().saveSlotItemData(naitoData.CurrentSettingSlotItem);
    }

    public void SaveNaitoDataDefenderSlots(){
        SettingCollections.getInstance().saveSlotDefenderData(naitoData.CurrentSettingSlotDefender);
    }

    /// <summary>
    /// Entry point for a session. It calls NaitoSocial.InitSocial, loads or creates the record,
    /// rebuilds the pause and tile slot lists, then applies heart regeneration for the time since
    /// LastLogin.
    /// </summary>
    public void LoadData()
    {
        //init Social here for in get achievement and leaderboard
        NaitoSocial.getInstance().InitSocial();	
        // A null result means nothing has been saved yet. A NaitoData(0) is created, and
        // AddDefaultValue(0,0) gives it six locked slots in each slot list.
        naitoData = LoadDataFromLocal();
        if(naitoData == null)
        {
            _label = "New Data\n";
            naitoData = new NaitoData(0);
            AddDefaultValue(0,0);
        }
        
        // Pause and tile slots are rebuilt on every load instead of taken from the save. There is
        // one pause slot per Slot_PauseType, and only SoundPause and MusicPause are created with
        // true.
        naitoData.CurrentSettingSlotPause.Clear();
        naitoData.CurrentSettingSlotTile.Clear();
        foreach (Slot_PauseType @type in Enum.GetValues(typeof(Slot_PauseType)))
        {
            SlotPauseData spd = null;
            if(type == Slot_PauseType.SoundPause || type == Slot_PauseType.MusicPause){
                spd = new SlotPauseData(@type,true);
            }else{
                spd = new SlotPauseData(@type,false);
            }
            naitoData.CurrentSettingSlotPause.Add(spd);
        }

        // One tile slot per Slot_TilesType, except None.
        foreach (Slot_TilesType @type in Enum.GetValues(typeof(Slot_TilesType)))
        {
            if(type == Slot_TilesType.None)
                continue;

            SlotTileData std = new SlotTileData(@type);
            naitoData.CurrentSettingSlotTile.Add(std);
        }



        _label += "Refresh Login...\n";
        // Must run after the record exists, because it may add hearts and save.
        this.RefreshLogin();
        
        NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load Naito Data..",0.1f));
        // Starts the HUD counter once hearts and LastLogin are current.
        ZenvirixNaitoManager.Instance.eventManager.HUDCamera.SetupCounterTime();
    }

    /// <summary>
    /// Handler for the "ProcessAchievement" notification. It does nothing unless NaitoSocial
    /// reports the player signed in. The win, star, kill and tile achievements are checked only
    /// when the level data shows a main goal success, while the hero and currency achievements are
    /// checked on every call. Each check skips keys already in ListAchievement.
    /// </summary>
    void ProcessAchievement(Notification data){
        if(NaitoSocial.getInstance().IsAuthenticated()){
            CurrentDataLevel cdl = (CurrentDataLevel) data.data;

            if(cdl != null && cdl.MainGoalSuccess){
                AchievementWinStage("YOUR_ACHIEVEMENT_ID_01",5f,true,10);
                AchievementWinStage("YOUR_ACHIEVEMENT_ID_02",5f,true,25);
                AchievementWinStage("YOUR_ACHIEVEMENT_ID_03",5f,true,100);
                AchievementGetStar("YOUR_ACHIEVEMENT_ID_04",5f,5);
                AchievementGetStar("YOUR_ACHIEVEMENT_ID_05",5f,50);
                AchievementGetStar("YOUR_ACHIEVEMENT_ID_06",5f,500);
                AchievementKillMonster("YOUR_ACHIEVEMENT_ID_07",5f,"",75);
                AchievementKillMonster("YOUR_ACHIEVEMENT_ID_08",5f,"",150);
                AchievementKillMonster("YOUR_ACHIEVEMENT_ID_09",5f,"",300);
                AchievementMatchTile("YOUR_ACHIEVEMENT_ID_10",5f,Slot_TilesType.Sun,800);
                AchievementMatchTile("YOUR_ACHIEVEMENT_ID_11",5f,Slot_TilesType.Star,800);
                AchievementMatchTile("YOUR_ACHIEVEMENT_ID_12",5f,Slot_TilesType.Moon,800);
                AchievementKillMonster("YOUR_ACHIEVEMENT_ID_13",5f,"Monster_1",100);
                AchievementKillMonster("YOUR_ACHIEVEMENT_ID_14",5f,"Monster_4",200);
                AchievementKillMonster("YOUR_ACHIEVEMENT_ID_15",5f,"Monster_5",300);
                AchievementKillMonster("YOUR_ACHIEVEMENT_ID_16",5f,"Monster_9",400);
                AchievementKillMonster("YOUR_ACHIEVEMENT_ID_17",5f,"Monster_6",500);
            }

            AchievementGetHero("YOUR_ACHIEVEMENT_ID_18",5f,false,"",20);
            AchievementGetHero("YOUR_ACHIEVEMENT_ID_19",5f,true,"1102",1);
            AchievementGetHero("YOUR_ACHIEVEMENT_ID_20",5f,true,"1101",1);
            AchievementGetHero("YOUR_ACHIEVEMENT_ID_21",5f,true,"1103",1);
            AchievementGetHero("YOUR_ACHIEVEMENT_ID_22",5f,true,"1104",1);
            AchievementGetHero("YOUR_ACHIEVEMENT_ID_23",5f,true,"1106",1);
            AchievementGetHero("YOUR_ACHIEVEMENT_ID_24",5f,true,"1107",1);
            AchievementGetHero("YOUR_ACHIEVEMENT_ID_25",5f,true,"",6);

            AchievementCoinGems("YOUR_ACHIEVEMENT_ID_26",5f,true,false,5000);
            AchievementCoinGems("YOUR_ACHIEVEMENT_ID_27",5f,true,false,10000);
            AchievementCoinGems("YOUR_ACHIEVEMENT_ID_28",5f,true,false,30000);
            AchievementCoinGems("YOUR_ACHIEVEMENT_ID_29",5f,false,false,50);

            AchievementCoinGems("YOUR_ACHIEVEMENT_ID_30",5f,true,true,30000);
            // Android saves the whole record, and other platforms save only the achievement list.
            if(Application.platform == RuntimePlatform.Android){
                SaveDataToLocal();
            }else{
                SaveNaitoDataAchievements();
            }
        }
    }

    /// <summary>
    /// With isUsed false, compares the current coin or gem balance with totalGet. With isUsed true,
    /// sums TotalValue over all transactions in the chosen currency. Example: coin transactions of
    /// 100 and 250 and a gem transaction of 3 give 350 for a coin check. The key joins
    /// ListAchievement only in the ReportProgress callback on success, so an unsuccessful report is
    /// tried again on the next notification.
    /// </summary>
    void AchievementCoinGems(string keyAchievement, float pointValue, bool isCoin, bool isUsed, int totalGet){
        if(!naitoData.ListAchievement.Contains(keyAchievement)){
            if(!isUsed){
                bool getAchievement = false;
                if(isCoin){
                    getAchievement = CurrentCoins >= totalGet;
                }else{
                    getAchievement = CurrentGems >= totalGet;
                }

                if(getAchievement){
                    Social.ReportProgress (keyAchievement, pointValue, (bool success) => {
                        if (success) {
                            naitoData.ListAchievement.Add(keyAchievement);
                        }
                    });
                }
            }else{
                // The "%" argument queries every transaction record.
                List<CurrentDataTransactions> listTrans = SettingCollections.getInstance().ListCurrentDataTransactions("%");
                // With no transactions there is no report, whatever totalGet is.
                if(listTrans.Count > 0){
                    int totalUsed = 0;
                    foreach (CurrentDataTransactions data in listTrans) {
                        if(data.Currency == (isCoin ? Currency.Coins : Currency.Gems)){
                            totalUsed += data.TotalValue;
                        }
                    }

                    if(totalUsed >= totalGet){
                        Social.ReportProgress (keyAchievement, pointValue, (bool success) => {
                            if (success) {
                                naitoData.ListAchievement.Add(keyAchievement);
                            }
                        });
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts a match for tile type 0 to 5 in its own total: 0 cloud, 1 meteorit, 2 moon, 3 planet,
    /// 4 star, 5 sun. Any other value changes no total. The double-time and fever-coin features are
    /// told about every call, and nothing is saved here.
    /// </summary>
    public void AddMatchTile(int tileType){
        if(tileType == 0){
            naitoData.totalCloudMatch++;
        }else if(tileType == 1){
            naitoData.totalMeteoritMatch++;
        }else if(tileType == 2){
            naitoData.totalMoonMatch++;
        }else if(tileType == 3){
            naitoData.totalPlanetMatch++;
        }else if(tileType == 4){
            naitoData.totalStarMatch++;
        }else if(tileType == 5){
            naitoData.totalSunMatch++;
        }

        ZenvirixNaitoManager.Instance.puzzleManager.doubleTimeFeature.addTotalMatch();
        ZenvirixNaitoManager.Instance.puzzleManager.feverCoinTimer.AddBonusCoin();
    }

    /// <summary>
    /// Compares the running match total for the given tile type with totalMatch. A type outside the
    /// six handled here, such as None, reports nothing.
    /// </summary>
    void AchievementMatchTile(string keyAchievement, float pointValue, Slot_TilesType tileType, int totalMatch){
        if(!naitoData.ListAchievement.Contains(keyAchievement)){
            if(tileType == Slot_TilesType.Cloud){
                if(naitoData.totalCloudMatch >= totalMatch){
                    Social.ReportProgress (keyAchievement, pointValue, (bool success) => {
                        if (success) {
                            naitoData.ListAchievement.Add(keyAchievement);
                        }
                    });
                }
            }else if(tileType == Slot_TilesType.Sun){
                if(naitoData.totalSunMatch >= totalMatch){
                    Social.ReportProgress (keyAchievement, pointValue, (bool success) => {
                        if (success) {
                            naitoData.ListAchievement.Add(keyAchievement);
                        }
                    });
                }
            }else if(tileType == Slot_TilesType.Moon){
                if(naitoData.totalMoonMatch >= totalMatch){
                    Social.ReportProgress (keyAchievement, pointValue, (bool success) => {
                        if (success) {
                            naitoData.ListAchievement.Add(keyAchievement);
                        }
                    });
                }
            }else if(tileType == Slot_TilesType.Planet){
                if(naitoData.totalPlanetMatch >= totalMatch){
                    Social.ReportProgress (keyAchievement, pointValue, (bool success) => {
                        if (success) {
                            naitoData.ListAchievement.Add(keyAchievement);
                        }
                    });
                }
            }else if(tileType == Slot_TilesType.Star){
                if(naitoData.totalStarMatch >= totalMatch){
                    Social.ReportProgress (keyAchievement, pointValue, (bool success) => {
                        if (success) {
                            naitoData.ListAchievement.Add(keyAchievement);
                        }
                    });
                }
            }else if(tileType == Slot_TilesType.Meteorit){
                if(naitoData.totalMeteoritMatch >= totalMatch){
                    Social.ReportProgress (keyAchievement, pointValue, (bool success) => {
                        if (success) {
                            naitoData.ListAchievement.Add(keyAchievement);
                        }
                    });
                }
            }

        }
    }

    /// <summary>
    /// With an empty heroId, counts heroes that have buy data and are either unlocked or have an
    /// UnlockPrice of 0; with isEvolved, only those whose buy data has evolve equal to 2 count.
    /// With a heroId, counts unlocked heroes with exactly that Id, so totalGet 1 means that hero is
    /// unlocked. Example: an empty id, isEvolved true and totalGet 6 need six such heroes with
    /// evolve 2.
    /// </summary>
    void AchievementGetHero(string keyAchievement, float pointValue, bool isEvolved, string heroId, int totalGet){
        if(!naitoData.ListAchievement.Contains(keyAchievement)){
            int heroReceived = 0;
            // An empty hero list means no report, even for a hero-specific check.
            List<CurrentDataHero> listHero = SettingCollections.getInstance().ListCurrentHero("%");
            if(listHero.Count > 0){
                foreach (CurrentDataHero cdh in listHero) {
                    if(heroId.Equals("")){
                        HeroBuyData heh = DataBuyCollections.getInstance().getHeroBuyDataByRefId(cdh.Id);
                        if( (heh != null && cdh.IsLocked == false) || (heh != null && heh.UnlockPrice == 0)){
                            if(isEvolved == true){
                                if(heh.evolve == 2)
                                    heroReceived++;
                            }else{
                                heroReceived++;
                            }
                        }
                    }else{
                        if(cdh.IsLocked == false && cdh.Id.Equals(heroId)){
                            heroReceived++;
                        }
                    }
                }

                if(heroReceived >= totalGet){
                    Social.ReportProgress (keyAchievement, pointValue, (bool success) => {
                        if (success) {
                            naitoData.ListAchievement.Add(keyAchievement);
                        }
                    });
                }
            }
        }
    }

    /// <summary>
    /// Compares the number of won war or puzzle levels, from CurrentWinningWar or
    /// CurrentWinningPuzzle, with totalWin.
    /// </summary>
    void AchievementWinStage(string keyAchievement, float pointValue, bool isWar, int totalWin){
        if(!naitoData.ListAchievement.Contains(keyAchievement)){
            bool getAchievement = false;
            if(isWar){
                getAchievement = CurrentWinningWar >= totalWin;
            }else{
                getAchievement = CurrentWinningPuzzle >= totalWin;
            }

            if(getAchievement){
                Social.ReportProgress (keyAchievement, pointValue, (bool success) => {
                    if (success) {
                        naitoData.ListAchievement.Add(keyAchievement);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Uses CurrentStar, which counts mini goals over every level whose main goal succeeded.
    /// </summary>
    void AchievementGetStar(string keyAchievement, float pointValue, int totalStar){
        if(!naitoData.ListAchievement.Contains(keyAchievement)){
            if(CurrentStar >= totalStar){
                Social.ReportProgress (keyAchievement, pointValue, (bool success) => {
                    if (success) {
                        naitoData.ListAchievement.Add(keyAchievement);
                    }
                });
            }
        }
    }

    /// <summary>
    /// With an empty monsterId, sums Kill over every monster record. Otherwise uses that one
    /// monster's count, and a monster without a record reports nothing.
    /// </summary>
    void AchievementKillMonster(string keyAchievement, float pointValue, string monsterId, int totalKill){
        if(!naitoData.ListAchievement.Contains(keyAchievement)){
            if(monsterId.Equals("")){
                int totalKilled = 0;
                // The "%" argument lists every monster record, so this total covers all kinds.
                List<CurrentDataMonster> listMonster = SettingCollections.getInstance().ListCurrentMonster("%");
                foreach (CurrentDataMonster cdm in listMonster) {
                    totalKilled += cdm.Kill;
                }

                if(totalKilled >= totalKill){
                    Social.ReportProgress (keyAchievement, pointValue, (bool success) => {
                        if (success) {
                            naitoData.ListAchievement.Add(keyAchievement);
                        }
                    });
                }
            }else{
                CurrentDataMonster cdm = SettingCollections.getInstance().getCurrentMonster(monsterId);
                if(cdm != null && cdm.Kill >= totalKill){
                    Social.ReportProgress (keyAchievement, pointValue, (bool success) => {
                        if (success) {
                            naitoData.ListAchievement.Add(keyAchievement);
                        }
                    });
                }
            }
        }
    }

    /// <summary>
    /// Handler for the "PostScoreToGPG" notification; its data is cast to ScorePostData. The Social
    /// post needs a signed-in player, and the Facebook post runs on its own whenever FB is
    /// initialized and logged in.
    /// </summary>
    void PostScoreToGPG(Notification data){
        if(NaitoSocial.getInstance().IsAuthenticated()){
            ScorePostData spd = (ScorePostData) data.data;
            if(spd.CurrentLevelType == Level_Type.NORMAL){
                // CurrentLevel is 1-based, so level 1 uses index 0. HIDDEN levels use the separate
                // hidden leaderboard array, and other level types are not sent to Social.
                Social.ReportScore (spd.Score, NaitoGlobalSettings.LeaderboardBasedOnLevel[spd.CurrentLevel-1], (bool success) => {});
            }else if(spd.CurrentLevelType == Level_Type.HIDDEN){
                Social.ReportScore (spd.Score, NaitoGlobalSettings.LeaderboardBasedOnLevelHidden[spd.CurrentLevel-1], (bool success) => {});
            }
        }

        if(FB.IsInitialized && FB.IsLoggedIn){
            ScorePostData spd = (ScorePostData)data.data;
            // The stored image URL is un-escaped before it is passed on. The callback only prints
            // the outcome.
            ZenvirixNaitoManager.Instance.eventManager.PostScore(FB.UserId,SceneProperties.userIdFacebook,WWW.UnEscapeURL(SceneProperties.imageURLFacebook),""+spd.CurrentLevel,spd.CurrentLevelType,""+spd.Score,(success,resultString)=>{
                print("::: postScore : "+success+" - "+ resultString);
            });
        }
    }

    /// <summary>
    /// Navigator types without a branch here count as unlocked.
    /// </summary>
    public bool NavigatorLocked(Navigator_Type pType){
        if(pType == Navigator_Type.LEVEL){
            return naitoData.LevelRoomLocked;
        }else if(pType == Navigator_Type.ITEM){
            return naitoData.ItemRoomLocked;
        }else if(pType == Navigator_Type.ATTACKER){
            return naitoData.HeroRoomLocked;
        }else if(pType == Navigator_Type.DEFENDER){
            return naitoData.DefenderRoomLocked;
        }else if(pType == Navigator_Type.GENERAL){
            return naitoData.GeneralRoomLocked;
        }
        return false;
    }

    /// <summary>
    /// Ids map as 1 level, 2 item, 3 hero, 4 defender, 5 general. Any other id does nothing, and
    /// nothing is saved here.
    /// </summary>
    public void UnlockNavigator(int pId){

        if(pId == 3){
            naitoData.HeroRoomLocked = false;
        }else if(pId == 4){
            naitoData.DefenderRoomLocked = false;
        }else if(pId == 5){
            naitoData.GeneralRoomLocked = false;
        }else if(pId == 2){
            naitoData.ItemRoomLocked = false;
        }else if(pId == 1){
            naitoData.LevelRoomLocked = false;
        }

    }

    /// <summary>
    /// Queries every level with Level_Type.NONE and counts WAR levels with a main goal success. The
    /// query runs again on each read.
    /// </summary>
    public int CurrentWinningWar{
        get{
            int totalWin = 0;
            List<CurrentDataLevel> listLevel = SettingCollections.getInstance().ListCurrentLevel("%",Level_Type.NONE);
            foreach (CurrentDataLevel cdl in listLevel) {
                if(cdl.LevelType == Sys_LevelType.WAR && cdl.MainGoalSuccess){
                    totalWin++;
                }
            }
            return totalWin;
        }
    }

    /// <summary>
    /// Runs the same query and counts PUZZLE levels instead.
    /// </summary>
    public int CurrentWinningPuzzle{
        get{
            int totalWin = 0;
            List<CurrentDataLevel> listLevel = SettingCollections.getInstance().ListCurrentLevel("%",Level_Type.NONE);
            foreach (CurrentDataLevel cdl in listLevel) {
                if(cdl.LevelType == Sys_LevelType.PUZZLE && cdl.MainGoalSuccess){
                    totalWin++;
                }
            }
            return totalWin;
        }
    }

    /// <summary>
    /// Gives up to three stars per level, one per mini goal, counted only when the main goal
    /// succeeded. Example: a won level with mini goals 1 and 3, plus a lost level with all three,
    /// give 2.
    /// </summary>
    public int CurrentStar{
        get{
            int star = 0;

            List<CurrentDataLevel> listLevel = SettingCollections.getInstance().ListCurrentLevel("%",Level_Type.NONE);
            foreach (CurrentDataLevel cdl in listLevel) {
                if(cdl.MainGoalSuccess){
                    if(cdl.MiniGoal1Success){
                        star++;
                    }

                    if(cdl.MiniGoal2Success){
                        star++;
                    }

                    if(cdl.MiniGoal3Success){
                        star++;
                    }
                }
            }
            return star;
        }

    }

    public int CurrentGems{
        get{ 
            return naitoData.CurrentGems;
        }
    }

    public int CurrentCoins{
        get{ 
            return naitoData.CurrentCoin;
        }
    }

    /// <summary>
    /// Returns the stored tick count as a float; NaitoLastLogin gives the same value as a long.
    /// </summary>
    public float LastLogin{
        get{
            return naitoData.LastLogin;
        }
    }

    /// <summary>
    /// Hearts are the energy that UseOneHeart and CalculateHearts compare against 5.
    /// </summary>
    public int CurrentHearts{
        get{
            return naitoData.CurrentHeart;
        }
    }

    /// <summary>
    /// Reads the owned item for the slot's buy id, stores a new record one lower under "Item_"+id
    /// and marks it unlocked. The lowered record is stored even when it reaches 0. The return value
    /// is null once the quantity is 0 or less, so a caller can clear the slot. Example: a quantity
    /// of 1 stores 0 and returns null.
    /// </summary>
    public CurrentDataItem UseItem(SlotItemMenu menuSelected){
        CurrentDataItem cdi = SettingCollections.getInstance().getCurrentItem(menuSelected.ItemData.BuyData.Id);
        
        cdi = new CurrentDataItem(cdi.Id,(cdi.Quantity - 1));
        cdi.IsLocked = false;
        SettingCollections.getInstance().AddResultData<CurrentDataItem>("Item_"+cdi.Id,cdi);

        if(cdi.Quantity <= 0){
            return null;
        }else{
            return cdi;
        }
    }

    /// <summary>
    /// When hearts were full, regeneration restarts at this moment, since CalculateHearts measures
    /// from LastLogin.
    /// </summary>
    public void UseOneHeart(){
        if(naitoData.CurrentHeart >= 5){
            naitoData.LastLogin = DateTime.Now.Ticks;
            ZenvirixNaitoManager.Instance.eventManager.HUDCamera.SetupCounterTime();
        }
        naitoData.CurrentHeart--;

        DateTime oldDate = new DateTime(naitoData.LastLogin);
        DateTime newDate = DateTime.Now;

        TimeSpan ts = newDate.Subtract(oldDate);
        // Counts 10 seconds per missing heart, minus the seconds part of the time since LastLogin.
        // Example: 5 hearts drop to 4 and the clock was just reset, so 10 − 0 gives 10, and the
        // notification below gets 20.
        int compensateTime = ((5 - CurrentHearts) * 10) - ts.Seconds;

        // The pending notification is cancelled before the new one is scheduled, so only one is
        // pending. This runs only after scene setup and with notifications switched on.
        if(SceneProperties.InitSetup){
            if(ZenvirixNaitoManager.Instance.dataManager.NotificationActive){
                ZenvirixLibs.getInstance().CancelNotification();
                SceneProperties.isNotification = true;
                ZenvirixLibs.getInstance().LocalNotification("Full Recover Energy","Naito Battle Clash","your energy is full",compensateTime+10);
            }
        }
        
        if(Application.platform == RuntimePlatform.Android){
            SaveData();
        }else{
            SaveNaitoDataProperty();
        }
    }

    /// <summary>
    /// Also resets LastLogin, so the next regenerated heart is counted from now.
    /// </summary>
    public void AddOneHeart(){
        naitoData.CurrentHeart++;
        DateTime newDate = DateTime.Now;
        naitoData.LastLogin = newDate.Ticks;
        
        if(Application.platform == RuntimePlatform.Android){
            SaveData();
        }else{
            SaveNaitoDataProperty();
        }
    }

    /// <summary>
    /// These four apply the amount as given with no bound. Each change is saved at once: the whole
    /// record on Android, the property save elsewhere.
    /// </summary>
    public void UseGems(int gemsUsed){
        naitoData.CurrentGems -= gemsUsed;

        if(Application.platform == RuntimePlatform.Android){
            SaveData();
        }else{
            SaveNaitoDataProperty();
        }
    }

    public void AddCoin(int coinAdded){
        naitoData.CurrentCoin += coinAdded;

        if(Application.platform == RuntimePlatform.Android){
            SaveData();
        }else{
            SaveNaitoDataProperty();
        }
    }

    public void AddGems(int gemsAdded){
        naitoData.CurrentGems += gemsAdded;

        if(Application.platform == RuntimePlatform.Android){
            SaveData();
        }else{
            SaveNaitoDataProperty();
        }
    }

    public void SubstractCoin(int coinAdded){
        naitoData.CurrentCoin -= coinAdded;

        if(Application.platform == RuntimePlatform.Android){
            SaveData();
        }else{
            SaveNaitoDataProperty();
        }
    }

    public long NaitoLastLogin{
        get{
            return naitoData.LastLogin;
        }
    }

    /// <summary>
    /// A LastLogin of 0 marks a new record, which gets 5 hearts with the clock starting now.
    /// Otherwise the whole elapsed time, in total seconds, goes to CalculateHearts.
    /// </summary>
    private void RefreshLogin()
    {
        if(naitoData.LastLogin == 0)
        {
            naitoData.LastLogin = System.DateTime.Now.Ticks;
            naitoData.CurrentHeart = 5;
            return;
        }

        DateTime oldDate = new DateTime(naitoData.LastLogin);
        DateTime newDate = System.DateTime.Now;

        TimeSpan ts = newDate.Subtract(oldDate);
        CalculateHearts((int) ts.TotalSeconds);
    }

    /// <summary>
    /// Adds one heart per full 10 seconds, by integer division. Example: 35 seconds give 3 hearts,
    /// and LastLogin is then reset to now, so the leftover 5 seconds are not carried over. Under 10
    /// seconds nothing changes and LastLogin keeps counting from its old value.
    /// </summary>
    public void CalculateHearts(int seconds){
        int totalAdd = (int) seconds/10;
        
        if(totalAdd > 0){
            // The pending notification is cancelled only when this step moves hearts from below 5
            // to 5 or more. In that case, on the menu screen, a toast is also shown.
            if(naitoData.CurrentHeart < 5 && (naitoData.CurrentHeart + totalAdd) >= 5){
                ZenvirixLibs.getInstance().CancelNotification();
                SceneProperties.isNotification = false;
                if(ZenvirixNaitoManager.Instance.CurrentScreen == Sys_ActiveScreen.MENU){
                    ZenvirixLibs.getInstance().ToastMessage("Your energy is full now");
                }
            }

            naitoData.CurrentHeart += totalAdd;
            naitoData.LastLogin = System.DateTime.Now.Ticks;

            if(Application.platform == RuntimePlatform.Android){
                SaveDataToLocal();
            }else{
                SaveNaitoDataProperty();
            }
        }
    }

    /// <summary>
    /// Raises a general upgrade by one level, starting at 1 when no record exists, and stores the
    /// new record under "General_"+id. Nothing in naitoData changes, and no platform branch applies
    /// here.
    /// </summary>
    public void IncrementSlotGeneral(int id)
    {
        string refKey = "General_"+id;
        CurrentDataGeneral cdg = SettingCollections.getInstance().getCurrentGeneral(id.ToString());

        if(cdg == null){
            cdg = new CurrentDataGeneral(id.ToString(),1);
        }else{
            cdg = new CurrentDataGeneral(id.ToString(),(cdg.CurrentLevel+1));
        }

        SettingCollections.getInstance().AddResultData<CurrentDataGeneral>(refKey,cdg);
    }

    /// <summary>
    /// Overwrites one slot by list position and saves that slot list. Attacker data is cloned
    /// first, while item and defender data are stored as the given object. An index outside the
    /// list throws ArgumentOutOfRangeException, and any other SlotData subtype is ignored.
    /// </summary>
    public void ReplaceData(int pIndex, SlotData pData)
    {
        if(pData is SlotAttackerData){
            SlotAttackerData sad = (SlotAttackerData) pData;
            naitoData.CurrentSettingSlotAttacker[pIndex] = (SlotAttackerData) sad.Clone();
            if(Application.platform == RuntimePlatform.Android){
                SaveData();
            }else{
                SaveNaitoDataAttackerSlots();
            }
        }else if(pData is SlotItemData){
            SlotItemData sid = (SlotItemData) pData;
            naitoData.CurrentSettingSlotItem[pIndex] = sid;
            if(Application.platform == RuntimePlatform.Android){
                SaveData();
            }else{
                SaveNaitoDataItemSlots();
            }
        }else if(pData is SlotDefenderData){
            SlotDefenderData sdd = (SlotDefenderData) pData;
            naitoData.CurrentSettingSlotDefender[pIndex] = sdd;
            if(Application.platform == RuntimePlatform.Android){
                SaveData();
            }else{
                SaveNaitoDataDefenderSlots();
            }
        }
    }

    /// <summary>
    /// Places pData in a slot, clears other slots that would duplicate it, then saves that slot
    /// list with the usual platform split.
    /// </summary>
    public void setDataList(int pIndex, SlotData pData, bool isRemovedDuplicate = false)
    {
        if(pData is SlotAttackerData){
            SlotAttackerData sad = (SlotAttackerData) pData;
            // Attacker slots are matched by their IndexSlotData, not by list position, so pIndex
            // names a slot index here.
            for (int sadIndex=0; sadIndex < naitoData.CurrentSettingSlotAttacker.Count; sadIndex++)
            {
                SlotAttackerData currSad = naitoData.CurrentSettingSlotAttacker[sadIndex];
                if(pIndex == currSad.IndexSlotData){
                    naitoData.CurrentSettingSlotAttacker[sadIndex] = (SlotAttackerData) sad.Clone();
                }else{
                    // For attackers, duplicates are cleared only when isRemovedDuplicate is set
                    // and the other slot is unlocked.
                    if(isRemovedDuplicate){
                        if(currSad.SlotLocked == false){
                            if(currSad.Tiles == sad.Tiles){
                                naitoData.CurrentSettingSlotAttacker[sadIndex] = (SlotAttackerData) currSad.Empty();

                            }if(currSad.Avatar == sad.Avatar){
                                // The avatar test runs whether or not the tile test matched, so an
                                // unlocked slot with the same tile or the same avatar is emptied.
                                // Example: placing a Sun-tile hero in slot 2 empties slot 4 if
                                // slot 4 holds the Sun tile or the same avatar.
                                naitoData.CurrentSettingSlotAttacker[sadIndex] = (SlotAttackerData) currSad.Empty();
                            }
                        }    
                    }
                    
                }
            }

            if(Application.platform == RuntimePlatform.Android){
                SaveData();
            }else{
                SaveNaitoDataAttackerSlots();
            }
        }else if(pData is SlotItemData){
            SlotItemData sid = (SlotItemData) pData;
            // Item slots are matched by list position, and other slots holding the same Item are
            // always cleared, whatever isRemovedDuplicate says.
            for (int sidIndex = 0; sidIndex < naitoData.CurrentSettingSlotItem.Count; sidIndex++)
            {
                SlotItemData currSid = naitoData.CurrentSettingSlotItem[sidIndex];
                if(pIndex == sidIndex){
                    naitoData.CurrentSettingSlotItem[sidIndex] = sid;
                }else{
                    if(currSid.Item == sid.Item){
                        naitoData.CurrentSettingSlotItem[sidIndex] = (SlotItemData) currSid.Empty();
                    }
                }

            }

            if(Application.platform == RuntimePlatform.Android){
                SaveData();
            }else{
                SaveNaitoDataItemSlots();
            }
        }else if(pData is SlotDefenderData){
            SlotDefenderData sdd = (SlotDefenderData) pData;
            // Defender slots also use list position and always clear other slots with the same
            // Avatar.
            for (int sddIndex = 0; sddIndex < naitoData.CurrentSettingSlotDefender.Count; sddIndex++)
            {
                SlotDefenderData currSdd = naitoData.CurrentSettingSlotDefender[sddIndex];
                if(pIndex == sddIndex){
                    naitoData.CurrentSettingSlotDefender[sddIndex] = sdd;
                }else{
                    if(currSdd.Avatar == sdd.Avatar){
                        naitoData.CurrentSettingSlotDefender[sddIndex] = (SlotDefenderData) currSdd.Empty();
                    }
                }
            }

            if(Application.platform == RuntimePlatform.Android){
                SaveData();
            }else{
                SaveNaitoDataDefenderSlots();
            }
        }
    }
    
    /// <summary>
    /// Fills the three slot lists of a new record with maxSlotNumber entries each. The first
    /// openSlotAttacker attacker slots and the first openSlotItem item slots are unlocked, and the
    /// rest are locked. LoadData passes 0 and 0, so every slot starts locked, and defender slots
    /// are always locked here. The method is static because it only appends to the static record.
    /// </summary>
    private static void AddDefaultValue(int openSlotAttacker, int openSlotItem)
    {
        //init all data for attacker slot   
        int activeSlot = 0;
        for (int i = 0; i < maxSlotNumber; i++)
        {
            SlotAttackerData sad;
            // Counts the unlocked slots handed out so far. Example: with openSlotAttacker 2, slots
            // 0 and 1 are unlocked and slots 2 to 5 are locked.
            if(activeSlot < openSlotAttacker){
                sad = new SlotAttackerData(Slot_TilesType.None,false,i,null);
                activeSlot++;
            }else{
                sad = new SlotAttackerData(Slot_TilesType.None,true,i,null);
            }

            naitoData.CurrentSettingSlotAttacker.Add(sad);
        }

        //init all data for slot item
        int activeSlot2 = 0;
        for (int i = 0; i < maxSlotNumber; i++)
        {
            SlotItemData sid;
            if(activeSlot2 < openSlotItem){
                sid = new SlotItemData(false,null);
                activeSlot2++;
            }else{
                sid = new SlotItemData(true,null);
            }

            naitoData.CurrentSettingSlotItem.Add(sid);
            // Defender slots are added inside the item loop, so both lists end up with
            // maxSlotNumber entries.
            naitoData.CurrentSettingSlotDefender.Add(new SlotDefenderData(true,null));
        }
    }
}
