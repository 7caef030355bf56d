/*
 * Static helpers with no state of their own. They cover speed and damage formulas, coin and gem
 * rewards with a random spread, and string, byte and hex conversions. They also map tile ids and
 * parse enums from strings with a fallback for each type, and build default version JSON and
 * request URLs. Match scoring reads JMFUtils.gm and SceneProperties boost values. The reward
 * methods read SceneProperties.currentLevelResult, which must be filled before they are called.
 */
using UnityEngine;
using System;
using OnePF;
using System.IO;
using System.Xml.Serialization;
using System.Security.Cryptography;

public class ZenvirixTools
{

	/// <summary>
	/// A negative pSpeed scales by its size alone: pSpeed -0.5 with basic 2 gives 2 + 1 = 3. A
	/// positive one scales by pSpeed/pMaxValue: speed 5, max 10, basic 2 gives 3.
	/// </summary>
	public static float CalculateSpeed(float pSpeed, float pBasicValue, float pMaxValue)
	{
		var result = pBasicValue;
		if (pSpeed < 0)
		{
			result -= pSpeed * pBasicValue;
		}
		else
		{
			result += (pSpeed / pMaxValue) * pBasicValue;
		}
		
		return result;
	}

    public static float Remap(float value, float from1, float to1, float from2, float to2)
    {
        // Linear map: 5 in 0..10 onto 100..200 gives 150. Equal from1 and to1 divide by zero and
        // yield an infinite or NaN float.
        return (value - from1)/(to1 - from1)*(to2 - from2) + from2;
    }

	public static string ConvertStringToHex(string asciiString) {
		string hex = string.Empty;
		foreach (char c in asciiString)
		{
			int tmp = c;
			// Each char becomes at least two lowercase hex digits: "A" gives "41". Chars above
			// 0xFF give more digits, so the reverse conversion only round-trips chars up to 0xFF.
			hex += string.Format("{0:x2}", Convert.ToUInt32(tmp.ToString()));
		}
		return hex;
	}

	public static string ConvertHexToString(string HexValue) {
		string StrValue = string.Empty;
		while (HexValue.Length > 0)
		{
			// Reads two hex digits per char, so the input length must be even; an odd trailing
			// digit makes Substring throw.
			StrValue += System.Convert.ToChar(System.Convert.ToUInt32(HexValue.Substring(0, 2), 16)).ToString();
			HexValue = HexValue.Substring(2, HexValue.Length - 2);
		}
		return StrValue;
	}
	
	public static int CalculateMatchScore(GamePiece piece)
	{
		int score = 0;
		if(piece != null){
			// A null piece or an unknown gem type leaves the score at 0, which boost time keeps at
			// 0.
			int indexGemType = JMFUtils.checkTypeGems(piece.pieceName);
			if(indexGemType != -1){
				PieceDefinition currentGem = JMFUtils.gm.pieceTypes[ indexGemType ];

				if(currentGem is HorizontalPiece || currentGem is VerticalPiece || currentGem is VHPiece || currentGem is NormalPiece
					|| currentGem is BombPiece || currentGem is SpecialFive || currentGem is SpecialSix){
					
					int nScore = 0;
					// For these piece kinds, the per-slot score indexed by slotNum is added to the
					// base score; other kinds get the base score only.
					nScore = currentGem.scorePerCube[ piece.slotNum ];
					
					score = nScore + currentGem.baseScore;
				}else{
					score = currentGem.baseScore;
				}
			}
		}				
		
		if(SceneProperties.isBoostTime){
			// With a boost of 1.5, a score of 50 becomes 75.
			score = Mathf.RoundToInt( score * SceneProperties.boostTimeValue );
		}
		return score;
	}

