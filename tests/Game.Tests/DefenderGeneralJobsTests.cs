namespace Game.Tests;

/// Jobs 12 and 13: the defender and general rooms, opened by the war of level 3 (whose reward is also the wall archer,
/// 5001); coins and gems from the game server's vouchers.
public class DefenderGeneralJobsTests : IClassFixture<BattleJobsTests.CastleSave>
{
	const string Alert = "click HUDCamera/AlertMessage/";
	const string Start = "wait 8\nclick R_TitleScreen/StartButton\nwait 8\n";
	const string Content = "/CenterAnchor/ItemList/ScrollableArea/Content/";

	readonly BattleJobsTests.CastleSave save;

	public DefenderGeneralJobsTests (BattleJobsTests.CastleSave save)
	{
		this.save = save;
	}

	[Fact]
	public void TheWallArcherIsUpgradedForCoinsAndKeepsItsLevel ()
	{
		var host = save.Copy ();
		string first = host.Run (Start + HostRunner.Voucher ("WELCOME500") + HostRunner.Room ("DefenderButton") + "show\n"
			+ "click R_DefenderCustom" + Content + "ArcherDef/PanelButton/Buy\nwait 1\nshow\n" + Alert + "UpgradeAlert(Clone)/ButtonPanel/UpgradeButton\nwait 1\nshow\nquit\n");
		var shows = first.Split ("room: ");
		Assert.StartsWith ("R_DefenderCustom", shows[1]);
		Assert.Contains ("ArcherDef/TitleItem: Wall Archer ^cf00f[LVL 1]", shows[1]);
		Assert.Contains ("ArcherDef/PricePanel/BuyPrice/Value: 300", shows[1]);
		// Only the defenders a reward gave are listed: none gives the mage or the mechanic yet.
		Assert.DoesNotContain ("Content/MageDef", shows[1]);
		Assert.Contains ("UpgradeLabel: Upgrade to Level ^cf00f2", shows[2]);
		Assert.Contains ("UpgradeAlert(Clone)/DescriptionText: ^cf00f300 Coins", shows[2]);
		Assert.Contains ("ArcherDef/TitleItem: Wall Archer ^cf00f[LVL 2]", shows[3]);
		Assert.Equal (ShopJobsTests.Count (shows[1], "Coin") - 300, ShopJobsTests.Count (shows[3], "Coin"));

		string second = host.Run (Start + HostRunner.Room ("DefenderButton") + "show\nquit\n");
		Assert.Contains ("ArcherDef/TitleItem: Wall Archer ^cf00f[LVL 2]", second);
		Assert.Equal (ShopJobsTests.Count (shows[3], "Coin"), ShopJobsTests.Count (second, "Coin"));
	}

	// The second hero slot: the bow hero (unlocked with the voucher's gems) goes on the moon tile and the sword hero keeps
	// his slot (with one slot the bow hero would take it). The hero room's tutorial was seen in the save: nothing to skip.
	[Fact]
	public void AHeroSlotIsBoughtForCoinsAndASecondHeroJoinsTheBar ()
	{
		var host = save.Copy ();
		const string heroes = "click R_HeroCustom" + Content + "Archer/PanelButton/";
		string first = host.Run (Start + HostRunner.Voucher ("STARTERPACK", 2) + HostRunner.Room ("GeneralButton")
			+ "click R_GeneralCustom" + Content + "SLOT_HERO/PanelButton/Buy\nwait 1\nshow\n" + Alert + "BuyWarningAlert(Clone)/OkButton\nwait 1\nshow\n"
			+ HostRunner.Room ("HeroButton", 0) + heroes + "Buy\nwait 1\n" + Alert + "BuyWarningAlert(Clone)/OkButton\nwait 1\n" + heroes + "Equip\nwait 1\n"
			+ Alert + "SelectSlotAlert(Clone)/SlotTilePanel/SLOT_ATTACKER_TILE_Moon/Avatar\nwait 1\n"
			+ "click R_HeroCustom/BottomAnchor/PanelMenuActive/AttackerPanel/SLOT_ATTACKER_Swordman/Avatar\nwait 1\nshow\nquit\n");
		var shows = first.Split ("room: ");
		Assert.Contains ("BuyWarningAlert(Clone)/Message: Purchase \"Hero Slot\"", shows[1]);
		Assert.Contains ("BuyWarningAlert(Clone)/OkButton/Price: 375", shows[1]);
		Assert.Contains ("SLOT_HERO/TitleItem: HERO SLOT ^cf00f[1 SLOT]", shows[1]);
		Assert.Contains ("SLOT_HERO/TitleItem: HERO SLOT ^cf00f[2 SLOT]", shows[2]);
		Assert.Contains ("SLOT_HERO/PricePanel/BuyPrice/Value: 750", shows[2]);
		Assert.Equal (ShopJobsTests.Count (shows[1], "Coin") - 375, ShopJobsTests.Count (shows[2], "Coin"));
		Assert.Contains ("alert: SelectSlotAlert(Clone)", shows[3]);
		Assert.DoesNotContain ("error:", first);

		string second = host.Run (Start + HostRunner.Room ("GeneralButton") + "show\nclick R_GeneralCustom" + Content + "CASTLE_NAITO/DetailButton\nwait 1\nshow\nquit\n");
		Assert.Contains ("SLOT_HERO/TitleItem: HERO SLOT ^cf00f[2 SLOT]", second);
		// The castle's detail: its health and armour, no other row.
		string castle = second.Split ("room: ")[^1];
		Assert.Contains ("UpgradeAlert(Clone)/Attribute1/LabelFromText: 1000\n", castle);
		Assert.Contains ("UpgradeAlert(Clone)/Attribute2/LabelFromText: 2\n", castle);
		Assert.DoesNotContain ("Attribute3", castle);
		Assert.Equal (ShopJobsTests.Count (shows[2], "Coin"), ShopJobsTests.Count (second, "Coin"));
	}
}
