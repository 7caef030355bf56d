/*
 * Defines a tile type by id, name and score, each mapped to an XML attribute through a property
 * over a protected field; PuzzleTile.TypeTile points to an instance.
 */
using System;
using System.Xml.Serialization;

public class PuzzleTypeTile
{
    #region Variables

    protected int id;
    protected string name;
    protected int score;
    #endregion

    #region Constructor

    public PuzzleTypeTile()
    {

    }
    #endregion

    #region Getters & Setters

    [XmlAttributeAttribute("id")]
    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    [XmlAttributeAttribute("name")]
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    [XmlAttributeAttribute("score")]
    public int Score
    {
        get { return score; }
        set { score = value; }
    }

    #endregion

    #region Overrides of Object

    public override string ToString()
    {
        return string.Format("[PuzzleTypeTile: id={0}, name={1}, score={2}]", id, name, score);
    }

    #endregion
}
