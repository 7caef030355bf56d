// Stand-in for the JMF match-3 framework's PieceDefinition and piece types (customised by the game), see README.
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A piece type (a component on the board object). Matching asks matchConditions which special piece a
/// line makes, a swap asks powerMatched, a destroyed piece gets onPieceDestroyed and then performPower
/// (arrayRef = x, y, colour).
/// </summary>
public abstract class PieceDefinition : MonoBehaviour {
	public int baseScore = 10;
	public int[] scorePerCube = { 10, 10, 10, 10, 10, 10 };

	public GameManager gm {
		get { return JMFUtils.gm; }
	}

	public virtual bool matchConditions(int xPos, int yPos, List<Board> linkedCubesX, List<Board> linkedCubesY) {
		return false;
	}

	public virtual void onPieceDestroyed(GamePiece gp) {
		JMFUtils.wc.DecreaseTotalPiece(gp);
		ZenvirixNaitoManager.Instance.dataManager.AddMatchTile(gp.slotNum);
	}

	public virtual bool performPower(int[] arrayRef) {
		return false;
	}

	public virtual bool powerMatched(int posX1, int posY1, int posX2, int posY2, bool execute, PieceDefinition thisPd, PieceDefinition otherPd) {
		return false;
	}
}

public class NormalPiece : PieceDefinition {
}

/// <summary>Made by a row of four; clears its row.</summary>
public class HorizontalPiece : PieceDefinition {
	public override bool matchConditions(int xPos, int yPos, List<Board> linkedCubesX, List<Board> linkedCubesY) {
		return linkedCubesX.Count == 4 && linkedCubesY.Count < 3;
	}

	public override bool performPower(int[] arrayRef) {
		gm.destroyRect(0, arrayRef[1], gm.boardWidth - 1, arrayRef[1]);
		return true;
	}
}

/// <summary>Made by a column of four; clears its column.</summary>
public class VerticalPiece : PieceDefinition {
	public override bool matchConditions(int xPos, int yPos, List<Board> linkedCubesX, List<Board> linkedCubesY) {
		return linkedCubesY.Count == 4 && linkedCubesX.Count < 3;
	}

	public override bool performPower(int[] arrayRef) {
		gm.destroyRect(arrayRef[0], 0, arrayRef[0], gm.boardHeight - 1);
		return true;
	}
}

/// <summary>Made where a row and a column of three cross; clears the cells around it.</summary>
public class BombPiece : PieceDefinition {
	public override bool matchConditions(int xPos, int yPos, List<Board> linkedCubesX, List<Board> linkedCubesY) {
		return linkedCubesX.Count >= 3 && linkedCubesY.Count >= 3;
	}

	public override bool performPower(int[] arrayRef) {
		gm.destroyRect(arrayRef[0] - 1, arrayRef[1] - 1, arrayRef[0] + 1, arrayRef[1] + 1);
		return true;
	}
}

/// <summary>The wild piece, made by a line of five: swapped with a piece it clears that colour.</summary>
public class SpecialFive : PieceDefinition {
	public override bool matchConditions(int xPos, int yPos, List<Board> linkedCubesX, List<Board> linkedCubesY) {
		return linkedCubesX.Count == 5 || linkedCubesY.Count == 5;
	}

	public override bool powerMatched(int posX1, int posY1, int posX2, int posY2, bool execute, PieceDefinition thisPd, PieceDefinition otherPd) {
		if (execute) {
			int colour = gm.board[posX2, posY2].piece.slotNum;
			gm.board[posX1, posY1].piece = new GamePiece(gm.pieceTypes[0], colour);
			gm.destroyColour(colour);
		}
		return true;
	}

	public override bool performPower(int[] arrayRef) {
		gm.destroyColour(arrayRef[2]);
		return true;
	}
}

/// <summary>Made by a line of six or more; clears the whole board.</summary>
public class SpecialSix : PieceDefinition {
	public override bool matchConditions(int xPos, int yPos, List<Board> linkedCubesX, List<Board> linkedCubesY) {
		return linkedCubesX.Count >= 6 || linkedCubesY.Count >= 6;
	}

	public override bool performPower(int[] arrayRef) {
		gm.destroyRect(0, 0, gm.boardWidth - 1, gm.boardHeight - 1);
		return true;
	}
}

/// <summary>Never matches nor breaks; collected when it reaches the bottom of its column.</summary>
public class TreasurePiece : PieceDefinition {
	public override void onPieceDestroyed(GamePiece gp) {
		JMFUtils.wc.DecreaseTotalPiece(gp);
		gm.audioScript.playSound(PlayFx.TREASURECOLLECTED);
	}
}
