/// <summary>
/// Base for a slot that wraps purchasable data (buyData), a slot kind and a lock flag. Subclasses
/// override Avatar, UniqueCode, Empty and DataClone. copyFrom first copies the three base fields
/// and then calls DataClone, so each subclass copies its own extra state after the shared state is
/// in place.
/// </summary>
[System.Serializable]
public class SlotData
{
    protected BaseBuyData buyData;
    protected Slot_Type type;
    protected bool isSlotLocked;
	
    public SlotData()
    {
        this.type = Slot_Type.NONE;
    }

    public SlotData(Slot_Type pType, bool pIsLocked, BaseBuyData pBuyData = null)
    {
        this.buyData = pBuyData;
        this.type = pType;
        this.isSlotLocked = pIsLocked;
    }

    public virtual SlotData Empty()
    {
        SlotData _data = new SlotData();
        _data.buyData = new BaseBuyData();
        _data.type = Slot_Type.NONE;
        _data.isSlotLocked = false;
        return _data;
    }
    
    public string Name
    {
        get
        {
            // Reads buyData.Title directly, so buyData must be set before Name is read.
            return this.buyData.Title;
        }
    }

    public virtual string Avatar
    {
        get
        {
			if (this.buyData == null || this.buyData.Avatar == string.Empty){
				return "None";
			}

        	return this.buyData.Avatar;
        }
    }

    public Slot_Type Type
    {
        get
        {
            return this.type;
        }
    }

    public bool SlotLocked
    {
        get
        {
            return this.isSlotLocked;
        }
        set
        {
            this.isSlotLocked = value;
        }
    }

    public bool AttributeLocked
    {
        get
        {
			// No buyData means locked; a zero UnlockPrice means unlocked; otherwise the saved
			// currentData's IsLocked decides, and with no saved data the result is locked.
			// Example: price 100 and no currentData gives true.
			if (this.buyData != null){
				if (this.buyData.currentData != null){
					if (this.buyData.UnlockPrice != 0){
						return this.buyData.currentData.IsLocked;
					}
					else{
						return false;
					}
				}
				else{
					if (this.buyData.UnlockPrice != 0){
						return true;
					}
					else{
						return false;
					}
				}
			}
			else{
				return true;
			}
        }
    }

    public virtual string UniqueCode
    {
        get
        {
            // Subclasses that do not override this use their Avatar string as the slot's code.
            return this.Avatar;
        }
    }

    public BaseBuyData BuyData
    {
        get
        {
            return this.buyData;
        }
        set
        {
            this.buyData = value;
        }
    }

    public void copyFrom<T>(T slotData) where T : SlotData
    {
        this.buyData = slotData.buyData;
        this.type = slotData.type;
        this.isSlotLocked = slotData.isSlotLocked;

        // Runs after the base copy so subclass overrides can overwrite the fields just set.
        DataClone(slotData);
    }

    protected virtual void DataClone(SlotData slotData) { }

	public override string ToString ()
	{
		return string.Format ("[SlotData: buyData={0}, type={1}, isSlotLocked={2}]", buyData, type, isSlotLocked);
	}

}
