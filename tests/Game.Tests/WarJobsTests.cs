using System.Text.RegularExpressions;

namespace Game.Tests;

/// A war level. A new player wins puzzle levels 1 and 2, redeems the server's welcome voucher (levels 1 and 2 do not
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
		const string outcome = "StatusIcon: YOU ", enemy = "text War - EnemyHealthCastle/textMesh: ";
		var host = new HostRunner ();
		string map, start, lost, touched, fight = "", end = "", home;
		using (var player = new Player (host)) {
			map = player.Do (NewGameToLevel3 ());
			start = player.Do ("show");
			// Lost: no move on the board, so no hero; the enemies take the castle in about 50 s.
			lost = player.Do ("wait 60\nshow");
			for (int i = 0; i < 12 && !lost.Contains (outcome); i++)
				lost = player.Do ("wait 5\nshow");
			// Retry, the Gale touched onto the enemy castle (field x 31), then passes of every swap until the war ends
			// (the heroes the cloud tiles summon take some 30 passes, how many is chance).
			touched = player.Do ("wait 2\n" + Alert + "ShowMissionAlert(Clone)/PanelButton/OkButton\nwait 10\n" + Alert + "InfoAlert(Clone)/CloseButton\nwait 3\n"
				+ "click NaitoMenu/MenuButton\nwait 2\nclick NaitoMenu/ScrollableArea/Content/ItemMenuPanel/SLOT_ITEM_BATTLE_GALE/Avatar\nwait 1\n"
				+ "touch 1260 360\nwait 0.1\nshow");
			// The fight is chance: a war lost again is retried, twice at most.
			for (int war = 0; war < 3 && !end.Contains ("YOU WIN!"); war++) {
				if (war > 0)
					fight += player.Do ("wait 2\n" + Alert + "ShowMissionAlert(Clone)/PanelButton/OkButton\nwait 10\n" + Alert + "InfoAlert(Clone)/CloseButton\nwait 3\nshow");
				end = "";
				for (int pass = 0; pass < 200 && !end.Contains (outcome); pass++)
					fight += end = player.Do (HostRunner.Swaps (1, 7, 6) + "show");
			}
			home = player.Do ("wait 5\n" + Alert + "ShowMissionAlert(Clone)/PanelButton/CancelButton\nwait 10\nshow");
		}
		Assert.Contains (enemy + "800/800\ntext War - PlayerHealthCastle/textMesh: 1000/1000", start);
		Assert.Contains ("StatusIcon: YOU LOSE!", lost);
		Assert.Contains (enemy + "800/800\ntext War - PlayerHealthCastle/textMesh: 0/1000", lost);
		// The Gale (10, less the armour) hits at the castle before any hero is out; damage shows where it lands.
		Assert.Contains ("PoolManager/WarPooling/DamageMessage(Clone): -9\n", touched);
		Assert.True (int.Parse (touched.Split (enemy)[1].Split ('/')[0]) < 800);
		Assert.Contains ("text WarGame/Foreground/HeroSpawner/Swordman_", fight);
		Assert.Contains ("StatusIcon: YOU WIN!", end);
		Assert.Contains (enemy + "0/800\n", end);
		// Back on the map with the level's coins.
		Assert.DoesNotContain (enemy, home);
		Assert.True (Coins (home) > Coins (map));
		Assert.DoesNotContain ("Exception", start + lost + touched + fight);
	}
}
