/*
 * Defines shop catalogue records, story dialogue records and per-player state records, shaped for
 * XmlSerializer through attribute, array and text mappings. Each catalogue class shares the fields
 * of BaseBuyData and keeps a runtime CurrentData reference that XML skips. Typed properties cast
 * that reference to the matching CurrentData subclass and derive lock state, level and prices from
 * it. Level tables for hero and defender records come from LoadLevels, not from XML.
 */
using UnityEngine;
using System;

[Serializable]
public class BaseBuyData{
	[System.Xml.Serialization.XmlAttributeAttribute("Id")]
	public string Id = string.Empty;
	public string Title = string.Empty;
	public string Avatar = string.Empty;
	public string Description = string.Empty;
	public int UnlockPrice;
	public string Group = string.Empty;
	/// <summary>
	/// Runtime state attached after loading; XmlIgnore keeps it out of the serialized form. The
	/// typed properties in each subclass cast it, so a different CurrentData subtype throws
	/// InvalidCastException there, while null passes through the cast.
	/// </summary>
	[System.Xml.Serialization.XmlIgnore]
	public CurrentData currentData;
	public BaseBuyData(){
	}	
	
	public override string ToString ()
	{
		return string.Format ("[BaseBuyData: Id={0}, Title={1}, Avatar={2}, Description={3}, UnlockPrice={4}, Group={5}]", Id, Title, Avatar, Description, UnlockPrice,  Group);
	}
}

[Serializable]
public class ItemBuyData : BaseBuyData , IComparable , ICloneable {	
	public int BuyPrice;
	public int PointValue;
	
	public int HurtForce;
	public float Stop;
	
	public bool SlotAlert;
	public bool RandomAttack;
	public int TotalAttack = 1;
	
	[System.Xml.Serialization.XmlIgnore]
	public CurrentDataItem CurrentItem{get{return (CurrentDataItem)currentData;} set{currentData = value;}}	
	/// <summary>
	/// Reads currentData directly, so it throws NullReferenceException until state is attached.
	/// </summary>
	[System.Xml.Serialization.XmlIgnore]
	public bool IsLocked{get{return currentData.IsLocked;}}

	public ItemBuyData(){
	}
	
	/// <summary>
	/// MemberwiseClone makes a shallow copy, so the clone shares the same currentData object and
	/// therefore the same lock state.
	/// </summary>
	public object Clone ()
	{
		return this.MemberwiseClone ();
	}
	
	/// <summary>
	/// Orders by Title; the cast throws if obj is not an ItemBuyData.
	/// </summary>
	public int CompareTo(object obj)
	{
		ItemBuyData b = (ItemBuyData)obj;
		return Title.CompareTo(b.Title);
	}
	
	
	
	public override string ToString ()
	{
		return string.Format ("[ItemBuyData: BuyPrice={0}, Id={1}, Title={2}, Avatar={3}, Description={4}, UnlockPrice={5}, BuyPrice={6}, Group={7}, PointValue={8}, HurtForce={9}, SlotAlert={10}]", BuyPrice, Id, Title, Avatar, Description, UnlockPrice, BuyPrice, Group, PointValue, HurtForce, SlotAlert);
	}
}
[Serializable]
public class HeroBuyData : BaseBuyData , IComparable , ICloneable {	
	[System.Xml.Serialization.XmlAttributeAttribute("RefSprite")]
	public string RefSprite;
	[System.Xml.Serialization.XmlAttribute("evolve")]
	public int evolve = 1;
	[System.Xml.Serialization.XmlAttributeAttribute("canEvolve")]
	public bool CanEvolve ;
	[System.Xml.Serialization.XmlAttributeAttribute("parentSprite")]
	public int parentSprite = -1 ;//untuk evolve ke-n dan untuk regenerate
	
	/// <summary>
	/// Null until LoadLevels receives a non-null NaitoObject; ListLevel, EvolveReference and
	/// UpgradePrice all read it.
	/// </summary>
	private LevelObject[] levelData ;
	
	public HeroBuyData(){
	}
	[System.Xml.Serialization.XmlIgnore]
	public LevelObject[] ListLevel{get{return levelData;}}	
	/// <summary>
	/// The last entry of the level table supplies the evolve reference.
	/// </summary>
	[System.Xml.Serialization.XmlIgnore]
	public int EvolveReference{get{return levelData[levelData.Length - 1].EvolveReference;}}
	[System.Xml.Serialization.XmlIgnore]
	public bool IsLocked{get{return currentData.IsLocked;}}

