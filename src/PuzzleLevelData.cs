/*
 * Describes one level for XML loading. Attributes give its number, type, validation value,
 * background, castle id and castle level. Child collections give monsters, spawning, puzzle grid
 * and goals, tooltips and rewards. Its root element is named data, like PuzzleData and
 * RewardVoucher, so the serializer's target type decides which shape is read.
 */
using System;
using System.Xml.Serialization;

[XmlRootAttribute("data")]
public class PuzzleLevelData
{
    /// <summary>
    /// isLocked is not read from XML and stays false until set at runtime.
    /// </summary>
    [XmlIgnoreAttribute()]
    public bool isLocked;

    [XmlAttributeAttribute("level")]
    public int level;

    [XmlAttributeAttribute("type")]
    public Sys_LevelType type;

    [XmlAttributeAttribute("validate")]
    public int validate;

    [XmlAttributeAttribute("background")]
    public int typeBackground;

    [XmlAttributeAttribute("CastleId")]
    public int castleId;

    [XmlAttributeAttribute("CastleLevel")]
    public int castleLevel;

    [XmlArrayAttribute("PuzzleMonsterData")]
    [XmlArrayItemAttribute("PuzzleMonster")]
    public PuzzleMonster[] PuzzleMonsterData;

    [XmlElementAttribute("PuzzleSpawnMonster")]
    public PuzzleSpawnMonster SpawnMonsters;

    [XmlElementAttribute("PuzzleData")]
    public PuzzleData puzzleData;

    [XmlAttributeAttribute("LevelType")]
    public Level_Type levelType = Level_Type.NORMAL;

    [XmlArrayAttribute("Tooltips")]
    [XmlArrayItemAttribute("PuzzleTooltip")]
    public PuzzleTooltip[] Tooltips;

    [XmlArrayAttribute("Rewards")]
    [XmlArrayItemAttribute("RewardData")]
    public RewardData[] Rewards;

    #region Constructor

    public PuzzleLevelData()
    {

    }
    #endregion

    #region Overrides of Object

    public override string ToString()
    {
        return string.Format("[PuzzleLevelData: level={0}, type={1}, PuzzleMonsterData={2}, SpawnMonsters={3}, puzzleData={4}, Tooltips={5}]",
            level, type, PuzzleMonsterData, SpawnMonsters, puzzleData, Tooltips);
    }

    #endregion
}
