using System.Text.RegularExpressions;

namespace Game.Tests;

/// Job 7: a war level. A new player wins puzzle levels 1 and 2, redeems the server's welcome voucher (levels 1 and 2 do not
/// always pay the 200 coins of a Gale), buys a Gale in the item shop and puts it on the item bar, sets the Swordman on cloud
/// tiles in the hero room and plays level 3, the first war level.
public class WarJobsTests
{
	const string Alert = "click HUDCamera/AlertMessage/";

	// Levels 1 and 2 won by 12 passes of every swap, the voucher, the Gale and the Swordman set, then level 3 from the map.
	static string NewGameToLevel3 ()
	{
		// A level from the map, its briefing's button, the goal shown on the board closed. Level 3 may first offer an item (closed).
		static string Play (int level) => HostRunner.OpenLevel (level, 3, 10, 3, offerWait: 3);
		const string items = "click R_ItemCustom/CenterAnchor/ItemList/ScrollableArea/Content/BATTLE_GALE/PanelButton/";
		string win = HostRunner.Swaps (12) + "wait 3\n" + HostRunner.HomeToMap ();
		return HostRunner.NewGame () + Play (1) + win + Play (2) + win + HostRunner.Voucher ("WELCOME500")
			+ HostRunner.Room ("ItemButton") + items + "Buy\nwait 1\n" + Alert + "BuyWarningAlert(Clone)/OkButton\nwait 1\n" + items + "Equip\nwait 1\n"
			+ Alert + "SelectSlotAlert(Clone)/SlotItemPanel/None/Avatar\nwait 1\n"
			+ HostRunner.Room ("HeroButton") + "click R_HeroCustom/CenterAnchor/ItemList/ScrollableArea/Content/Swordman/PanelButton/Equip\nwait 1\n"
			+ Alert + "SelectSlotAlert(Clone)/SlotTilePanel/SLOT_ATTACKER_TILE_Cloud/Avatar\nwait 1\n"
			+ "click HUDCamera/SlotBottom/NavigatorPanel/LevelSelectButton\nwait 4\nshow\n" + Play (3);
	}

	// The last HUD coin count a show printed.
	static int Coins (string output)
	{
		return int.Parse (Regex.Matches (output, "CoinQty: ([0-9,]+)")[^1].Groups[1].Value.Replace (",", ""));
	}

	[Fact]
	public void AWarLevelIsLostWithoutHeroesAndWonBySummoningThemAndTouchingAnItemOntoTheEnemyCastle ()
	{
		var host = new HostRunner ();
		// Lost: no move on the board, so no hero; then Retry, the Gale touched onto the enemy castle (field x 31) and moves.
		string output = host.Run (NewGameToLevel3 () + "show\nwait 60\nshow\n" + Alert + "ShowMissionAlert(Clone)/PanelButton/OkButton\nwait 10\n"
			+ Alert + "InfoAlert(Clone)/CloseButton\nwait 3\nclick NaitoMenu/MenuButton\nwait 2\n"
			+ "click NaitoMenu/ScrollableArea/Content/ItemMenuPanel/SLOT_ITEM_BATTLE_GALE/Avatar\nwait 1\ntouch 1260 360\nwait 0.1\nshow\n"
			+ HostRunner.Swaps (20, 7, 6) + "show\n" + HostRunner.Swaps (50, 7, 6) + "wait 5\nshow\n" + Alert + "ShowMissionAlert(Clone)/PanelButton/CancelButton\nwait 10\nshow\nquit\n");
		// The castles' health bars, one per show on the field.
		const string enemy = "text War - EnemyHealthCastle/textMesh: ";
		var shows = output.Split (enemy);
		Assert.Equal (6, shows.Length);
		Assert.StartsWith ("800/800\ntext War - PlayerHealthCastle/textMesh: 1000/1000", shows[1]);
		Assert.Contains ("StatusIcon: YOU LOSE!", shows[1]);
		Assert.StartsWith ("800/800\ntext War - PlayerHealthCastle/textMesh: 0/1000", shows[2]);
		// The Gale (10, less the armour) hits at the castle before any hero is out; damage shows where it lands.
		Assert.Contains ("PoolManager/WarPooling/DamageMessage(Clone): -9\n", shows[2]);
		Assert.True (int.Parse (shows[3].Split ('/')[0]) < 800);
		Assert.Contains ("text WarGame/Foreground/HeroSpawner/Swordman_", shows[4]);
		Assert.Contains ("StatusIcon: YOU WIN!", shows[4]);
		Assert.StartsWith ("0/800\n", shows[5]);
		// Back on the map with the level's coins.
		Assert.True (Coins (shows[5]) > Coins (shows[0]));
		Assert.DoesNotContain ("Exception", output.Substring (output.IndexOf (enemy), output.LastIndexOf (enemy) - output.IndexOf (enemy)));
	}
}
