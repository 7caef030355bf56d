using System.Text;
using System.Text.RegularExpressions;

namespace Game.Tests;

/// Job 7: a war level. A new player wins puzzle levels 1 and 2, redeems the server's welcome voucher (levels 1 and 2 do not
/// always pay the 200 coins of a Gale), buys a Gale in the item shop and puts it on the item bar, sets the Swordman on cloud
/// tiles in the hero room and plays level 3, the first war level.
public class WarJobsTests
{
	const string Alert = "click HUDCamera/AlertMessage/";
	const string Skip = "click HUDCamera/TutorialWindow/SkipButton\nwait 2\n";
	const string Taps = "tap\nwait 2\ntap\nwait 2\ntap\nwait 2\n";

	// Every neighbouring swap of a board w wide and h high, pass after pass: a player trying moves.
	static string Swaps (int passes, int w, int h)
	{
		var script = new StringBuilder ();
		for (int pass = 0; pass < passes; pass++)
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
					script.Append (x < w - 1 ? $"swap {x} {y} {x + 1} {y}\n" : "").Append (y < h - 1 ? $"swap {x} {y} {x} {y + 1}\n" : "");
		return script.ToString ();
	}

	// A level from the map, its briefing's button, the goal shown on the board closed. Level 3 may first offer an item (closed).
	static string Play (int level)
	{
		return $"click LevelSelectPanel/LevelPlanet/Level{level}/Panel\nwait 3\n" + Alert + "BuyWarningAlert(Clone)/CloseButton\nwait 3\n"
			+ Alert + "ShowMissionAlert(Clone)/PanelButton/OkButton\nwait 10\n" + Alert + "InfoAlert(Clone)/CloseButton\nwait 3\n";
	}

	static string Room (string button)
	{
		return "click HUDCamera/SlotBottom/NavigatorPanel/" + button + "\nwait 3\n" + Skip;
	}

	static string NewGameToLevel3 ()
	{
		var script = new StringBuilder ("wait 8\n");
		for (int i = 0; i < 11; i++)
			script.Append ("tap\nwait 3\n");
		script.Append ("wait 5\nclick R_Story/SkipButton\nwait 3\nclick R_TitleScreen/StartButton\nwait 8\n" + Taps + Skip);
		for (int level = 1; level <= 2; level++)
			script.Append (Play (level) + Swaps (12, 7, 7) + "wait 3\n" + Alert + "ShowMissionAlert(Clone)/PanelButton/CancelButton\nwait 10\n" + Taps + Skip);
		script.Append ("click HUDCamera/SlotBottom/SettingButton\nwait 1\n" + Alert + "SettingAlert(Clone)/RestorePurchaseButton\nwait 1\n"
			+ "type HUDCamera/AlertMessage/VoucherAlert(Clone)/TextInput WELCOME500\n" + Alert + "VoucherAlert(Clone)/SubmitButton\nwait 3\n"
			+ Alert + "RewardAlert(Clone)/OkButton\nwait 2\n" + Alert + "SettingAlert(Clone)/CloseButton\nwait 1\n");
		const string items = "click R_ItemCustom/CenterAnchor/ItemList/ScrollableArea/Content/BATTLE_GALE/PanelButton/";
		script.Append (Room ("ItemButton") + items + "Buy\nwait 1\n" + Alert + "BuyWarningAlert(Clone)/OkButton\nwait 1\n" + items + "Equip\nwait 1\n"
			+ Alert + "SelectSlotAlert(Clone)/SlotItemPanel/None/Avatar\nwait 1\n");
		script.Append (Room ("HeroButton") + "click R_HeroCustom/CenterAnchor/ItemList/ScrollableArea/Content/Swordman/PanelButton/Equip\nwait 1\n"
			+ Alert + "SelectSlotAlert(Clone)/SlotTilePanel/SLOT_ATTACKER_TILE_Cloud/Avatar\nwait 1\n");
		return script + "click HUDCamera/SlotBottom/NavigatorPanel/LevelSelectButton\nwait 4\nshow\n" + Play (3);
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
			+ Swaps (20, 7, 6) + "show\n" + Swaps (50, 7, 6) + "wait 5\nshow\n" + Alert + "ShowMissionAlert(Clone)/PanelButton/CancelButton\nwait 10\nshow\nquit\n");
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
