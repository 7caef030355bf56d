/*
 * Spawn settings for a level, read from attributes and a listMonsters array.
 */
using System;
using System.Xml.Serialization;

public class PuzzleSpawnMonster
{
    #region Variables
    [XmlAttributeAttribute("automatic")]
    public bool automatic;
    [XmlAttributeAttribute("looping")]
    public bool looping;
    [XmlAttributeAttribute("max")]
    public int max;
    /// <summary>
    /// The XML names differ from the field names: spawnTimeAutomatic fills spawnTime and
    /// repeatSpawnTimeAutomatic fills delayTime, so renaming either side breaks reading XML written
    /// with the current names.
    /// </summary>
    [XmlAttributeAttribute("spawnTimeAutomatic")]
    public float spawnTime;
    [XmlAttributeAttribute("repeatSpawnTimeAutomatic")]
    public float delayTime;
    [XmlArrayAttribute("listMonsters")]
    [XmlArrayItemAttribute("PuzzleMonster")]
    public PuzzleMonster[] listMonsters;
    #endregion

    #region Constructor

    public PuzzleSpawnMonster()
    {

    }
    #endregion

    #region Overrides of Object

    public override string ToString()
    {
        return string.Format("[PuzzleSpawnMonster: automatic={0}, looping={1}, max={2}, listMonsters={3}]", automatic, looping, max, listMonsters);
    }

    #endregion
}