	public static int CalculateAttackWithArmor(int attackPoint, float armor, int levelSubject, int levelObject, Char_ObjectCharacterType type) {

		// Clamping to 0..10 caps the reduction at 50% of the attack.
		armor = Mathf.Clamp(armor, 0, 10);
		if (type == Char_ObjectCharacterType.Creature && levelSubject < levelObject) {
			// create persentage failed
			float margin = (levelObject-levelSubject)*10f/100f;
			float tmpC = UnityEngine.Random.Range(0f, 1f);
			if (tmpC < margin) {
				return 0;
			}
		}

		// (Armor x 5) / 100 = %
		float result = armor*5/100;
		int reduceAttack = Mathf.CeilToInt(result*attackPoint);
		int subAttack = attackPoint-reduceAttack;
		// Armor 10 and attack 20 give ceil(10), so 10 damage. Attack 1 with armor 10 reduces to 0,
		// which the clamp raises to 1.
		subAttack = Mathf.Clamp(subAttack,1, attackPoint);
		return subAttack;
	}

	public static string ShoutRandom(string[] shoutCollections) {
		// The integer Range excludes its maximum, so the index stays inside the array; an empty
		// array fails at the indexing.
		int idx = UnityEngine.Random.Range(0, shoutCollections.Length);
		return shoutCollections[idx];
	}

	public static byte[] GetBytes(string str)
	{
		// Copies the raw UTF-16 memory, two bytes per char, with no encoding step.
		byte[] bytes = new byte[str.Length * sizeof(char)];
		System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
		return bytes;
	}
	
	public static string GetString(byte[] bytes)
	{
		// An odd byte count leaves the char buffer one byte short, and BlockCopy throws.
		char[] chars = new char[bytes.Length / sizeof(char)];
		System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
		return new string(chars);
	}

	public static int getLevelDataOtherPlayer(string id, SlotDataPost dataPost){
		// Slots are checked in order, so a duplicate id returns the earliest slot's level; no
		// match gives level 1.
		if(id == dataPost.SlotHeroId1){
			return dataPost.LevelHero1;
		}else if(id == dataPost.SlotHeroId2){
			return dataPost.LevelHero2;
		}else if(id == dataPost.SlotHeroId3){
			return dataPost.LevelHero3;
		}else if(id == dataPost.SlotHeroId4){
			return dataPost.LevelHero4;
		}else if(id == dataPost.SlotHeroId5){
			return dataPost.LevelHero5;
		}else if(id == dataPost.SlotHeroId6){
			return dataPost.LevelHero6;
		}
		
		return 1;
	}
	
	public static System.DateTime GetDummyDate(){
		// Returns the same fixed DateTime on every call.
		return new System.DateTime(1000, 01, 01);
	}
	
	public static bool getStatusResult(string response){
		OnePF.JSON json = new OnePF.JSON(response);
		return json.ToBoolean("result");
	}

	public static System.DateTime GetNISTDate()
	{
		// Reads the device clock in UTC; no network time is queried.
		return System.DateTime.UtcNow;
	}

	public static OnePF.JSON getAllVersionDefault(){
		OnePF.JSON json = new OnePF.JSON();
		
		foreach (XML_Type attType in Enum.GetValues(typeof(XML_Type))){                                                              
			// One field per XML_Type name, each set to -1.
			json.fields[attType.ToString()] = -1;
		}
		
		return json;
	}

	public static string getURLXML(XML_Type type){
		string imei = SystemInfo.deviceUniqueIdentifier;
		// The type is appended by its enum name, along with the device unique identifier.
		var result = "http://game-host.example/NaitoBattleClash/GetXML.php?type=" + type +
				"&imei=" + imei;
		
		return result;
	}

	private void WriteFile(string filepathIncludingFileName)
	{
		// Opening a StreamWriter creates the file or truncates it to empty.
		StreamWriter fs = new StreamWriter(filepathIncludingFileName);
		fs.Flush();
		fs.Close();
	}
	
	private void ReadFile(string filepathIncludingFileName)
	{
		
		StreamReader objReader = File.OpenText(filepathIncludingFileName);
		string line = string.Empty;
		
		while ((line = objReader.ReadLine ()) != null) {
			Debug.Log("line=" + line);
		}
		objReader.Close();
	}

