/*
 * A DEFENDER slot that reads buyData as DefenderBuyData. From it the slot gets a level, a max
 * point value from that level's entry, a prefixed avatar name, and a hero enum parsed from the
 * avatar text. Empty returns a fresh, unlocked DEFENDER slot holding a new DefenderBuyData.
 */
using System;

[System.Serializable]
public class SlotDefenderData : SlotData
{
    public SlotDefenderData()
    {
    }

    public SlotDefenderData(bool pIsLocked, DefenderBuyData pBuyData = null)
        : base(Slot_Type.DEFENDER, pIsLocked, pBuyData)
    {
    }

    /// <summary>
    /// Gets the level.
    /// </summary>
    /// <value>The level.</value>
    public int Level
    {
        get
        {
			// Falls back to 1 when there is no buy data or no saved defender, so PointMax then
			// reads the first level entry.
			if (this.DefenderData == null){
				return 1;
			}
			else{
				if (this.DefenderData.CurrentDefender == null){
					return 1;
				}
				else{
					return this.DefenderData.CurrentDefender.CurrentLevel;
				}
			}
        }
    }

    public override string Avatar
    {
        get
        {
			if (this.buyData == null || this.buyData.Avatar == string.Empty){
				return "None";
			}

			return "SLOT_DEFENDER_" + this.buyData.Avatar;
        }
    }

    public Slot_NaitoHero SummonHero
    {
        get
        {
			if (this.buyData == null){
				return Slot_NaitoHero.None;
			}

			// Enum.Parse throws ArgumentException when the avatar text names no Slot_NaitoHero
			// member.
			return (Slot_NaitoHero)Enum.Parse(typeof(Slot_NaitoHero), this.buyData.Avatar);
        }
        set
        {
			if (this.buyData != null){
				this.buyData.Avatar = value.ToString();
			}
        }
    }

    public int PointMax
    {
        get
        {
			if (this.DefenderData == null){
				return 0;
			}
			else{
            	// Level counts from 1 and ListLevel from 0, so level 3 reads ListLevel[2].
            	return this.DefenderData.ListLevel[this.Level - 1].PointMax;
			}
        }
    }

	/// <summary>
	/// Gets the defender data.
	/// </summary>
	/// <value>The defender data.</value>
    public DefenderBuyData DefenderData
    {
        get
        {
			// A direct cast: buyData of another BaseBuyData type throws InvalidCastException,
			// while null passes through as null.
			return (DefenderBuyData) this.buyData;
        }
    }

    public override SlotData Empty()
    {
        SlotDefenderData _data = new SlotDefenderData();
        _data.buyData = new DefenderBuyData();
        _data.type = Slot_Type.DEFENDER;
        _data.isSlotLocked = false;
        return _data;
    }

    protected override void DataClone(SlotData pData)
    {
        this.isSlotLocked = pData.SlotLocked;
        this.buyData = ((SlotDefenderData)pData).DefenderData;
    }
}