	[System.Xml.Serialization.XmlIgnore]
	public int Level{get{
			if(CurrentHero == null){
				return 1;
			}
			return CurrentHero.CurrentLevel;}}
	/// <summary>
	/// Uses the level as a zero-based index: level 1 reads ListLevel[1], the second entry. It
	/// throws IndexOutOfRangeException when the level equals the table length.
	/// </summary>
	[System.Xml.Serialization.XmlIgnore]
	public int UpgradePrice{get{
			LevelObject objData = ListLevel[Level];
			return objData.CoinNeeded;
		}}

	[System.Xml.Serialization.XmlIgnore]
	public CurrentDataHero CurrentHero{get{return (CurrentDataHero)currentData;} set{currentData = value;}}
	
	
	/// <summary>
	/// Shallow copy: levelData and currentData are shared with the original.
	/// </summary>
	public object Clone ()
	{
		return this.MemberwiseClone ();
	}
	
	/// <summary>
	/// A null argument leaves the existing table in place.
	/// </summary>
	public void LoadLevels(NaitoObject naitoObj){
		if(naitoObj != null){
			levelData = naitoObj.Levels;
		}
	}
	public int CompareTo(object obj)
	{
		HeroBuyData b = (HeroBuyData)obj;
		return Title.CompareTo(b.Title);
	}
	
	public override string ToString ()
	{
		return string.Format ("[HeroBuyData: RefSprite={0}, evolve={1}, canEvolve={2}, parentSprite={3}, levelData={4}]", RefSprite, evolve,  CanEvolve, parentSprite, levelData);
	}				
}


[Serializable]
public class DefenderBuyData: BaseBuyData , IComparable {
	[System.Xml.Serialization.XmlAttributeAttribute("RefSprite")]
	public string RefSprite;
	[System.Xml.Serialization.XmlAttributeAttribute("evolve")]
	public int evolve = 1;
	[System.Xml.Serialization.XmlAttributeAttribute("canEvolve")]
	public bool CanEvolve ;
	[System.Xml.Serialization.XmlAttributeAttribute("parentSprite")]
	public int parentSprite = -1 ;//untuk evolve ke-n dan untuk regenerate
	
	private LevelObject[] levelData ;
	
	public DefenderBuyData(){
	}
	
	[System.Xml.Serialization.XmlIgnore]
	public LevelObject[] ListLevel{get{return levelData;}}
	[System.Xml.Serialization.XmlIgnore]
	public int Level{get{
			if(CurrentDefender == null){
				return 1;
			}
			return CurrentDefender.CurrentLevel;
		}}
	/// <summary>
	/// Uses the same indexing as the hero record: level n reads ListLevel[n].
	/// </summary>
	[System.Xml.Serialization.XmlIgnore]
	public int UpgradePrice{get{
			LevelObject objData = ListLevel[Level];
			return objData.CoinNeeded;
		}}
	/// <summary>
	/// Unlike Level, this throws when no defender state is attached.
	/// </summary>
	[System.Xml.Serialization.XmlIgnore]
	public bool IsLocked{get{return CurrentDefender.IsLocked;}}
	[System.Xml.Serialization.XmlIgnore]
	public CurrentDataDefender CurrentDefender{get{return (CurrentDataDefender)currentData;} set{currentData = value;}}
	
	
	public void LoadLevels(NaitoObject naitoObj){
		if(naitoObj != null){
			levelData = naitoObj.Levels;
		}
	}

	public int CompareTo(object obj)
	{
		DefenderBuyData b = (DefenderBuyData)obj;
		return Title.CompareTo(b.Title);
	}
	
	public override string ToString ()
	{
		return string.Format ("[DefenderBuyData: RefSprite={0}, levelData={1}]", RefSprite, levelData);
	}	
}

[Serializable]
public class GeneralBuyData : BaseBuyData , IComparable{
	public int BuyPrice ;
	public int AddValue ;
	public int BasicValue = 1 ;
	public int MaxLevel ;
	public string LabelButton;
	public float MultiplyPrice ;
	public bool ShowStat;
	
	public GeneralBuyData(){		
	}

	/// <summary>
	/// BasicValue plus AddValue for each level past the first. BasicValue 1, AddValue 2 and level 3
	/// give 1 + 2 × 2 = 5. This requires CurrentGeneral to be set, unlike Level.
	/// </summary>
	public int ValuePoint{
		get{
			int val = Mathf.RoundToInt(BasicValue + ((CurrentGeneral.CurrentLevel -1) * AddValue));
			return val;
		}
	}
	
