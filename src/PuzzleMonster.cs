/*
 * One monster entry with id, level, spawn and percentage read from XML attributes; it appears both
 * in a level's monster list and in a spawn definition's listMonsters.
 */
using System;
using System.Xml.Serialization;

public class PuzzleMonster
{
    #region Variables

    [XmlAttributeAttribute("id")]
    public int id;
    [XmlAttributeAttribute("level")]
    public int level;
    [XmlAttributeAttribute("spawn")]
    public int spawn;
    [XmlAttributeAttribute("percentage")]
    public float percentage;

    #endregion

    #region Constructor

    public PuzzleMonster()
    {

    }
    #endregion

    #region Overrides of Object

    public override string ToString()
    {
        return string.Format("[PuzzleMonster: id={0}, level={1}, spawn={2}, percentage={3}]", id, level, spawn, percentage);
    }

    #endregion
}
