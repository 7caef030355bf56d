using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Everything the shops sell: heroes, items, defenders, general upgrades, and coin and gem packs.
/// Heroes and defenders are also found by RefSprite, the id of their unit definition, whose levels
/// they take when the collection is stored. Lookups return the shared entries; group "ALL" lists
/// every entry.
/// </summary>
[XmlRoot("DataBuyCollections")]
public class DataBuyCollections : NaitoDataCollections {

	private static DataBuyCollections instance;

	[XmlElement("HeroBuyData")]
	public List<HeroBuyData> heros = new List<HeroBuyData>();
	[XmlElement("ItemBuyData")]
	public List<ItemBuyData> items = new List<ItemBuyData>();
	[XmlElement("DefenderBuyData")]
	public List<DefenderBuyData> defenders = new List<DefenderBuyData>();
	[XmlElement("GeneralBuyData")]
	public List<GeneralBuyData> generals = new List<GeneralBuyData>();
	[XmlElement("CurrencyBuyData")]
	public List<CurrencyBuyData> currencies = new List<CurrencyBuyData>();

	private DataBuyCollections() {
	}

	private DataBuyCollections(XML_Type typeXML) {
		typeVersion = typeXML;
	}

	public static DataBuyCollections getInstance() {
		if (instance == null) {
			instance = new DataBuyCollections(XML_Type.BUYDATA);
		}
		return instance;
	}

	[XmlAttribute("version")]
	public int version {
		get { return currentVersion; }
		set { currentVersion = value; }
	}

	protected override void Save() {
		foreach (HeroBuyData hero in heros) {
			hero.LoadLevels(ParseXMLCollections.getInstance(XML_Type.CREATURE).getHeroObjectById(int.Parse(hero.RefSprite), Char_ObjectCharacterType.Creature));
		}
		foreach (DefenderBuyData defender in defenders) {
			defender.LoadLevels(ParseXMLCollections.getInstance(XML_Type.DEFENDER).getHeroObjectById(int.Parse(defender.RefSprite), Char_ObjectCharacterType.Defender));
		}
		instance = this;
		DBAccess.UpdateVersion(typeVersion, "DataBuyCollections", version);
	}

	public HeroBuyData getHeroBuyDataById(string id) {
		return heros.Find(h => h.Id == id);
	}

	public HeroBuyData getHeroBuyDataByRefId(string refId) {
		return heros.Find(h => h.RefSprite == refId);
	}

	public ItemBuyData getItemBuyDataById(string id) {
		return items.Find(i => i.Id == id);
	}

	public DefenderBuyData getDefenderBuyDataById(string id) {
		return defenders.Find(d => d.Id == id);
	}

	public DefenderBuyData getDefenderBuyDataByRefId(string refId) {
		return defenders.Find(d => d.RefSprite == refId);
	}

	/// <summary>
	/// The entry comes linked to the player's stored level, or to level 1 while none is stored,
	/// so its ValuePoint can always be read.
	/// </summary>
	public GeneralBuyData getGeneralBuyDataById(string id) {
		GeneralBuyData general = generals.Find(g => g.Id == id);
		if (general != null) {
			general.currentData = SettingCollections.getInstance().getCurrentGeneral(id) ?? new CurrentDataGeneral(id, 1);
		}
		return general;
	}

	public List<HeroBuyData> getListHerosByGroup(string group) {
		return heros.FindAll(h => group == "ALL" || h.Group == group);
	}

	// The items come linked to the player's stored record (none while not owned): the item list shows their quantity.
	public List<ItemBuyData> getListItemsByGroup(string group) {
		List<ItemBuyData> list = items.FindAll(i => group == "ALL" || i.Group == group);
		list.ForEach(i => i.currentData = SettingCollections.getInstance().getCurrentItem(i.Id));
		return list;
	}

	public List<DefenderBuyData> getListDefendersByGroup(string group) {
		return defenders.FindAll(d => group == "ALL" || d.Group == group);
	}

	public List<GeneralBuyData> ALLGeneralItems() {
		return new List<GeneralBuyData>(generals);
	}

	public List<CurrencyBuyData> ALLCoins() {
		return currencies.FindAll(c => c.ValueCurrency == Currency.Coins);
	}

	public List<CurrencyBuyData> ALLGems() {
		return currencies.FindAll(c => c.ValueCurrency == Currency.Gems);
	}
}
