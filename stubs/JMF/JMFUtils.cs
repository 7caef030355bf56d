// Stand-in for the JMF match-3 framework's JMFUtils and JMFRelay (customised by the game), see README.
using UnityEngine;

public static class JMFUtils {
	/// <summary>Set by the board and its WinningConditions when they wake.</summary>
	public static GameManager gm;
	public static WinningConditions wc;

	/// <summary>The game's effects come from PoolManager pools, so they go back there.</summary>
	public static bool isPooling {
		get { return true; }
	}

	/// <summary>Index in gm.pieceTypes of the piece type a piece name ends with, else -1.</summary>
	public static int checkTypeGems(string pieceName) {
		for (int i = 0; i < gm.pieceTypes.Length; i++) {
			if (pieceName.EndsWith("_" + gm.pieceTypes[i].GetType().Name))
				return i;
		}
		return -1;
	}
}

/// <summary>
/// Between the item menu and the board: while an item is chosen, a touch on the board selects a cell
/// into SceneProperties.selectedBoard.
/// </summary>
public static class JMFRelay {
	static string item;

	public static void SelectedItem(string avatar) {
		item = avatar;
	}

	public static void UnselectBoard() {
		item = null;
		SceneProperties.selectedBoard = null;
		SceneProperties.selectedPiece = null;
	}

	internal static void SelectBoard(Board board) {
		if (item != null && board.piece != null) {
			SceneProperties.selectedBoard = board;
			SceneProperties.selectedPiece = board.piece;
		}
	}
}
