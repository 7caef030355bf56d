/*
 * A slot that reads buyData as GeneralBuyData to get the general's saved level, with 1 as the
 * fallback, and an avatar name prefixed SLOT_GENERAL_. The constructor passes Slot_Type.ITEM to
 * the base. Empty builds an unlocked NONE slot holding a new ItemBuyData.
 */
using System;

[System.Serializable]
public class SlotGeneralData : SlotData
{
	public SlotGeneralData ()
	{
	}

    public SlotGeneralData(bool pIsLocked, GeneralBuyData pBuyData = null)
        : base(Slot_Type.ITEM, pIsLocked, pBuyData)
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
			// Gives 1 both when buyData is null and when it has no saved general, so callers get a
			// level in either case.
			if (this.GeneralData == null){
				return 1;
			}
			else{
				if (this.GeneralData.CurrentGeneral == null){
					return 1;
				}
				else{
					return this.GeneralData.CurrentGeneral.CurrentLevel;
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
			
			return "SLOT_GENERAL_" + this.buyData.Avatar;
		}
	}
    
    /// <summary>
    /// Gets the general data.
    /// </summary>
    /// <value>The general data.</value>
    public GeneralBuyData GeneralData
    {
        get
        {
			return (GeneralBuyData) this.buyData;
        }
    }

    public override SlotData Empty()
    {
        SlotGeneralData _data = new SlotGeneralData();
        _data.buyData = new ItemBuyData();
        _data.type = Slot_Type.NONE;
        _data.isSlotLocked = false;
        return _data;
    }

    protected override void DataClone(SlotData pData)
    {
        this.isSlotLocked = pData.SlotLocked;
        // Takes BuyData as a plain reference with no cast, so any BaseBuyData is accepted here.
        this.buyData = pData.BuyData;
    }

	public override string ToString ()
	{
		// GeneralData casts buyData, so printing performs the same cast as the property.
		return string.Format ("[SlotGeneralData: Avatar={0}, GeneralData={1}]", Avatar, GeneralData);
	}
}