	public static int CalculateCoinRewards(RewardData data)
	{
		//force value
		if(data.GotCoin != 0){
			return data.GotCoin;
		}

		int totalCoin = 0;
		if(SceneProperties.currentLevelResult.HasCompleted){
			totalCoin = data.ValuePerfectComplete;
		}else{
			totalCoin = data.ValuePerfectUncomplete;
		}

		if(SceneProperties.currentLevelResult.MainGoalSuccess && SceneProperties.currentLevelResult.MiniGoal1Success &&
		   SceneProperties.currentLevelResult.MiniGoal2Success && SceneProperties.currentLevelResult.MiniGoal3Success){
			// With all goals met, min is total minus total times margin and max is the total.
			// Total 100 with margin 0.1 gives 90 to 99.
			var randomValue = RandomCoin(totalCoin, totalCoin, data.marginOffset);
			return randomValue;
		}

		int gotCoin = 0;
		if(SceneProperties.currentLevelResult.MainGoalSuccess){
			// Each met goal adds its fraction of the total. Total 200, a main fraction of 0.5 and
			// a first mini fraction of 0.2 give 100 + 40 = 140.
			gotCoin += Mathf.RoundToInt( data.Value1 * totalCoin );
		}
		if(SceneProperties.currentLevelResult.MiniGoal1Success){
			gotCoin += Mathf.RoundToInt( data.Value2 * totalCoin );
		}
		if(SceneProperties.currentLevelResult.MiniGoal2Success){
			gotCoin += Mathf.RoundToInt( data.Value3 * totalCoin );
		}
		if(SceneProperties.currentLevelResult.MiniGoal3Success){
			gotCoin += Mathf.RoundToInt( data.Value4 * totalCoin );
		}
		
		var randomValue1 = RandomCoin(totalCoin, gotCoin, data.marginOffset);
		return randomValue1;
	}

	private static int RandomCoin(int totalCoin, int gotCoin, float margin){
		// Spreads around gotCoin by totalCoin times margin. For 140 of 200 at 0.1, the range is
		// 120 to 160, and the integer Range returns 120 to 159.
		int minValue = Mathf.RoundToInt (gotCoin - (totalCoin*margin));
		if (minValue < 0) {
			minValue = 0;
		}
		
		int maxValue = 0;
		if (totalCoin != gotCoin) {
			maxValue = Mathf.RoundToInt(gotCoin + (totalCoin*margin));
		}else{
			maxValue = totalCoin;
		}
		
		if (maxValue < 0) {
			maxValue = 0;
		}
		
		return Mathf.RoundToInt(UnityEngine.Random.Range(minValue, maxValue));
	}

	public static int CalculateGemRewards(RewardData data)
	{
		int totalCoin = 0;
		// Unlike the coin path, this checks for a null result and returns the chosen value without
		// any random spread.
		if(SceneProperties.currentLevelResult != null && SceneProperties.currentLevelResult.HasCompleted){
			totalCoin = data.ValuePerfectComplete;
		}else{
			totalCoin = data.ValuePerfectUncomplete;
		}
		
		return totalCoin;
	}

	public static Slot_TilesType getTileTypeById(string id){
		
		// The inverse of getIdByTileType; any other id, including null, maps to None.
		if(id == "1"){
			return Slot_TilesType.Cloud;
		}else if(id == "2"){
			return Slot_TilesType.Meteorit;
		}else if(id == "3"){
			return Slot_TilesType.Moon;
		}else if(id == "4"){
			return Slot_TilesType.Planet;
		}else if(id == "5"){
			return Slot_TilesType.Star;
		}else if(id == "6"){
			return Slot_TilesType.Sun;
		}
		
		return Slot_TilesType.None;
	}

	public static string getIdByTileType(Slot_TilesType tileType){
		if(tileType == Slot_TilesType.Cloud){
			return "1";
		}else if(tileType == Slot_TilesType.Meteorit){
			return "2";
		}else if(tileType == Slot_TilesType.Moon){
			return "3";
		}else if(tileType == Slot_TilesType.Planet){
			return "4";
		}else if(tileType == Slot_TilesType.Star){
			return "5";
		}else if(tileType == Slot_TilesType.Sun){
			return "6";
		}
		
		return string.Empty;
	}

	public static bool ConvertStringToBoolean(string val){
		if(val == null || val == string.Empty){
			return false;
		}
		
		// Only the exact, case-sensitive "True" is true, so "true" or "1" give false.
		if(val == "True"){
			return true;
		}
		return false;
	}

