// Stand-in for the JMF match-3 framework's BoardLayout (customised by the game), see README.
using UnityEngine;

/// <summary>
/// The level layout, one slot per cell in the level's row order (top row first), filled by
/// ZenvirixPuzzleManager.SetupPuzzleData: panel kind (0 no cell, 1 plain, 2 frost, 3 rock, 4 locked,
/// 5 cage, 6 cave), panel strength, piece type (index in pieceScripts), colour (-1 random) and a
/// parameter. pieceScripts: 0 normal, 1 horizontal, 2 vertical, 3 bomb, 4 wild (five), 5 treasure,
/// 6 six, 7 cross (VHPiece).
/// </summary>
public class BoardLayout : MonoBehaviour {
	public int[] panelArray;
	public int[] pStrength;
	public int[] pieceArray;
	public int[] colorArray;
	public int[] paramValues;
	public PieceDefinition[] pieceScripts;

	public void initMe() {
		GameManager gm = GetComponent<GameManager>();
		int n = gm.boardWidth * gm.boardHeight;
		panelArray = new int[n];
		pStrength = new int[n];
		pieceArray = new int[n];
		colorArray = new int[n];
		paramValues = new int[n];
	}
}
