// Stand-in for the JMF match-3 framework's WinningConditions (customised by the game), see README.
using UnityEngine;

/// <summary>
/// The goals of the level (SceneProperties.CurrentLevel) and its end. The main goal and the (up to
/// three) mini goals each ask for `value` matched tiles of tile `tileId` (0: any tile); a rule that is
/// not MAXTILE gives the limits, `value` moves and `validate` seconds (0: none). Treasure pieces on the
/// board must be brought down, special panels on it worn away. A war level keeps its mini goals but
/// ends with its castles.
/// </summary>
public class WinningConditions : MonoBehaviour {
	public bool IsGameOver;
	public bool IsMaxMovesGame;
	public bool IsTimerGame;
	public bool IsTreasureGame;
	public bool IsClearFrostGame;
	public bool IsClearRockGame;
	public bool IsClearLockedGame;
	public bool IsClearCageGame;
	public bool IsClearCaveGame;
	public Color treasureColor = Color.white;

	internal int movesLeft;
	internal float timeLeft;
	int treasuresLeft;
	bool hasGoal;
	bool isWar;
	// Goal 0 is the main goal, 1-3 the mini goals: tiles still to match, and their colour (-1 any).
	int[] left = new int[4];
	int[] colour = new int[4];

	void Awake() {
		JMFUtils.wc = this;
		PuzzleData data = SceneProperties.CurrentLevel.puzzleData;
		for (int i = 0; i < data.miniGoals.Length && i < 3; i++)
			SetGoal(i + 1, data.miniGoals[i]);
		isWar = SceneProperties.CurrentLevel.type == Sys_LevelType.WAR;
		if (isWar)
			return;
		foreach (PuzzleRule rule in data.rules) {
			if (rule.Type != Sys_RuleType.MAXTILE) {
				movesLeft = rule.value;
				timeLeft = rule.validate;
			}
		}
		IsMaxMovesGame = movesLeft > 0;
		IsTimerGame = timeLeft > 0;
		SetGoal(0, data.mainGoals[0]);
	}

	void SetGoal(int i, PuzzleRule rule) {
		left[i] = rule.value;
		colour[i] = (rule.tileId == 0) ? -1 : ItemPuzzleCollections.getInstance().getTile(rule.tileId).Index;
		if (!string.IsNullOrEmpty(rule.color)) {
			int rgb = System.Convert.ToInt32(rule.color.TrimStart('#'), 16);
			treasureColor = new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f, 1f);
		}
	}

	/// <summary>Called by the board once it is built: the treasure and clear goals come from it.</summary>
	internal void Begin(Board[,] board) {
		foreach (Board b in board) {
			if (b.piece != null && b.piece.pd is TreasurePiece)
				treasuresLeft++;
			if (b.panel.durability > 0) {
				IsClearFrostGame |= b.panel.kind == 2;
				IsClearRockGame |= b.panel.kind == 3;
				IsClearLockedGame |= b.panel.kind == 4;
				IsClearCageGame |= b.panel.kind == 5;
				IsClearCaveGame |= b.panel.kind == 6;
			}
		}
		IsTreasureGame = treasuresLeft > 0;
		hasGoal = left[0] > 0 || IsTreasureGame || JMFUtils.gm.PanelsLeft() > 0;
	}

	/// <summary>A destroyed piece counts for the goals of its colour; a treasure piece is collected.</summary>
	public void DecreaseTotalPiece(GamePiece gp) {
		if (gp.pd is TreasurePiece) {
			treasuresLeft--;
			return;
		}
		for (int i = 0; i < 4; i++) {
			if (left[i] > 0 && (colour[i] < 0 || colour[i] == gp.slotNum)) {
				left[i]--;
				if (i > 0 && left[i] == 0) {
					if (i == 1) SceneProperties.currentLevelResult.MiniGoal1Success = true;
					if (i == 2) SceneProperties.currentLevelResult.MiniGoal2Success = true;
					if (i == 3) SceneProperties.currentLevelResult.MiniGoal3Success = true;
					NotificationCenter.DefaultCenter().PostNotification(gameObject, "CompleteMiniGoal", i - 1);
				}
			}
		}
	}

	internal string Status() {
		string s = "Score " + JMFUtils.gm.score;
		if (IsMaxMovesGame) s += "  Moves " + movesLeft;
		if (IsTimerGame) s += "  Time " + Mathf.CeilToInt(timeLeft);
		if (!isWar) s += "  Goal " + left[0];
		if (IsTreasureGame) s += "  Treasures " + treasuresLeft;
		return s;
	}

	/// <summary>Called by the board when it is still: ends the level when it is won or lost.</summary>
	internal void Check() {
		if (IsGameOver)
			return;
		if (isWar) {
			if (ZenvirixNaitoManager.Instance.warManager.IsGameOver)
				Finish(SceneProperties.currentLevelResult.MainGoalSuccess);
		}
		else if (hasGoal && left[0] <= 0 && treasuresLeft <= 0 && JMFUtils.gm.PanelsLeft() == 0)
			Finish(true);
		else if ((IsMaxMovesGame && movesLeft <= 0) || (IsTimerGame && timeLeft <= 0))
			Finish(false);
	}

	/// <summary>Saves the result, keeps the rewards of a won level for the level map, pays a won two-player war's bet, and shows it.</summary>
	void Finish(bool win) {
		IsGameOver = true;
		JMFUtils.gm.isGameOver = true;
		JMFRelay.UnselectBoard();
		PuzzleLevelData level = SceneProperties.CurrentLevel;
		CurrentDataLevel result = SceneProperties.currentLevelResult;
		result.MainGoalSuccess = win;
		result.YourScore = JMFUtils.gm.score;
		SettingCollections.getInstance().AddResultData<CurrentDataLevel>(result.Id, result);
		ZenvirixDataManager dataManager = ZenvirixNaitoManager.Instance.dataManager;
		if (win)
			dataManager.SetRewardsTemp(level.level, level.levelType);
		if (SceneProperties.isBattleConnected) {
			// A two-player war's bet: the winner takes the pot, both stakes.
			if (win)
				dataManager.AddCoin(2 * SceneProperties.coinBidding);
			SceneProperties.coinBidding = 0;
		}
		dataManager.SaveData();
		NotificationCenter.DefaultCenter().PostNotification(gameObject, "ProcessAchievement", result);
		NotificationCenter.DefaultCenter().PostNotification(gameObject, "PostScoreToGPG", new ScorePostData(JMFUtils.gm.score, level.level, level.levelType));
		JMFUtils.gm.audioScript.playSound(win ? PlayFx.WIN_PUZZLE : PlayFx.LOSE_PUZZLE);
		ZenvirixNaitoManager.Instance.eventManager.ShowMissionAlert.ShowMissionStatus(result);
	}
}
