/*
 * Describes one grid cell for XML loading: strength, tile id, tile type, a parameter value and a
 * panel type, each read from an attribute of the same name. The Tile object is excluded from XML
 * and must be attached after loading.
 */
using UnityEngine;
using DG.Tweening;
using System.Xml.Serialization;

public class PuzzleColumnData
{
    #region Variables

    [XmlAttributeAttribute("strength")]
    public int strength;
    [XmlAttributeAttribute("tileId")]
    public int tileId;
    [XmlAttributeAttribute("tileType")]
    public int tileType;
    [XmlAttributeAttribute("paramValue")]
    public int paramValue;

    /// <summary>
    /// XmlSerializer runs the constructor and field initializers, so when the XML omits this
    /// attribute panelType stays 1.
    /// </summary>
    [XmlAttributeAttribute("panelType")]
    public int panelType = 1;

    [XmlIgnore]
    public PuzzleTile Tile;

    #endregion

    #region Constructor

    public PuzzleColumnData()
    {

    }
    #endregion

    #region Getters & Setters

    public int TileId
    {
        get
        {
            return tileId;
        }
        set
        {
            tileId = value;
        }
    }

    public int TileType
    {
        get
        {
            return tileType;
        }
        set
        {
            tileType = value;
        }
    }

    public int Strength
    {
        get
        {
            return strength;
        }
        set
        {
            strength = value;
        }
    }

    public int PanelType
    {
        get
        {
            return panelType;
        }
        set
        {
            panelType = value;
        }
    }

    #endregion

    #region Overrides of Object

    public override string ToString()
    {
        return string.Format("[PuzzleColumnData: TileId={0}, TileType={1}, Strength={2}, PanelType={3}]", TileId, TileType, Strength, PanelType);
    }

    #endregion
}
