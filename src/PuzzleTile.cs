/*
 * Tile definition whose id, name, typeId and index come from XML attributes through properties
 * over protected fields. TypeTile is a public field without attributes, so XmlSerializer treats it
 * as a child element. PuzzleColumnData.Tile refers to instances of this class.
 */
using System;
using System.Xml.Serialization;

public class PuzzleTile
{
    #region Variables

    protected int id;
    protected string name;
    protected int typeId;
    protected int index;

    /// <summary>
    /// Links to the tile type that carries the score; ToString prints it through PuzzleTypeTile's
    /// own ToString.
    /// </summary>
    public PuzzleTypeTile TypeTile;
    #endregion

    #region Constructor

    public PuzzleTile()
    {

    }
    #endregion

    #region Getters & Setters

    [XmlAttributeAttribute("id")]
    public int Id
    {
        get
        {
            return id;
        }
        set
        {
            id = value;
        }
    }

    [XmlAttributeAttribute("name")]
    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }

    [XmlAttributeAttribute("typeId")]
    public int TypeId
    {
        get
        {
            return typeId;
        }
        set
        {
            typeId = value;
        }
    }

    [XmlAttributeAttribute("index")]
    public int Index
    {
        get
        {
            return index;
        }
        set
        {
            index = value;
        }
    }

    #endregion

    #region Overrides of Object

    public override string ToString()
    {
        return string.Format("[PuzzleTile: id={0}, name={1}, index={2}, typeId={3}, TypeTile={4}]", id, name, index, typeId, TypeTile);
    }

    #endregion
}
