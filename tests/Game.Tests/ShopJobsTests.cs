using System.Text.RegularExpressions;

namespace Game.Tests;

/// Jobs 10, 11 and 14: the hero shop, the item shop, buying coins, gems and hearts; coins and gems come from
/// won levels and the game server's vouchers.
public class ShopJobsTests
{
	const string Alert = "click HUDCamera/AlertMessage/";
	const string Heroes = "R_HeroCustom/CenterAnchor/ItemList/ScrollableArea/Content/";
	const string Items = "R_ItemCustom/CenterAnchor/ItemList/ScrollableArea/Content/";
	// A later start: Start to the map, tapping and skipping as a new game does.
	static readonly string Start = "wait 8\n" + HostRunner.TitleToMap (6, 3) + HostRunner.SkipTutorial (2);

	// A HUD counter (Coin, Gems, Heart) as a show printed it.
	internal static int Count (string show, string counter)
	{
		return int.Parse (Regex.Match (show, "StatusPanel/" + counter + "/" + counter + "Qty: ([0-9,]+)").Groups[1].Value.Replace (",", ""));
	}

	[Fact]
	public void HeroShopUpgradesForCoinsAndEquipsTheHeroOnATileForTheNextStart ()
	{
		var host = new HostRunner ();
		string first = host.Run (HostRunner.NewGame () + "click HUDCamera/SlotBottom/NavigatorPanel/HeroButton\nwait 2\nshow\n" + HostRunner.WinLevel (1)
			+ HostRunner.Voucher ("WELCOME500") + HostRunner.Room ("HeroButton") + "show\nclick " + Heroes + "Swordman/PanelButton/Buy\nwait 1\nshow\n"
			+ Alert + "UpgradeAlert(Clone)/ButtonPanel/UpgradeButton\nwait 1\nshow\nclick " + Heroes + "Swordman/PanelButton/Equip\nwait 1\n"
			+ Alert + "SelectSlotAlert(Clone)/SlotTilePanel/SLOT_ATTACKER_TILE_Moon/Avatar\nwait 1\nquit\n");
		var shows = first.Split ("room: ");
		// Locked before level 1: the button shakes, the map stays.
		Assert.StartsWith ("R_LevelStage", shows[1]);
		Assert.StartsWith ("R_HeroCustom", shows[2]);
		Assert.Contains ("Swordman/TitleItem: SWORD HERO ^cf00f[LVL 1]", shows[2]);
		Assert.Contains ("Swordman/PricePanel/BuyPrice/Value: 200", shows[2]);
		Assert.Contains ("UpgradeLabel: Upgrade to Level ^cf00f2", shows[3]);
		Assert.Contains ("DescriptionText: ^cf00f200 Coins", shows[3]);
		Assert.Contains ("Swordman/TitleItem: SWORD HERO ^cf00f[LVL 2]", shows[4]);
		Assert.Equal (Count (shows[2], "Coin") - 200, Count (shows[4], "Coin"));

		// The next start: the level, the coins and the hero in its slot (a tap on the slot opens the slot picker).
		string second = host.Run (Start + HostRunner.Room ("HeroButton") + "show\nclick R_HeroCustom/BottomAnchor/PanelMenuActive/AttackerPanel/SLOT_ATTACKER_Swordman/Avatar\nwait 1\nshow\n"
			+ Alert + "SelectSlotAlert(Clone)/CloseButton\nwait 1\nclick R_HeroCustom/TopAnchor/PanelButtonGroup/RareButton\nwait 1\n" + HostRunner.Room ("LevelSelectButton", 0)
			+ HostRunner.Room ("HeroButton", 0) + "click " + Heroes + "Swordman/DetailButton\nwait 1\nshow\nquit\n");
		shows = second.Split ("room: ");
		Assert.Contains ("Swordman/TitleItem: SWORD HERO ^cf00f[LVL 2]", shows[1]);
		Assert.Equal (Count (first.Split ("room: ")[4], "Coin"), Count (shows[1], "Coin"));
		Assert.Contains ("alert: SelectSlotAlert(Clone)", shows[2]);
		// Rare picked, the map, then back: every hero is listed and ALL is the lit filter. The hero's info: its level 2
		// rows, health and attack among them.
		Assert.Contains ("UpgradeAlert(Clone)/TitlePanel/TitleLabel: HERO INFO", shows[^1]);
		Assert.Contains ("UpgradeAlert(Clone)/Attribute1/LabelFromText: 138\n", shows[^1]);
		Assert.Contains ("UpgradeAlert(Clone)/Attribute3/LabelFromText: 14\n", shows[^1]);
		Assert.Contains (Heroes + "Swordman/TitleItem", shows[^1]);
		Assert.Contains ("PanelButtonGroup/ALLButton: btn_circle_red\n", shows[^1]);
		Assert.Contains ("PanelButtonGroup/RareButton: btn_circle_green\n", shows[^1]);
	}

