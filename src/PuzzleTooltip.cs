/*
 * A tooltip text with an ordering index, sortable by ascending index through CompareTo.
 */
using System;
using System.Xml.Serialization;

public class PuzzleTooltip : IComparable
{
    public int index;
    [XmlText]
    public string tooltip;

    public PuzzleTooltip()
    {

    }
    /// <summary>
    /// obj must be a non-null PuzzleTooltip. Index 2 against 5 returns a negative value.
    /// </summary>
    public int CompareTo(object obj)
    {
        PuzzleTooltip otherTempTile = (PuzzleTooltip)obj;
        return this.index.CompareTo(otherTempTile.index);
    }

    public override string ToString()
    {
        return string.Format("[PuzzleTooltip: tooltip={0}]", tooltip);
    }
}
