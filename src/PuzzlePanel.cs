/*
 * Panel definition whose id, name and typeId come from XML attributes through properties over
 * protected fields. TypePanel is a public field with no attribute, so XmlSerializer handles it as
 * a child element. ToString prints it through that type's own ToString.
 */
using System;
using System.Xml.Serialization;

public class PuzzlePanel
{
    #region Variables

    /// <summary>
    /// XmlSerializer reads and writes these only through the public properties below, not directly.
    /// </summary>
    protected int id;
    protected string name;
    protected int typeId;

    public PuzzleTypePanel TypePanel;
    #endregion

    #region Constructor

    public PuzzlePanel()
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

    #endregion

    #region Overrides of Object

    public override string ToString()
    {
        return string.Format("[PuzzlePanel: id={0}, name={1}, typeId={2}, TypePanel={3}]", id, name, typeId, TypePanel);
    }

    #endregion
}