	public static Char_ItemType ConvertStringToItemType(string val){
		if(val == null || val == string.Empty){
			return Char_ItemType.None;
		}
		// Null or empty gives a fallback member. Otherwise Enum.Parse matches case-sensitively,
		// also accepts numeric strings, and throws ArgumentException for unknown names. The other
		// converters follow the same pattern with their own fallbacks.
		return (Char_ItemType)System.Enum.Parse(typeof(Char_ItemType), val);
	}

	public static Char_AttackType ConvertStringToAttackType(string val){
		if(val == null || val == string.Empty){
			return Char_AttackType.None;
		}
		return (Char_AttackType)System.Enum.Parse(typeof(Char_AttackType), val);
	}

	public static Char_GroundType ConvertStringToGroundType(string val){
		if(val == null || val == string.Empty){
			return Char_GroundType.None;
		}
		return (Char_GroundType)System.Enum.Parse(typeof(Char_GroundType), val);
	}

	public static Char_ObjectCharacterType ConvertStringToCharacterType(string val){
		if(val == null || val == string.Empty){
			return Char_ObjectCharacterType.Unknown;
		}
		return (Char_ObjectCharacterType)System.Enum.Parse(typeof(Char_ObjectCharacterType), val);
	}

	public static Currency ConvertStringToCurrency(string val){
		if(val == null || val == string.Empty){
			return Currency.None;
		}
		return (Currency)System.Enum.Parse(typeof(Currency), val);
	}

	public static Slot_TilesType ConvertStringToTilesType(string val){
		if(val == null || val == string.Empty){
			return Slot_TilesType.None;
		}
		return (Slot_TilesType)System.Enum.Parse(typeof(Slot_TilesType), val);
	}
	
	public static Slot_PauseType ConvertStringToPauseType(string val){
		if(val == null || val == string.Empty){
			// The fallback here is RetryPause rather than a None member.
			return Slot_PauseType.RetryPause;
		}
		return (Slot_PauseType)System.Enum.Parse(typeof(Slot_PauseType), val);
	}

	public static Sys_LevelType ConvertStringToSysLevelType(string val){
		if(val == null || val == string.Empty){
			return Sys_LevelType.NONE;
		}
		return (Sys_LevelType)System.Enum.Parse(typeof(Sys_LevelType), val);
	}

	public static Level_Type ConvertStringToLevelType(string val){
		if(val == null || val == string.Empty){
			return Level_Type.NONE;
		}
		return (Level_Type)System.Enum.Parse(typeof(Level_Type), val);
	}

	public static Sys_RuleType ConvertStringToSysRuleType(string val){
		if(val == null || val == string.Empty){
			return Sys_RuleType.NONE;
		}
		return (Sys_RuleType)System.Enum.Parse(typeof(Sys_RuleType), val);
	}

	public static Sys_PuzzleMode ConvertStringToSysPuzzleMode(string val){
		if(val == null || val == string.Empty){
			return Sys_PuzzleMode.None;
		}
		return (Sys_PuzzleMode)System.Enum.Parse(typeof(Sys_PuzzleMode), val);
	}

	public static General_Type ConvertStringToGeneralType(string val){
		if(val == null || val == string.Empty){
			return General_Type.NONE;
		}
		return (General_Type)System.Enum.Parse(typeof(General_Type), val);
	}

	public static SpeakEmotion_Type ConvertStringToSpeakEmotionType(string val){
		if(val == null || val == string.Empty){
			return SpeakEmotion_Type.None;
		}
		return (SpeakEmotion_Type)System.Enum.Parse(typeof(SpeakEmotion_Type), val);
	}

	public static SpeakIcon_Type ConvertStringToSpeakIconType(string val){
		if(val == null || val == string.Empty){
			return SpeakIcon_Type.NONE;
		}
		return (SpeakIcon_Type)System.Enum.Parse(typeof(SpeakIcon_Type), val);
	}

	public static PlayFx ConvertStringToPlayFx(string val){
		if(val == null || val == string.Empty){
			return PlayFx.NONE;
		}
		return (PlayFx)System.Enum.Parse(typeof(PlayFx), val);
	}


	public static string GetName(object val){
		// Returns null for a value with no named member, and fails for a val that is not an enum.
		return Enum.GetName(val.GetType(), val);
	}
}