	[Fact]
	public void ItemShopBuysForCoinsEquipsIntoASlotAndShowsTheItemHelp ()
	{
		var host = new HostRunner ();
		string first = host.Run (HostRunner.NewGame () + HostRunner.WinLevel (1) + HostRunner.WinLevel (2) + HostRunner.Voucher ("WELCOME500") + HostRunner.Room ("ItemButton")
			+ "click " + Items + "BATTLE_ATOMIC/PanelButton/Buy\nwait 1\nshow\n" + Alert + "BuyWarningAlert(Clone)/OkButton\nwait 1\nshow\n"
			+ "click " + Items + "BATTLE_ATOMIC/PanelButton/Equip\nwait 1\n" + Alert + "SelectSlotAlert(Clone)/SlotItemPanel/None/Avatar\nwait 1\n"
			+ "click " + Items + "BATTLE_ATOMIC/DetailButton\nwait 1\nshow\n" + Alert + "HelpAlert(Clone)/CloseButton\nwait 1\n"
			+ "click R_ItemCustom/TopAnchor/PanelButtonGroup/BattleButton\nwait 1\nshow\n" + HostRunner.Room ("LevelSelectButton", 0) + HostRunner.Room ("ItemButton", 0) + "show\nquit\n");
		var shows = first.Split ("room: ");
		Assert.Contains ("BuyWarningAlert(Clone)/Message: Buy \"Big Blast\"", shows[1]);
		Assert.Contains ("BuyWarningAlert(Clone)/OkButton/Price: 300", shows[1]);
		Assert.Contains ("BATTLE_ATOMIC/SlotQty/Qty: 0", shows[1]);
		Assert.Contains ("BATTLE_ATOMIC/SlotQty/Qty: 1", shows[2]);
		Assert.Equal (Count (shows[1], "Coin") - 300, Count (shows[2], "Coin"));
		Assert.Contains ("ItemPanel/SLOT_ITEM_BATTLE_ATOMIC/SlotTilePanel/SlotTileAvatar: 1", shows[3]);
		Assert.Contains ("HelpAlert(Clone)/TitleImage: ITEM INFO", shows[3]);
		Assert.Contains ("TitleDescription: BATTLE ATOMIC", shows[3]);
		Assert.Contains ("Content/BATTLE_LIGHTNING/TitleItem", shows[4]);
		Assert.DoesNotContain ("Content/MATCH_", shows[4]);
		// Back in the shop, every item is listed again and ALL is the lit filter.
		Assert.Contains ("Content/MATCH_", shows[^1]);
		Assert.Contains ("PanelButtonGroup/ALLButton: btn_circle_red\n", shows[^1]);
		Assert.Contains ("PanelButtonGroup/BattleButton: btn_circle_green\n", shows[^1]);

		string second = host.Run (Start + HostRunner.Room ("ItemButton") + "show\nquit\n");
		Assert.Contains ("BATTLE_ATOMIC/SlotQty/Qty: 1", second);
		Assert.Contains ("ItemPanel/SLOT_ITEM_BATTLE_ATOMIC/SlotTilePanel/SlotTileAvatar: 1", second);
		Assert.Equal (Count (shows[2], "Coin"), Count (second, "Coin"));
	}