	/// <summary>
	/// The price scales linearly with level: BuyPrice 100, MultiplyPrice 1.5 and level 2 give 100 ×
	/// 3 = 300, rounded to the nearest int.
	/// </summary>
	public int BuyPriceFix{
		get{
			return Mathf.RoundToInt(BuyPrice * (CurrentGeneral.CurrentLevel * MultiplyPrice) );
		}
	}

	[System.Xml.Serialization.XmlIgnore]
	public CurrentDataGeneral CurrentGeneral{get{return (CurrentDataGeneral)currentData;} set{currentData = value;}}
	[System.Xml.Serialization.XmlIgnore]
	public bool IsLocked{get{
			return CurrentGeneral.IsLocked;
		}}
	[System.Xml.Serialization.XmlIgnore]
	public int Level{get{
			if(CurrentGeneral == null){
				return 1;
			}
			return CurrentGeneral.CurrentLevel;}}
	
	
	public int CompareTo(object obj)
	{
		GeneralBuyData b = (GeneralBuyData)obj;
		return Title.CompareTo(b.Title);
	}
	
	public override string ToString ()
	{
		return string.Format ("[GeneralBuyData: BuyPrice={0}, AddValue={1}, MaxLevel={2}, MultiplyPrice={3}]", BuyPrice, AddValue, MaxLevel, MultiplyPrice);
	}
	
}

[Serializable]
public class CurrencyBuyData : BaseBuyData {
	public int ValuePrice ;
	public Currency ValueCurrency ;
	public string ProductId ;
	public int BuyPrice ;
	public Currency BuyCurrency ;
	
	public CurrencyBuyData(){
	}	
	
	public override string ToString ()
	{
		return string.Format ("[CurrencyBuyData: ValuePrice={0}, ValueCurrency={1}, ProductId={2}, BuyPrice={3}, BuyCurrency={4}]", ValuePrice, ValueCurrency, ProductId, BuyPrice, BuyCurrency);
	}	
}









/// <summary>
/// Ordered by index, so sorting a conversation array puts lines in index order. Emotion and speaker
/// come from XML attributes, and the spoken text comes from the element's inner text.
/// </summary>
[Serializable]
public class SpeakConversation : IComparable{ 
	[System.Xml.Serialization.XmlAttribute("emotion")]
	public SpeakEmotion_Type emotionType;
	[System.Xml.Serialization.XmlAttribute("who")]
	public SpeakIcon_Type speakType;
	public int index;
	
	[System.Xml.Serialization.XmlText]
	public string say;

	public SpeakConversation(){
	}

	public int CompareTo(object obj)
	{
		SpeakConversation b = (SpeakConversation)obj;
		return index.CompareTo(b.index);
	}
	
	public override string ToString ()
	{
		return string.Format ("[SpeakConversation: say={0}, speakType={1}]", say, speakType);
	}
}

[Serializable]
public class Stories{	
	[System.Xml.Serialization.XmlAttributeAttribute("level")]
	public int level;
	/// <summary>
	/// Serialized as a "conversations" element wrapping one "SpeakConversation" element per line.
	/// </summary>
	[System.Xml.Serialization.XmlArrayAttribute("conversations")]
	[System.Xml.Serialization.XmlArrayItemAttribute("SpeakConversation")]
	public SpeakConversation[] conversations;
	
	public Stories(){
	}	
	
	public override string ToString ()
	{
		return string.Format ("[Stories: level={0}, conversations={1}]", level, conversations);
	}	
}

public class DefaultStatus{
	[System.Xml.Serialization.XmlAttributeAttribute("type")]
	public Attribute_Type Type;
	[System.Xml.Serialization.XmlAttributeAttribute("value")]
	public int Value;

	public DefaultStatus(){
	}
}

[Serializable]
public class CurrentData {
	protected string id ;
	/// <summary>
	/// Starts locked; only the IsLocked setter changes it.
	/// </summary>
	private bool isLocked = true ;	

	public CurrentData(string id){
		this.id = id ;
	}
	public string Id{get{return id;}}
	public bool IsLocked{get{return isLocked;} set{isLocked = value;}}
	
	
	public override string ToString ()
	{
		return string.Format ("[CurrentData: id={0}]", id);
	}
}

[Serializable]
public class CurrentDataHero : CurrentData {	
	/// <summary>
	/// Set only by the constructor and exposed read-only.
	/// </summary>
	private int currentLevel;
	public bool enableHero = true;
	
	public CurrentDataHero(string heroId,int currentLevel):base(heroId){
		this.currentLevel = currentLevel;
	}
	public int CurrentLevel{get{return currentLevel;}}
	
	public override string ToString ()
	{
		return string.Format ("[DataHero: heroId={0}, currentLevel={1}]", id, currentLevel);
	}
	
}
