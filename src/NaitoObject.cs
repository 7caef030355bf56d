/*
 * Stores an object's descriptive text, type settings and a per-level stats table, with a current
 * level that picks which row the stat properties read. Levels are 1-based: each stat getter
 * indexes Levels[currentLevel - 1] and returns 0 when the table is null. Changing the level
 * through Level or LevelUp resets currentHP to that level's HealthPoint. Clone copies most fields
 * into a new instance but shares the same levelObjects array.
 */
using UnityEngine;
using DG.Tweening;
using System.Xml.Serialization;
using System;

[Serializable]
public class NaitoObject:ICloneable
{
    #region Variables
    [XmlAttributeAttribute ("id")]
    public int id;
    public string Naitopedia;
	public string NaitopediaAnimation;
    public string NaitopediaTag;
    public string Likes;
    public string Dislikes;
    public bool AreaEffect;
    /// <summary>
    /// Row i-1 holds the stats for level i. setLevelData and getLevelData write and read it in
    /// place, so the array must already exist and be long enough.
    /// </summary>
    [XmlArrayAttribute("Levels")]
    [XmlArrayItemAttribute("LevelObject")]
    private LevelObject[] levelObjects;
    /// <summary>
    /// Written by the CurrentHP setter and copied by Clone; the Dead property does not read it and
    /// tests currentHP instead.
    /// </summary>
    private bool isDead;
	public Char_ItemType ItemType;
    public int TotalItem;

    [SerializeField]
    private string name;
    [SerializeField]
    private string avatar;
    /// <summary>
    /// A fresh object starts at 1 HP, so Dead is false before any level data is applied.
    /// </summary>
    [SerializeField]
    private int currentHP = 1;

    [SerializeField]
    private int currentLevel = 1;

    [SerializeField]
    private Char_PlayerType type = Char_PlayerType.Player;

    [SerializeField]
    private Char_AttackType characterAttackType;

    [SerializeField]
    private Char_ObjectCharacterType objectType;

    [SerializeField]
    private Char_GroundType groundTypeObject = Char_GroundType.Ground;
    #endregion

    #region Constructor

    public NaitoObject()
    {

    }
    #endregion

    #region OtherMethods

    /// <summary>
    /// Overwrites an existing slot, so level 1 writes index 0. The array is not created or grown
    /// here: a null table or a level above its length throws.
    /// </summary>
    public void setLevelData(int level, LevelObject objectLvl)
    {
        this.levelObjects[level - 1] = objectLvl;
    }
    #endregion

    #region Getters & Setters

    public LevelObject[] Levels
    {
        get
        {
            return this.levelObjects;
        }
        set
        {
            this.levelObjects = value;
        }
    }

    public float HurtForce
    {
        get
        {
            // Like the other stat getters, this reads the row for currentLevel. A null table gives
            // 0, but a currentLevel outside 1..Levels.Length throws.
            return this.Levels != null ? this.Levels[this.currentLevel - 1].HurtForce : 0;
        }
    }

    public int CurrentHP
    {
        get
        {
            return this.currentHP;
        }
        // Assigning 0 or any negative value, e.g. -5, sets isDead; any positive value clears it.
        set
        {
            this.currentHP = value;
            this.isDead = value <= 0 ? true : false;
        }
    }

    public int HealthPoint
    {
        get
        {
            return this.Levels != null ? this.Levels[this.currentLevel - 1].HealthPoint : 0;
        }
    }

    public float Armor
    {
        get
        {
            float tempArmor = this.Levels != null ? this.Levels[this.currentLevel - 1].Armor : 0;
            // Clamped to 0..10, so a table value of 12 reads as 10 and -3 reads as 0.
            return Mathf.Clamp(tempArmor, 0, 10);
        }
    }

    public int AttackPoint
    {
        get
        {
            return this.Levels != null ? this.Levels[this.currentLevel - 1].AttackPoint : 0;
        }
    }

    public float AttackSpeed
    {
        get
        {
            return this.Levels != null ? this.Levels[this.currentLevel - 1].AttackSpeed : 0;
        }
    }

    public float RangeAttack
    {
        get
        {
            // The clamp depends on the stored CharacterAttackType: Melee to 1..3, MiddleRange to
            // 4..8, Range to 9..20, and no clamp for other types. The result is then increased by
            // 1. For example, Range with 25 gives 21, Melee with a null table gives 2, and an
            // unclamped type with 5 gives 6.
            float rangeAttack = this.Levels != null ? this.Levels[this.currentLevel - 1].RangeAttack : 0;

            if (this.characterAttackType == Char_AttackType.Melee)
            {
                rangeAttack = Mathf.Clamp(rangeAttack, 1, 3);
            }

            if (this.characterAttackType == Char_AttackType.MiddleRange)
            {
                rangeAttack = Mathf.Clamp(rangeAttack, 4, 8);
            }

            if (this.characterAttackType == Char_AttackType.Range)
            {
                rangeAttack = Mathf.Clamp(rangeAttack, 9, 20);
            }

            rangeAttack += 1;

            return rangeAttack;
        }
    }