	[Fact]
	public void HeartsAndCoinsAreBoughtWithGemsAndTheUnpaidGemPackGivesNothing ()
	{
		const string plus = "click HUDCamera/SlotTop/StatusPanel/";
		// Level 1 spends a heart, which the game gives back after 10 s of the wall clock: a run that slow has no heart
		// to buy, and a new player tries again, three times at most.
		HostRunner host = null;
		string first = null;
		for (int i = 0; i < 3 && (first == null || host.AssertHearts (4, first.Split ("room: ")[1]) > 4); i++)
			first = (host = new HostRunner ()).Run (HostRunner.NewGame () + HostRunner.WinLevel (1) + HostRunner.Voucher ("GEMS10") + plus + "Heart/PlusButton\nwait 1\nshow\n"
				+ Alert + "BuyWarningAlert(Clone)/OkButton\nwait 1\n" + Alert + "ConfirmAlert(Clone)/YesButton\nwait 1\nshow\n"
				+ plus + "Coin/PlusButton\nwait 3\nshow\n" + Alert + "BuyListAlert(Clone)/BuyList1/BuyButton\nwait 1\nshow\n"
				+ Alert + "ConfirmAlert(Clone)/YesButton\nwait 1\nshow\n" + Alert + "BuyListAlert(Clone)/CloseButton\nwait 1\n"
				+ plus + "Gems/PlusButton\nwait 4\nshow\n" + Alert + "BuyListAlert(Clone)/BuyList3/BuyButton\nwait 1\nshow\nquit\n");
		var shows = first.Split ("room: ");
		Assert.Contains ("Message: Use 3 gems for 1 Heart", shows[1]);
		Assert.Equal (4, Count (shows[1], "Heart"));
		Assert.Equal (10, Count (shows[1], "Gems"));
		Assert.Equal (5, Count (shows[2], "Heart"));
		Assert.Equal (7, Count (shows[2], "Gems"));
		Assert.Contains ("BuyListAlert(Clone)/TitleImage: COIN SHOP", shows[3]);
		Assert.Contains ("BuyList1/LeftPanel/DescriptionText: Pay 5 Gems for 500 Coins", shows[3]);
		Assert.Contains ("ConfirmAlert(Clone)/TextMessage: Spend ^cf00f5 Gems ^cfffffor ^c0f0f500 Coins", shows[4]);
		Assert.Equal (2, Count (shows[5], "Gems"));
		Assert.Equal (Count (shows[4], "Coin") + 500, Count (shows[5], "Coin"));
		Assert.Contains ("BuyListAlert(Clone)/TitleImage: GEM SHOP", shows[6]);
		// The store has no catalogue: the game's own title and price.
		Assert.Contains ("BuyList3/LeftPanel/TitleText: Bundle Gems 3\n", shows[6]);
		Assert.Contains ("BuyList3/RightPanel/BuyPrice: $10\n", shows[6]);
		// The store answers unpaid: no gems.
		Assert.Contains ("bundlegems3 not bought, nothing was paid", first);
		Assert.Equal (2, Count (shows[7], "Gems"));

		string second = host.Run ("wait 8\nclick R_TitleScreen/StartButton\nwait 6\nshow\nquit\n");
		Assert.Equal (2, Count (second, "Gems"));
		Assert.Equal (Count (shows[5], "Coin"), Count (second, "Coin"));
	}

	// Not enough coins, then not enough gems: "Get more" checks the connection and opens the coin list, then sets
	// up the payment (not done yet in this run) and opens the gem list.
	[Fact]
	public void GetMoreOpensTheCoinListAndTheGemListWhenThePurchaseCannotBePaid ()
	{
		var host = new HostRunner ();
		string output = host.Run (HostRunner.NewGame () + HostRunner.WinLevel (1) + HostRunner.Room ("HeroButton") + "click " + Heroes + "Swordman/PanelButton/Buy\nwait 1\nshow\n"
			+ Alert + "NotEnoughAlert(Clone)/GetMoreButton\nwait 3\nshow\n" + Alert + "BuyListAlert(Clone)/BuyList1/BuyButton\nwait 1\nshow\n"
			+ Alert + "NotEnoughAlert(Clone)/GetMoreButton\nwait 4\nshow\nquit\n");
		var shows = output.Split ("room: ");
		Assert.Contains ("NotEnoughAlert(Clone)/TitleImage: NOT ENOUGH COINS", shows[1]);
		Assert.Contains ("BuyListAlert(Clone)/TitleImage: COIN SHOP", shows[2]);
		Assert.Contains ("NotEnoughAlert(Clone)/TitleImage: NOT ENOUGH GEMS", shows[3]);
		Assert.Contains ("alert: BuyListAlert(Clone)", shows[4]);
		Assert.Contains ("BuyListAlert(Clone)/TitleImage: GEM SHOP", shows[4]);
	}
}
