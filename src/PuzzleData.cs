/*
 * Holds a puzzle's mini goals, main goals and rules as PuzzleRule arrays, plus the grid as rows of
 * cells under list. Read as a document its root element is data; inside PuzzleLevelData it appears
 * as a PuzzleData element.
 */
using System;
using System.Xml.Serialization;

[XmlRootAttribute("data")]
public class PuzzleData
{
    [XmlArrayAttribute("miniGoals")]
    [XmlArrayItemAttribute("PuzzleRule")]
    public PuzzleRule[] miniGoals;

    [XmlArrayAttribute("mainGoals")]
    [XmlArrayItemAttribute("PuzzleRule")]
    public PuzzleRule[] mainGoals;

    [XmlArrayAttribute("rules")]
    [XmlArrayItemAttribute("PuzzleRule")]
    public PuzzleRule[] rules;

    [XmlArrayAttribute("list")]
    [XmlArrayItemAttribute("PuzzleRowData")]
    public PuzzleRowData[] list;
    #region Constructor

    public PuzzleData()
    {

    }
    #endregion

    #region Overrides of Object

    public override string ToString()
    {
        return string.Format("[PuzzleData: rules={0}, list={1}]", miniGoals, list);
    }

    #endregion
}
