using System;

/// <summary>
/// Slot attacker.
/// </summary>
[System.Serializable]
public class SlotAttackerData : SlotData, ICloneable
{
    protected Slot_TilesType tiles;
	public int IndexSlotData = -1;
    
	/// <summary>
	/// Initializes a new instance of the <see cref="SlotAttackerData"/> class.
	/// </summary>
    public SlotAttackerData()
    {
        this.tiles = Slot_TilesType.None;
    }

	/// <summary>
	/// Initializes a new instance of the <see cref="SlotAttackerData"/> class.
	/// </summary>
    public SlotAttackerData(Slot_TilesType pTiles, bool pIsLocked, int index, HeroBuyData pBuyData = null)
        : base(Slot_Type.ATTACKER, pIsLocked, pBuyData)
    {
        this.tiles = pTiles;
		this.IndexSlotData = index;
    }
    
    /// <summary>
    /// Gets the level.
    /// </summary>
    /// <value>The level.</value>
    public int Level
    {
        // Defaults to level 1 with no hero or no saved progress, which keeps the PointMax index at
        // 0 or above.
        get
        {
			if (this.AttackerData == null){
				return 1;
			}
			else{
				if (this.AttackerData.CurrentHero == null){
					return 1;
				}
				else{
					return this.AttackerData.CurrentHero.CurrentLevel;
				}
			}
        }
    }

	/// <summary>
	/// Gets the avatar.
	/// </summary>
	/// <value>The avatar.</value>
    public override string Avatar
    {
        get
        {
			if (this.buyData == null || this.buyData.Avatar == string.Empty){
				return "None";
			}

			return "SLOT_ATTACKER_" + this.buyData.Avatar;
        }
    }
    
	/// <summary>
	/// Gets or sets the tiles.
	/// </summary>
	/// <value>The tiles.</value>
    public Slot_TilesType Tiles
    {
        get
        {
            return this.tiles;
        }
        set
        {
            this.tiles = value;
        }
    }

	/// <summary>
	/// Gets or sets the summon hero.
	/// </summary>
	/// <value>The summon hero.</value>
    public Slot_NaitoHero SummonHero
    {
        // Returns None when the avatar is null or empty. Any other text must match a
        // Slot_NaitoHero name, or Enum.Parse throws.
        get
        {
			if (this.buyData == null || string.IsNullOrEmpty(this.buyData.Avatar)){
				return Slot_NaitoHero.None;
			}

			return (Slot_NaitoHero) Enum.Parse(typeof(Slot_NaitoHero), this.buyData.Avatar);
        }
        // Setting this does nothing when there is no buy data.
        set
        {
			if (this.buyData != null){
				this.buyData.Avatar = value.ToString();
			}
        }
    }
 

    /// <summary>
    /// Gets the point max.
    /// </summary>
    /// <value>The point max.</value>
    public int PointMax
    {
        // Uses a level-based index, so level 3 reads ListLevel[2]. It throws if ListLevel has
        // fewer entries than the level.
        get
        {
			if (this.AttackerData == null){
				return 0;
			}
			else{
            	return this.AttackerData.ListLevel[this.Level - 1].PointMax;
			}
        }
    }
    
    /// <summary>
    /// Gets the unique code.
    /// </summary>
    /// <value>The unique code.</value>
    public override string UniqueCode
    {
        // Unlike the base class, the unique code is the tile, not the avatar, so two slots with
        // the same hero on different tiles stay distinct.
        get
        {
      		return this.tiles.ToString();
        }
    }

	/// <summary>
	/// Gets the attacker data.
	/// </summary>
	/// <value>The attacker data.</value>
    public HeroBuyData AttackerData
    {
        get
        {
			// A hard cast that throws if buyData holds some other BaseBuyData subtype.
			return (HeroBuyData) this.buyData;
        }
    }

	/// <summary>
	/// Empty this instance.
	/// </summary>
	/// <returns>The empty.</returns>
    public override SlotData Empty () 
    {
        SlotAttackerData _data = new SlotAttackerData();
        _data.buyData = new HeroBuyData();
        _data.type = Slot_Type.ATTACKER;
        _data.isSlotLocked = false;
		_data.IndexSlotData = this.IndexSlotData;
        _data.tiles = Slot_TilesType.None;

        return _data; 
    }

	/// <summary>
	/// Clone this instance.
	/// </summary>
	/// <returns>The clone.</returns>
	public object Clone()
	{
		// This is a shallow copy, so the clone shares buyData with the original.
		return this.MemberwiseClone();
	}

	/// <summary>
	/// Datas the clone.
	/// </summary>
	/// <param name="pData">Slot data.</param>
    protected override void DataClone(SlotData pData)
    {
        // Throws if the source is not a SlotAttackerData.
        this.tiles = ((SlotAttackerData)pData).tiles;
        this.isSlotLocked = pData.SlotLocked;
       	this.buyData = ((SlotAttackerData)pData).AttackerData;
    }
	

	public override string ToString ()
	{
		return string.Format ("[SlotAttackerData: tiles={0}, level={1}]", tiles, Level);
	}
}
