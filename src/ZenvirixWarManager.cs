/*
 * Sets up and runs the war scene on enable. It builds the level result and skill lookup, finds
 * scene objects by name, creates both castles, and loads units into the two spawners. In networked
 * battles the sides are swapped on the second player. ResetWar then starts the WarRoutines and
 * WarRoutinesDay coroutines by name, which OnDisableManager stops. Both coroutines idle until
 * initFlag is set at the end of setup and stop looping once winning sets isGameOver. The shared
 * level result in SceneProperties holds the outcome.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZenvirixWarManager : AbstractZenvirixManager
{
    /// <summary>
    /// Set only as the last step of OnEnableManager, so neither coroutine acts on a half-built
    /// scene.
    /// </summary>
    private bool initFlag = false;

    /// <summary>
    /// Seconds between full command rounds in WarRoutines.
    /// </summary>
    public float refreshTime=0.1f;
    public NotificationMessage damageMessage;

    /// <summary>
    /// Phase lengths in seconds. Night is whatever remains of 180 after morning. For example, a
    /// morning of 120 leaves a night of 60.
    /// </summary>
    int MORNING_TIME;
    int NIGHT_TIME;
    /// <summary>
    /// Seconds counted in the current phase. changeDay resets it to 0.
    /// </summary>
    float currentSecondTime;
    public SpriteController[] listMonsters;

    public SpriteController[] listHero;

    public SpriteController[] listMonsterCastles;

    public AbstractItems[] skillEffectCollections;

    public SpriteController heroCastlePrefab;
    
    public GameObject effectHitPrefab;

    public GameObject effectSummonSlot;

    public GeneratorSprite[] generatorSprite;

    public AttackerDefender arrowDefender;

    public AttackerDefender mageDefender;

    public MecanicDefender mecanicDefender;

    Day dayToday;

    public Spawner EnemySpawner
    {
        get
        {
            return enemySpawner;
        }
    }
    public Spawner HeroSpawner
    {
        get
        {
            return heroSpawner;
        }
    }
    public Day CurrentDay
    {
        get
        {
            return dayToday;
        }
    }

    /// <summary>
    /// Keyed by the enum value parsed from each skill prefab's GameObject name.
    /// </summary>
    private Dictionary<Char_ItemType, AbstractItems> skillDictionary;

    /// <summary>
    /// Set by winning, cleared by ResetWar and OnEnableManager. Both coroutine loops end when it
    /// becomes true.
    /// </summary>
    private bool isGameOver;
    private Char_PlayerType whoWin;

    //Transform
    Transform parentWarGame;

    Transform backgroundWar;

    //spawner
    Spawner enemySpawner;
    Spawner heroSpawner;

    GameObject castleParent;

    //camera
    Camera warCamera;
    Transform warCameraPanel;

    //warmark
    WarMarking warMarking;

    HealthCastleController enemyHealthParent;
    HealthCastleController playerHealthParent;
    tk2dClippedSprite enemyHealthBar;
    tk2dSprite enemyCastleBar;

    SpriteController heroCastle;
    SpriteController enemyCastle;

    #region Event Win / Lose

    /// <summary>
    /// Records the outcome in the shared level result. In networked battles, player1 owns the
    /// Player side and the other player owns the Enemy side. Each client marks success only when
    /// its own side won, then sends that result as an 'L' command.
    /// </summary>
    public void winning(Char_PlayerType type)
    {
        isGameOver = true;
        whoWin = type;

        if (!SceneProperties.isBattleConnected)
        {
            if (type == Char_PlayerType.Player)
            {
                SceneProperties.currentLevelResult.MainGoalSuccess = true;
            }
            else
            {
                SceneProperties.currentLevelResult.MainGoalSuccess = false;
            }
        }
        else
        {
            if (type == Char_PlayerType.Player && NaitoSocial.getInstance().isPlayer1())
            {
                SceneProperties.currentLevelResult.MainGoalSuccess = true;
            }
            else if (type == Char_PlayerType.Enemy && !NaitoSocial.getInstance().isPlayer1())
            {
                SceneProperties.currentLevelResult.MainGoalSuccess = true;
            }
            else
            {
                SceneProperties.currentLevelResult.MainGoalSuccess = false;
            }

            NaitoSocial.getInstance().SendCommand('L', SceneProperties.currentLevelResult.MainGoalSuccess ? "1":"0");
        }
    }

    #endregion

    public SpriteController EnemyCastle
    {
        get
        {
            return enemyCastle;
        }
    }
    public SpriteController HeroCastle
    {
        get
        {
            return heroCastle;
        }
    }
    public bool IsGameOver
    {
        get
        {
            return isGameOver;
        }
    }
    public Char_PlayerType WhoWin
    {
        get
        {
            return whoWin;
        }
    }
    public Camera WarCamera
    {
        get
        {
            return warCamera;
        }
    }
    public WarMarking WarMarking
    {
        get
        {
            return warMarking;
        }
    }
    public HealthCastleController EnemyHealthParent
    {
        get
        {
            return enemyHealthParent;
        }
    }
    public HealthCastleController PlayerHealthParent
    {
        get
        {
            return playerHealthParent;
        }
    }

    // Get Data Xml
    ZenvirixDataManager dataManager
    {
        get
        {
            return ZenvirixNaitoManager.Instance.dataManager;
        }
    }

    /// <summary>
    /// Checking the key first returns null for a type with no registered skill instead of throwing.
    /// </summary>
    public AbstractItems getSkill(Char_ItemType attackType)
    {
        if (skillDictionary.ContainsKey(attackType))
        {
            return skillDictionary[attackType];
        }
        return null;
    }

    public Transform WarCameraPanel
    {
        get
        {
            return warCameraPanel;
        }
    }

    /// <summary>
    /// The order matters: the level result is set first, castleParent and both spawners are found
    /// before the castles are created and units are loaded, and initFlag is set last. In DUMMY mode
    /// a fixed normal level is loaded and no new level result is built.
    /// </summary>
    protected override void OnEnableManager()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.Setup();

        if (NaitoGlobalSettings.DUMMY)
        {
            SceneProperties.CurrentLevel = LevelDataCollections.getInstance().getLevelData(3, Level_Type.NORMAL);
        }
        else
        {
            SceneProperties.currentLevelResult = new CurrentDataLevel(
                SceneProperties.CurrentLevel.level.ToString(),
                SceneProperties.CurrentLevel.type,
                SceneProperties.CurrentLevel.levelType,
                0,
                false,
                false,
                false,
                false,
                false,
                false
                );
        }

        skillDictionary = new Dictionary<Char_ItemType, AbstractItems>();

        foreach (AbstractItems items in skillEffectCollections)
        {
            // Each item's name must match a Char_ItemType member exactly. A mismatch makes
            // Enum.Parse throw, and two items with the same name make Add throw.
            skillDictionary.Add((Char_ItemType)System.Enum.Parse(typeof(Char_ItemType), items.name), items);
        }

        MORNING_TIME = dataManager.GetGeneralValue("9");
        // Phase changes happen when the counter exceeds the limit, so with a morning of 120 the
        // switch comes after about 121 seconds.
        NIGHT_TIME = 180 - MORNING_TIME;

        // war camera
        warCamera = GameObject.Find("WarCamera").GetComponent<Camera>();

        warMarking = GameObject.Find("WarMark").GetComponent<WarMarking>();
        

        warCameraPanel = warCamera.transform.FindChild("MiddlePanel").transform;

        // parent spawner
        parentWarGame = GameObject.Find("WarGame").transform;

        // Both castles are parented under this object, so it must exist before CreateHeroCastle
        // and CreateEnemyCastle run.
        castleParent = parentWarGame.FindChild("Foreground").FindChild("Castle").gameObject;

        enemySpawner = parentWarGame.FindChild("Foreground").Find("EnemySpawner").GetComponent<Spawner>();

        heroSpawner = parentWarGame.FindChild("Foreground").Find("HeroSpawner").GetComponent<Spawner>();

        playerHealthParent = GameObject.Find("War - PlayerHealthCastle").GetComponent<HealthCastleController>();
        enemyHealthParent = GameObject.Find("War - EnemyHealthCastle").GetComponent<HealthCastleController>();

        backgroundWar = parentWarGame.FindChild("Background");

        CreateHeroCastle();

        CreateEnemyCastle();

        isGameOver = false;

        if (!SceneProperties.isBattleConnected)
        {
            // A level with a spawn maximum of 0 is given 20 instead.
            if (SceneProperties.CurrentLevel.SpawnMonsters.max == 0)
            {
                SceneProperties.CurrentLevel.SpawnMonsters.max = 20;
            }

            // add enemy hero
            HeroSpawner.LoadCreature(listHero, null);

            EnemySpawner.LoadCreature(listMonsters, SceneProperties.CurrentLevel.PuzzleMonsterData);

            if (SceneProperties.CurrentLevel.SpawnMonsters.automatic)
            {
                ZenvirixNaitoManager.Instance.warManager.EnemySpawner.SpawnSchedullerAutomatically(SceneProperties.CurrentLevel.SpawnMonsters.delayTime, SceneProperties.CurrentLevel.SpawnMonsters.spawnTime);
            }
            else
            {
                ZenvirixNaitoManager.Instance.warManager.EnemySpawner.SpawnSchedullerManually();
            }
        }
        else
        {
            // Both sides load from listHero. The local player's units come from local data, and
            // the opponent's come from SceneProperties.enemySetting. Player1 owns the hero
            // spawner, and the other player owns the enemy spawner.
            if (NaitoSocial.getInstance().isPlayer1())
            {
                // add enemy hero
                HeroSpawner.LoadCreature(listHero, null);
                EnemySpawner.LoadCreatureOtherPlayer(listHero, SceneProperties.enemySetting);
            }
            else
            {
                HeroSpawner.LoadCreatureOtherPlayer(listHero, SceneProperties.enemySetting);
                EnemySpawner.LoadCreature(listHero, null);
            }
        }

        foreach (GeneratorSprite sprite in generatorSprite)
        {
            sprite.Generate();
        }
        
        if (!SceneProperties.isBattleConnected)
        {
            // The archer defender needs only a record for "5001". The mage also needs its record
            // to be unlocked. A defender that fails these checks is deactivated, which later stops
            // ResetWar from scheduling it.
            CurrentDataDefender steelDefender = SettingCollections.getInstance().getCurrentDefender("5001");
            if (steelDefender != null)
            {
                NaitoObject steelTeltaria = ParseXMLCollections.getInstance(XML_Type.DEFENDER).getTeltariaObject("ArcherDef", Char_PlayerType.Player, Char_ObjectCharacterType.Defender);
                arrowDefender.Setup(steelTeltaria);
            }
            else
            {
                arrowDefender.gameObject.SetActive(false);
            }


            CurrentDataDefender mageDef = SettingCollections.getInstance().getCurrentDefender("5002");
            if (mageDef != null && !mageDef.IsLocked)
            {

                NaitoObject mageTeltaria = ParseXMLCollections.getInstance(XML_Type.DEFENDER).getTeltariaObject("MageDef", Char_PlayerType.Player, Char_ObjectCharacterType.Defender);
                mageDefender.Setup(mageTeltaria);
            }
            else
            {
                mageDefender.gameObject.SetActive(false);
            }

        }
        else
        {
            // In networked battles the defenders are left untouched, and this object subscribes to
            // the "SummonHeroInNetwork" notification, which matches the name of the handler at the
            // end of the class.
            NotificationCenter.DefaultCenter().AddObserver(this.gameObject, "SummonHeroInNetwork");
        }

        initFlag = true;
    }

    protected override void OnDisableManager()
    {
        // Stopping by string only affects coroutines started by string, which is how ResetWar
        // starts both of them.
        StopCoroutine("WarRoutines");
        StopCoroutine("WarRoutinesDay");
    }

    /// <summary>
    /// Counts seconds and swaps day and night. Only WAR levels advance the clock; on other levels
    /// this loop waits one frame at a time.
    /// </summary>
    public IEnumerator WarRoutinesDay()
    {
        while (!IsGameOver)
        {
            // On a non-WAR level, or before setup ends, each pass only waits one frame, so the day
            // never changes.
            if (initFlag && SceneProperties.CurrentLevel != null && SceneProperties.CurrentLevel.type == Sys_LevelType.WAR)
            {
                yield return new WaitForSeconds(1);

                currentSecondTime++;

                if (dayToday == Day.MORNING)
                {
                    if (currentSecondTime > MORNING_TIME)
                    {
                        changeDay(Day.NIGHT);
                        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.NIGHT_FX);
                    }
                }
                else
                {
                    if (currentSecondTime > NIGHT_TIME)
                    {
                        changeDay(Day.MORNING);
                        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.MORNING_FX);
                    }
                }

                // The extra frame after each one-second tick makes each counted second slightly
                // longer than a real second.
                yield return null;
            }
            else
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Each loop starts one command coroutine per unit, one frame apart, then both castles, then
    /// waits refreshTime. Once the game is over, every unit is removed. The loop waits one frame
    /// at a time until initFlag is set.
    /// </summary>
    public IEnumerator WarRoutines()
    {
        while (!IsGameOver)
        {
            if (initFlag)
            {
                // Count is read again on every pass, so units added or removed during the
                // one-frame yields are picked up.
                for (int i = 0; i < enemySpawner.listSprites.Count; i++)
                {
                    SpriteController spriteObj = enemySpawner.listSprites[i];
                    StartCoroutine(spriteObj.SpriteCommand());
                    yield return null;
                }

                for (int i = 0; i < heroSpawner.listSprites.Count; i++)
                {
                    SpriteController spriteObj = heroSpawner.listSprites[i];
                    StartCoroutine(spriteObj.SpriteCommand());
                    yield return null;
                }

                // Castles are checked for null because either one may be missing when a round
                // starts.
                if (heroCastle != null)
                {
                    StartCoroutine(heroCastle.SpriteCommand());
                }
                yield return null;

                if (enemyCastle != null)
                {
                    StartCoroutine(enemyCastle.SpriteCommand());
                }
                
                yield return new WaitForSeconds(refreshTime);
            }
            else
            {
                yield return null;
            }
        }

        // After game over, every unit on both sides gets a removal coroutine, started one frame
        // apart.
        for (int i = 0; i < enemySpawner.listSprites.Count; i++)
        {
            SpriteController spriteObj = enemySpawner.listSprites[i];
            StartCoroutine(spriteObj.RemoveSprite());
            yield return null;
        }

        for (int i = 0; i < heroSpawner.listSprites.Count; i++)
        {
            SpriteController spriteObj = heroSpawner.listSprites[i];
            StartCoroutine(spriteObj.RemoveSprite());
            yield return null;
        }
    }

    /// <summary>
    /// Clones the prefab and copies its scale and world position. When the prefab has an
    /// effectHitOverride, that override is written into the caller's data object before Init, so
    /// the caller sees the change.
    /// </summary>
    public AbstractItems CreateItem(AbstractItems pItem, int sortOrder, AbstractItemData data)
    {
        AbstractItems skill = (AbstractItems)Object.Instantiate(pItem);

        skill.transform.localScale = pItem.transform.localScale;
        skill.transform.position = pItem.transform.position;

        if (skill.WeaponSprite != null)
        {
            skill.WeaponSprite.SortingOrder = sortOrder;
        }
        
        skill.transform.name = "SkillItem";

        if (pItem.effectHitOverride != null)
        {
            data.EffectHit = pItem.effectHitOverride;
        }

        skill.Init(data);

        return skill;
    }

    /// <summary>
    /// When more targets exist than requested, random mode picks indices with replacement, so the
    /// same target can appear more than once. Otherwise the list is sorted with the targets' own
    /// ordering and the first totalTarget are taken. For example, with 5 targets and totalTarget 3,
    /// random mode could return targets 1, 4 and 1. When there are at most totalTarget targets, all
    /// of them are returned.
    /// </summary>
    public List<BodyCheckController> getRandomTarget(Char_PlayerType playerType, int totalTarget, bool random)
    {
        List<BodyCheckController> filterTargets = new List<BodyCheckController>();

        List<BodyCheckController> allTargets;
        if (playerType == Char_PlayerType.Player)
        {
            allTargets = heroSpawner.GetAllTarget();
        }
        else
        {
            allTargets = enemySpawner.GetAllTarget();
        }


        if (allTargets.Count > totalTarget)
        {
            if (random)
            {
                for (int i = 0; i < totalTarget; i++)
                {
                    int randomTarget = Random.Range(0, allTargets.Count);
                    filterTargets.Add(allTargets[randomTarget]);
                }
            }
            else
            {
                // Sort relies on BodyCheckController's comparison, and it reorders the list that
                // GetAllTarget returned.
                allTargets.Sort();
                for (int i = 0; i < totalTarget; i++)
                {
                    filterTargets.Add(allTargets[i]);
                }
            }
        }
        else
        {
            filterTargets.AddRange(allTargets);
        }

        return filterTargets;
    }

    /// <summary>
    /// Clears the outcome and rebuilds the hero castle only if it is missing, while the enemy
    /// castle is reset in place. The coroutines are started by string name so OnDisableManager can
    /// stop them. Only defenders still active after setup get their schedules started.
    /// </summary>
    public void ResetWar()
    {
        //win / lose
        isGameOver = false;
        whoWin = Char_PlayerType.None;

        //hero castle;
        CreateHeroCastle();
        enemyCastle.ResetCastle();

        ZenvirixNaitoManager.Instance.warManager.StartCoroutine("WarRoutines");
        ZenvirixNaitoManager.Instance.warManager.StartCoroutine("WarRoutinesDay");

        //start defender
        if (ZenvirixNaitoManager.Instance.warManager.arrowDefender.gameObject.activeSelf)
        {
            ZenvirixNaitoManager.Instance.warManager.arrowDefender.RunSchedule();
        }

        if (ZenvirixNaitoManager.Instance.warManager.mageDefender.gameObject.activeSelf)
        {
            ZenvirixNaitoManager.Instance.warManager.mageDefender.RunSchedule();
        }

        if(ZenvirixNaitoManager.Instance.warManager.mecanicDefender.gameObject.activeSelf)
        {
            ZenvirixNaitoManager.Instance.warManager.mecanicDefender.RunSchedule();
        }
    }

    void CreateHeroCastle()
    {
        // Unity's null check is also true for a destroyed castle, so a castle lost in the last
        // round is rebuilt here.
        if (heroCastle == null)
        {
            heroCastle = Object.Instantiate(heroCastlePrefab) as SpriteController;
            // Building data is looked up by the prefab's GameObject name, so that name must match
            // an entry in the building XML.
            NaitoObject data = ParseXMLCollections.getInstance(XML_Type.BUILDING).getTeltariaObject(heroCastlePrefab.gameObject.name, Char_ObjectCharacterType.Building);
            heroCastle.transform.parent = castleParent.transform;
            heroCastle.transform.localPosition = heroCastlePrefab.transform.localPosition;
            heroCastle.Setup(data);

            if(!SceneProperties.isBattleConnected)
            {
                CurrentDataDefender mecanicDef = SettingCollections.getInstance().getCurrentDefender("5003");
                // The mechanic defender is bound to this castle's building attributes only in
                // single-player and only when record "5003" exists and is unlocked.
                if (mecanicDef != null && !mecanicDef.IsLocked)
                {
                    mecanicDefender.Setup(data, (BuildingAttributeController)heroCastle.AttributesChild);
                }
                else
                {
                    mecanicDefender.gameObject.SetActive(false);
                }
            }

        }
    }
    void CreateEnemyCastle()
    {
        if (enemyCastle == null)
        {
            SpriteController modelCastle = null;
            NaitoObject data;

            if (!SceneProperties.isBattleConnected)
            {
                // The castle prefab is the entry in listMonsterCastles whose name equals the level
                // castle's Avatar.
                data = ParseXMLCollections.getInstance(XML_Type.BUILDING).getMonsterObjectById(SceneProperties.CurrentLevel.castleId, Char_ObjectCharacterType.Building);

                foreach (SpriteController controller in listMonsterCastles)
                {
                    if (controller.name == data.Avatar)
                    {
                        modelCastle = controller;
                        break;
                    }
                }

                enemyCastle = Object.Instantiate(modelCastle) as SpriteController;
            }
            else
            {
                // Networked battles always use listMonsterCastles[4] as the model, with data built
                // from the hero castle prefab's name for the Enemy side.
                enemyCastle = Object.Instantiate(listMonsterCastles[4]) as SpriteController;
                modelCastle = listMonsterCastles[4];
                data = ParseXMLCollections.getInstance(XML_Type.BUILDING).getTeltariaObject(heroCastlePrefab.gameObject.name, Char_ObjectCharacterType.Building, Char_PlayerType.Enemy);
            }

            enemyCastle.transform.parent = castleParent.transform;
            enemyCastle.transform.localPosition = modelCastle.transform.localPosition;
            enemyCastle.Setup(data);

        }
    }

    /// <summary>
    /// The unit limit comes from general setting "10" and is checked against the local player's
    /// side: the hero spawner for single-player or player1, the enemy spawner for the other player.
    /// For example, with a limit of 8, an eighth unit already on the field blocks another summon.
    /// </summary>
    public bool ValidateSummon()
    {

        if (!SceneProperties.isBattleConnected)
        {
            if (heroSpawner.listSprites.Count < dataManager.GetGeneralValue("10"))
            {
                return true;
            }
        }
        else
        {
            if (NaitoSocial.getInstance().isPlayer1() && heroSpawner.listSprites.Count < dataManager.GetGeneralValue("10"))
            {
                return true;
            }
            else if (!NaitoSocial.getInstance().isPlayer1() && enemySpawner.listSprites.Count < dataManager.GetGeneralValue("10"))
            {
                return true;
            }
        }

        return false;
    }

    public void changeDay(Day day)
    {
        // Calling with the current phase does nothing, so the counter is not reset and no fade
        // starts.
        if (dayToday != day)
        {
            dayToday = day;
            Color fromColor;
            Color toColor;

            // Morning fades the background from gray to white over 1 second, and night fades it
            // the opposite way.
            if (dayToday == Day.MORNING)
            {
                fromColor = Color.gray;
                toColor = Color.white;
            }
            else
            {
                fromColor = Color.white;
                toColor = Color.gray;
            }

            currentSecondTime = 0;
            StartCoroutine(ZenvirixScreenTools.ColorTransitionScreen(backgroundWar, 1f, fromColor, toColor));
        }
    }

    /// <summary>
    /// A summon received from the network is placed on the opponent's side of the local view:
    /// player1 spawns it into the enemy spawner, and the other player spawns it into the hero
    /// spawner.
    /// </summary>
    void SummonHeroInNetwork(Notification data)
    {
        string name = (string)data.data;

        if(NaitoSocial.getInstance().isPlayer1())
        {
            EnemySpawner.SpawnByName(name, Char_PlayerType.Enemy);
        }
        else
        {
            HeroSpawner.SpawnByName(name, Char_PlayerType.Player);
        }
    }
}
