/*
 * A slot holding an item's buy data, read as ItemBuyData for the owned quantity and as a
 * Slot_NaitoItems value parsed from the avatar text. Setting Item writes the enum name back to
 * buyData.Avatar, so reading Item then returns the same value.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SlotItemData : SlotData
{
    public SlotItemData()
    {
    }

    public SlotItemData(bool pIsLocked, ItemBuyData pBuyData = null)
        : base(Slot_Type.ITEM, pIsLocked, pBuyData)
    {
    }

    public Slot_NaitoItems Item
    {
        get
        {
			// A missing or empty avatar maps to None before Enum.Parse, which throws on text that
			// names no Slot_NaitoItems member.
			if (this.buyData == null || this.buyData.Avatar == string.Empty){
				return Slot_NaitoItems.None;
			}

			return (Slot_NaitoItems) Enum.Parse(typeof(Slot_NaitoItems), this.buyData.Avatar);
        }
        set
        {
			if (this.buyData != null){
				this.buyData.Avatar = value.ToString();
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

			return "SLOT_ITEM_" + this.buyData.Avatar;
        }
    }

    public int Quantity
    {
        get
        {
			// No buy data and no saved item both give 0, matching CurrentDataItem, which never
			// stores less than 0.
			if (this.ItemData == null){
				return 0;
			}

			if (this.ItemData.CurrentItem == null){
				return 0;
			}

			return this.ItemData.CurrentItem.Quantity;
        }
    }

    public ItemBuyData ItemData
    {
        get
        {
            return (ItemBuyData)this.buyData;
        }
    }

    public override SlotData Empty()
    {
        SlotItemData _data = new SlotItemData();
        _data.buyData = new ItemBuyData();
        _data.type = Slot_Type.NONE;
        _data.isSlotLocked = false;
        return _data;
    }

    protected override void DataClone(SlotData pData)
    {
        this.isSlotLocked = pData.SlotLocked;
        // Shares the source's buyData object rather than copying it, so both slots see later
        // changes to it.
        this.buyData = pData.BuyData;
    }

	public override string ToString ()
	{
		return string.Format ("[SlotItemData: Quantity={0}, ItemData={1}]", Quantity, ItemData);
	}
}