    public float MoveSpeedPoint
    {
        get
        {
            return this.Levels != null ? this.Levels[this.currentLevel - 1].MoveSpeedPoint : 0;
        }
    }


    [XmlAttributeAttribute ("name")]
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

    [XmlAttributeAttribute ("avatar")]
    public string Avatar
    {
        get
        {
            return avatar;
        }
        set
        {
            avatar = value;
        }
    }


    public bool Dead
    {
        get
        {
            return this.currentHP <= 0 ? true : false;
        }
    }

    public LevelObject getLevelData(int level)
    {
        return this.levelObjects[level - 1];
    }

    public int Level
    {
        get
        {
            return this.currentLevel;
        }
        // A new level refills HP to that level's HealthPoint when a table exists. HP is written
        // straight to the field, bypassing the CurrentHP setter.
        set
        {
            this.currentLevel = value;
            if (levelObjects != null)
            {
                this.currentHP = this.getLevelData(currentLevel).HealthPoint;
            }
        }
    }

    /// <summary>
    /// Refills HP from the new row, so the table must already have it. For example, level 2 becomes
    /// 3 and HP becomes Levels[2].HealthPoint, which throws if the table has only two rows.
    /// </summary>
    public int LevelUp()
    {
        this.currentLevel++;

        if (levelObjects != null)
        {
            this.currentHP = this.getLevelData(currentLevel).HealthPoint;
        }

        return this.currentLevel;
    }

    /// <summary>
    /// Sums CoinNeeded over every level from 1 to the current one: rows needing 100, 200 and 300 at
    /// level 3 give 600. A null table gives 0, and a level below 1 skips the loop and also gives 0.
    /// </summary>
    public int TotalCoin
    {
        get
        {
            int total = 0;
            for (int i = 1; i <= this.currentLevel; i++)
            {
                total += this.Levels != null ? this.Levels[i - 1].CoinNeeded : 0;
            }

            return total;
        }
    }

    public Char_PlayerType Type
    {
        get
        {
            return this.type;
        }
        set
        {
            this.type = value;
        }
    }

    public Directions Direction
    {
        get
        {
            // Not stored: the Player type faces RIGHT and every other type faces LEFT.
            if (this.type == Char_PlayerType.Player)
            {
                return Directions.RIGHT;
            }
            else
            {
                return Directions.LEFT;
            }
        }
    }

    public Char_AttackType CharacterAttackType
    {
        get
        {
            return this.characterAttackType;
        }
        set
        {
            // Round-trips the value through its name with Enum.Parse, so the stored value equals
            // the one assigned; ObjectType and GroundTypeObject do the same.
            this.characterAttackType = (Char_AttackType)Enum.Parse(this.characterAttackType.GetType(), value.ToString());
        }
    }

    public Char_ObjectCharacterType ObjectType
    {
        get
        {
            return objectType;
        }
        set
        {
            this.objectType = (Char_ObjectCharacterType)Enum.Parse(this.objectType.GetType(), value.ToString());
        }
    }

    public Char_GroundType GroundTypeObject
    {
        get
        {
            return this.groundTypeObject;
        }
        set
        {
            this.groundTypeObject = (Char_GroundType)Enum.Parse(this.groundTypeObject.GetType(), value.ToString());
        }
    }
    #endregion

    #region ICloneable implementation

    /// <summary>
    /// levelObjects is the same array reference in both objects, so setLevelData on either one
    /// changes both.
    /// </summary>
    public object Clone()
    {
        return new NaitoObject()
        {
            characterAttackType = characterAttackType,
            currentHP = currentHP,
            currentLevel = currentLevel,
            Naitopedia = this.Naitopedia,
            NaitopediaAnimation = this.NaitopediaAnimation,
            Likes = this.Likes,
            Dislikes = this.Dislikes,
            AreaEffect = this.AreaEffect,
            ItemType = this.ItemType,
            TotalItem = this.TotalItem,
            groundTypeObject = groundTypeObject,
            id = id,
            isDead = isDead,
            levelObjects = levelObjects,
            name = name,
            avatar = avatar,
            objectType = objectType,
            type = type
        };
    }

    #endregion

    #region Overrides of Object

    public override string ToString()
    {
        return string.Format(
            "[NaitoObject: id={0}, NaitoDescription={1}, Likes={2}, Dislikes={3}, levelObjects={4}, currentHP={5}, isDead={6}, name={7}, currentLevel={8}, " +
            "type={9}, characterAttackType={10}, objectType={11}, groundTypeObject={12}]", id, Naitopedia, Likes, Dislikes, levelObjects,
            currentHP, isDead, name, currentLevel, type, characterAttackType, objectType, groundTypeObject);
    }

    #endregion
}
