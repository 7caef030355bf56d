/*
 * Keeps application-wide state in public static fields that any script can read or change, so the
 * values last across scene loads for as long as the app runs. It holds the current and last opened
 * level, ad objects and unit ids, and avatar textures and user ids for the player and battle
 * opponents. It also holds purchase collections, the selected board and piece, and a set of flags
 * and counters. Apart from the initializers, other code must assign each value before it is read.
 */
using UnityEngine;
using Fungus;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using OnePF;

public static class SceneProperties
{
    #region Variables
    /// <summary>
    /// Reference fields such as this start as null, and flags and counters start at their defaults,
    /// until other code assigns them.
    /// </summary>
    public static PuzzleLevelData CurrentLevel;
    public static CurrentDataLevel currentLevelResult;
    public static bool IsGamePlay = false;
    public static Fungus.Room LastRoom;
    public static BannerView bannerViewPlayScreen;
    public static BannerView bannerViewLoadingScreen;
    public static InterstitialAd interstitialFinishGame;
    public static Texture imageAvatarFacebook;
    public static string userIdFacebook;
    public static string imageURLFacebook;
    public static Texture imageAvatarBattle1;
    public static string userIdBattle1;
    public static Texture imageAvatarBattle2;
    public static string userIdBattle2;
    public static NaitoEveryplay naitoRecording;
    public static Board selectedBoard;
    public static GamePiece selectedPiece;
    public static JSON checkVersionAll;
    public static bool InitError = false;
    public static bool InitSetup = false;
    public static bool IsTutorialShow = false;
    public static bool IsConfirmPanelItem = false;
    public static bool IsForceUpdate = false;
    public static bool IsShowBannerPlayScreen = false;
    public static bool IsShowBannerLoadingScreen = false;
    public static bool haveUserPicture = false;
    public static bool isBattle = false;
    public static bool isInitPayment = false;
    public static bool isErrorPayment = false;
    /// <summary>
    /// The three purchase collections start empty rather than null, so callers can add to them
    /// without creating them first.
    /// </summary>
    public static List<string> listSKU = new List<string>();
    public static Dictionary<string, PurchaseDetail> listSKUDetails = new Dictionary<string, PurchaseDetail>();
    public static Dictionary<string, Purchase> listPurchaseProduct = new Dictionary<string, Purchase>();
    public static bool isMaxSummon = false;
    public static bool isBoostTime = false;
    public static float boostTimeValue = 1.2f;
    public static int indexCreature = 0;
    public static int indexCastle = 0;
    public static int indexDefender = 0;
    public static bool isNotification = false;
    public static bool hasDailyReward = false;
    public static bool syncDB = false;

    /// <summary>
    /// No initializer: this starts false, and CoinFeverAdded starts at 0.
    /// </summary>
    public static bool isCoinFeverToggle;
    public static int CoinFeverAdded;

    public static bool isFacebookInit = false;

    public static int Score;
    public static int HighScore;

    public static LevelSelect LastLevel;
    public static LevelSelect BeforeLevel;

    public static bool useEveryplayRecord = false;
    public static string AdUnitIdPlayScreen;
    public static string AdUnitIdLoadingScreen;
    public static string AdUnitIdInterstitialScreen;

    public static bool isBattleConnected = false;
    public static bool enterRoom = false;
    /// <summary>
    /// Unlike the other counters, this starts at 1 rather than 0.
    /// </summary>
    public static int loadLevelBattle = 1;
    public static int coinBidding = 0;
    public static int coinMaxBidding = 0;

    public static LeaderboardScore[] facebookLeaderboards;
    public static PuzzleLevelData LastLevelOpen;

    public static SlotDataPost enemySetting;
    #endregion
}
