/*
 * Captures one attack's parameters as a plain value holder. The two static factories each fill a
 * fresh instance. One reads from a skill's parent sprite and its object parameters. The other
 * reads from a NaitoObject plus a name, position, hit effect and offset that the caller supplies.
 * Both factories leave paralyzeEffect at 0. After creation only EffectHit and ParentPosition can
 * change, and AttackType sorts the item type into melee, middle-range, range or none.
 */
using System;
using UnityEngine;

public class AbstractItemData
{
    private string owner;
    private int level;
    private int attackPoint;
    private float hurtForce;
    private float attackSpeed;
    private float rangeAttack;
    private float offsetDistance;
    private bool isArea;
    /// <summary>
    /// Vector3 is a struct, so this holds a copy of the attacker's position at capture time; later
    /// movement of the attacker does not change it until ParentPosition is set again.
    /// </summary>
    private Vector3 parentPosition;
    private Directions direction;
    private Char_ItemType itemType;
    private Char_PlayerType heroType;
    private float paralyzeEffect;
    private GameObject effectHit;

    public AbstractItemData()
    {
    }
    /// <summary>
    /// Sets every field directly, including paralyzeEffect. Because both factories force that field
    /// to 0 and no setter exists, this constructor is the only way to give it a non-zero value.
    /// </summary>
    public AbstractItemData(string owner, int level, int attackPoint, float hurtForce, float attackSpeed, float rangeAttack, float offsetDistance, 
	    bool isArea, Vector3 parentPosition, Directions direction, Char_ItemType itemType, Char_PlayerType heroType, float paralyzeEffect, GameObject effectHit)
    {
        this.owner = owner;
        this.level = level;
        this.attackPoint = attackPoint;
        this.hurtForce = hurtForce;
        this.attackSpeed = attackSpeed;
        this.rangeAttack = rangeAttack;
        this.offsetDistance = offsetDistance;
        this.isArea = isArea;
        this.parentPosition = parentPosition;
        this.direction = direction;
        this.itemType = itemType;
        this.heroType = heroType;
        this.paralyzeEffect = paralyzeEffect;
        this.effectHit = effectHit;
    }
    /// <summary>
    /// The parent sprite's name becomes the owner and its current world position the parent
    /// position. Most combat values come from its AttributesChild.ObjectParameter, and only the hit
    /// effect comes from the skill itself. Every link in that chain must be non-null, or the first
    /// dereference throws.
    /// </summary>
    public static AbstractItemData GetDataFromSkillController(SkillController pSkill)
    {
        AbstractItemData wData = new AbstractItemData();

        wData.owner = pSkill.SpriteControllerParent.name;
        wData.hurtForce = pSkill.SpriteControllerParent.AttributesChild.ObjectParameter.HurtForce;
        wData.itemType = pSkill.SpriteControllerParent.AttributesChild.ObjectParameter.ItemType;
        wData.attackPoint = pSkill.SpriteControllerParent.AttributesChild.ObjectParameter.AttackPoint;
        wData.attackSpeed = pSkill.SpriteControllerParent.AttributesChild.ObjectParameter.AttackSpeed;
        wData.rangeAttack = pSkill.SpriteControllerParent.AttributesChild.ObjectParameter.RangeAttack;
        wData.direction = pSkill.SpriteControllerParent.AttributesChild.ObjectParameter.Direction;
        wData.heroType = pSkill.SpriteControllerParent.AttributesChild.ObjectParameter.Type;
        wData.level = pSkill.SpriteControllerParent.AttributesChild.ObjectParameter.Level;
        wData.parentPosition = pSkill.SpriteControllerParent.transform.position;
        wData.effectHit = pSkill.effectHitThisSprite;
        wData.offsetDistance = pSkill.SpriteControllerParent.OffsetDistance;
        wData.isArea = pSkill.SpriteControllerParent.AttributesChild.ObjectParameter.AreaEffect;
        wData.paralyzeEffect = 0;
        return wData;
    }
    /// <summary>
    /// Same mapping as the other overload, but the caller supplies owner, position, hit effect and
    /// offset instead of reading them from a scene object. NaitoObject values are already resolved
    /// for its current level. RangeAttack therefore arrives clamped and plus one: a Melee object
    /// whose table value is 0 yields 2. Direction arrives as RIGHT for a Player type and LEFT
    /// otherwise.
    /// </summary>
    public static AbstractItemData GetDataFromSkillController(NaitoObject objectParam, string pname, Vector3 pposition, GameObject peffectHit, float poffsetDistance)
    {
        AbstractItemData wData = new AbstractItemData();

        wData.owner = pname;
        wData.hurtForce = objectParam.HurtForce;
        wData.itemType = objectParam.ItemType;
        wData.attackPoint = objectParam.AttackPoint;
        wData.attackSpeed = objectParam.AttackSpeed;
        wData.rangeAttack = objectParam.RangeAttack;
        wData.direction = objectParam.Direction;
        wData.heroType = objectParam.Type;
        wData.level = objectParam.Level;
        wData.parentPosition = pposition;
        wData.effectHit = peffectHit;
        wData.offsetDistance = poffsetDistance;
        wData.isArea = objectParam.AreaEffect;
        wData.paralyzeEffect = 0;
        return wData;
    }
    /// <summary>
    /// Besides ParentPosition, the hit effect is the only value that can be replaced after
    /// creation.
    /// </summary>
    public GameObject EffectHit
    {
        set
        {
            effectHit = value;
        }
        get
        {
            return effectHit;
        }
    }
    public string Owner
    {
        get
        {
            return owner;
        }
    }
    public bool IsArea
    {
        get
        {
            return isArea;
        }
    }
    public float HurtForce
    {
        get
        {
            return hurtForce;
        }
    }
    public float ParalyzeEffect
    {
        get
        {
            return paralyzeEffect;
        }
    }
    public Char_ItemType ItemType
    {
        get
        {
            return itemType;
        }
    }
    public int AttackPoint
    {
        get
        {
            return attackPoint;
        }
    }
    public float AttackSpeed
    {
        get
        {
            return attackSpeed;
        }
    }
    public float RangeAttack
    {
        get
        {
            return rangeAttack;
        }
    }
    public Directions Direction
    {
        get
        {
            return direction;
        }
    }
    public Char_PlayerType HeroType
    {
        get
        {
            return heroType;
        }
    }
    public int Level
    {
        get { return level; }
    }

