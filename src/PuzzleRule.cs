/*
 * One goal or rule entry read from XML: the isParent attribute fills isMainGoals, type and mode
 * are enum attributes, and tileId, value, validate, grid position and color are plain attributes.
 */
using System;
using System.Xml.Serialization;

public class PuzzleRule
{
    #region Variables

    [XmlAttributeAttribute("isParent")]
    public bool isMainGoals;

    [XmlAttributeAttribute("type")]
    public Sys_RuleType Type;

    [XmlAttributeAttribute("mode")]
    public Sys_PuzzleMode mode;

    [XmlAttributeAttribute("tileId")]
    public int tileId;

    [XmlAttributeAttribute("value")]
    public int value;

    [XmlAttributeAttribute("validate")]
    public int validate;

    [XmlAttributeAttribute("xPos")]
    public int xPos;

    [XmlAttributeAttribute("yPos")]
    public int yPos;

    [XmlAttributeAttribute("color")]
    public string color;

    /// <summary>
    /// XmlText maps the element's inner text, not an attribute, to this field.
    /// </summary>
    [XmlTextAttribute]
    public string description;
    #endregion

    #region Constructor

    public PuzzleRule()
    {

    }
    #endregion

    #region Overrides of Object

    public override string ToString()
    {
        return string.Format("[PuzzleRule: isMainGoals={0}, Type={1}, mode={2}, tileId={3}, value={4}, validate={5}, xPos={6}, yPos={7}, description={8}]",
            isMainGoals, Type, mode, tileId, value, validate, xPos, yPos, description);
    }

    #endregion
}
