using UnityEngine;

/// <summary>
/// Piesa Horizontal/Vertical
/// </summary>
[AddComponentMenu("JMF/Pieces/VHPiece")]
public class VHPiece : PieceDefinition {

    private WinningConditions wc { get { return JMFUtils.wc; } }

    public override void onPieceDestroyed(GamePiece gp)
    {
        wc.DecreaseTotalPiece(gp);
        ZenvirixNaitoManager.Instance.dataManager.AddMatchTile(gp.slotNum);
    }

    /// <summary>
    /// Performs the piece power
    /// </summary>
    public override bool performPower(int[] arrayRef)
    {
        doPowerHorizontalVertical(arrayRef);
        return false;
    }

    /// <summary>
    /// Checks to see if power is matched
    /// </summary>
    public override bool powerMatched(int posX1, int posY1, int posX2, int posY2, bool execute, PieceDefinition thisPd, PieceDefinition otherPd)
    {
        return false;
    }

    /// <summary>
    /// Matches the conditions.
    /// </summary>
    /// <returns><c>true</c>, if conditions was matched, <c>false</c> otherwise.</returns>
    /// <param name="xPos">X position.</param>
    /// <param name="yPos">Y position.</param>
    /// <param name="linkedCubesX">Linked cubes X.</param>
    /// <param name="linkedCubesY">Linked cubes Y.</param>
    public override bool matchConditions(int xPos, int yPos, System.Collections.Generic.List<Board> linkedCubesX, System.Collections.Generic.List<Board> linkedCubesY)
    {
        return false;
    }

    /// <summary>
    /// Does the Horizontal/Vertical power
    /// </summary>
    public void doPowerHorizontalVertical(int[] pos)
    {
        // pos needs at least two entries.
        gm.audioScript.playSound(PlayFx.ARROWFX);
        float fade = 0.1f;

        gm.animScript.doAnim(animType.ARROWV, pos[0], pos[1], string.Empty, 0);
        gm.animScript.doAnim(animType.ARROWH, pos[0], pos[1], string.Empty, 0);

        // pos[0] is the column and pos[1] the row. This loop clears the column outward, one cell
        // further each step, so a cell three steps away starts after 3 × 0.1 = 0.3 seconds.
        for (int i = 0; i < gm.boardHeight; i++)
        {
            // Steps past either edge are skipped. At i = 0 both checks pass, so the tile's own
            // cell is scheduled twice here and twice more below.
            if (pos[1] - i >= 0)
                StartCoroutine(gm.destroyInTime(pos[0], pos[1] - i, fade * i));

            if (pos[1] + i < gm.boardHeight)
                StartCoroutine(gm.destroyInTime(pos[0], pos[1] + i, fade * i));
        }

        // Clears the row outward with the same delay per step.
        for (int j = 0; j < gm.boardWidth; j++)
        {
            if (pos[0] - j >= 0)
                StartCoroutine(gm.destroyInTime(pos[0] - j, pos[1], fade * j));

            if (pos[0] + j < gm.boardWidth)
                StartCoroutine(gm.destroyInTime(pos[0] + j, pos[1], fade * j));
        }
    }

}