    public Vector3 ParentPosition
    {
        get { return parentPosition; }
        set { parentPosition = value; }
    }

    public float OffsetDistance
    {
        get { return offsetDistance; }
    }

    /// <summary>
    /// Derived on each read from ItemType, not stored, and independent of
    /// NaitoObject.CharacterAttackType. Push, Punch and Slash give Melee. The eight types in the
    /// second test, such as Bomb or Ball, give MiddleRange. The eight in the third, such as Arrow
    /// or IceBlast, give Range. Any item type not listed falls through to None.
    /// </summary>
    public Char_AttackType AttackType
    {
        get
        {
            if (ItemType == Char_ItemType.Push || ItemType == Char_ItemType.Punch || ItemType == Char_ItemType.Slash)
            {
                return Char_AttackType.Melee;
            }
            else if (ItemType == Char_ItemType.Axe || ItemType == Char_ItemType.Shit || ItemType == Char_ItemType.Bomb || 
                ItemType == Char_ItemType.Granade || ItemType == Char_ItemType.Smoke || ItemType == Char_ItemType.Melody 
                || ItemType == Char_ItemType.SoundWave || ItemType == Char_ItemType.Ball)
            {
                return Char_AttackType.MiddleRange;
            }
            else if (ItemType == Char_ItemType.Arrow || ItemType == Char_ItemType.FireArrow || ItemType == Char_ItemType.Bazooka 
                || ItemType == Char_ItemType.Bullet1 || ItemType == Char_ItemType.Bullet2 || ItemType == Char_ItemType.Bullet3
                || ItemType == Char_ItemType.Lighting || ItemType == Char_ItemType.IceBlast)
            {
                return Char_AttackType.Range;
            }
            else
            {
                return Char_AttackType.None;
            }
        }
    }

    public override string ToString()
    {
        return string.Format("[AbstractItemData: hurtForce={0}, itemType={1}, attackSpeed={2}, rangeAttack={3}, direction={4}, heroType={5}, level={6}, parentPosition={7}, attachPoint={8}, offsetDistance={9}]", hurtForce, itemType, attackPoint, attackSpeed, rangeAttack, direction, heroType, level, parentPosition, offsetDistance);
    }
}
