// Stand-in for the JMF match-3 framework's Board, BoardPanel, PanelDefinition, FrostPanel and GamePiece (customised by the game), see README.
using UnityEngine;

/// <summary>One cell of the board: its piece, its panel and its position (arrayRef = x, y).</summary>
public class Board {
	public GamePiece piece;
	public BoardPanel panel;
	public int[] arrayRef;

	internal Board(int x, int y, BoardPanel panel) {
		arrayRef = new int[] { x, y };
		this.panel = panel;
	}

	public void convertToSpecial(PieceDefinition pd, int slotNum) {
		piece = new GamePiece(pd, slotNum);
		JMFUtils.gm.dirty = true;
	}

	/// <summary>Destroys the piece in this cell, which also wears its panel down.</summary>
	public void destroyBox() {
		JMFUtils.gm.destroyPiece(this);
		JMFUtils.gm.dirty = true;
	}

	/// <summary>Wears the panel of this cell down by one, leaving the piece.</summary>
	public void destroyMarked() {
		panel.hit();
		JMFUtils.gm.dirty = true;
	}
}

/// <summary>
/// The panel under a piece. A special panel (pnd set) has a durability that each destroyed piece on it
/// wears down by one; the clear goals want them all at 0.
/// </summary>
public class BoardPanel {
	public PanelDefinition pnd;
	public int durability;
	internal int kind;

	internal BoardPanel(int kind, int strength) {
		this.kind = kind;
		if (kind >= 2) {
			pnd = (kind == 2) ? new FrostPanel() : new PanelDefinition();
			durability = Mathf.Max(1, strength);
		}
	}

	internal void hit() {
		if (pnd != null && durability > 0) {
			durability--;
			JMFUtils.gm.audioScript.playSound(pnd is FrostPanel ? PlayFx.ICEP : PlayFx.ROCKP);
		}
	}
}

public class PanelDefinition {
}

public class FrostPanel : PanelDefinition {
}

/// <summary>
/// A piece: its type, its colour (slotNum 0-5 = Cloud, Meteorit, Moon, Planet, Star, Sun) and its
/// name, the tile name and the type name, e.g. "Cloud_NormalPiece".
/// </summary>
public class GamePiece {
	public PieceDefinition pd;
	public string pieceName;
	public int slotNum;

	internal GamePiece(PieceDefinition pd, int slotNum) {
		this.pd = pd;
		this.slotNum = slotNum;
		pieceName = ZenvirixTools.getTileTypeById((slotNum + 1).ToString()) + "_" + pd.GetType().Name;
	}
}
