/*
 * Defines a panel type by id, name and strength, each mapped to an XML attribute through a
 * property over a protected field; PuzzlePanel.TypePanel points to an instance.
 */
using System;
using System.Xml.Serialization;

public class PuzzleTypePanel
{
    #region Variables

    protected int id;
    protected string name;
    protected int strength;
    #endregion

    #region Constructor

    public PuzzleTypePanel()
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

    [XmlAttributeAttribute("strength")]
    public int Strength
    {
        get { return strength; }
        set { strength = value; }
    }

    #endregion

    #region Overrides of Object

    public override string ToString()
    {
        return string.Format("[PuzzleTypePanel: id={0}, name={1}, strength={2}]", id, name, strength);
    }

    #endregion
}
