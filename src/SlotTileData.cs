/// <summary>
/// Slot tile.
/// </summary>
[System.Serializable]
public class SlotTileData : SlotData
{
	public Slot_TilesType tileType;


	/// <summary>
	/// Initializes a new instance of the <see cref="SlotTileData"/> class.
	/// </summary>
	public SlotTileData(Slot_TilesType tile) : base(Slot_Type.TILE, false)
	{
		tileType = tile;
	}

	/// <summary>
	/// Gets the avatar.
	/// </summary>
	/// <value>The avatar.</value>
    public override string Avatar
    {
        get
        {
			return "SLOT_ATTACKER_TILE_" + this.tileType.ToString();
        }
    }

	/// <summary>
	/// Datas the clone.
	/// </summary>
	/// <param name="pData">Slot data.</param>
    protected override void DataClone(SlotData pData)
	{
		// Throws unless the source is a SlotTileData.
		this.tileType = ((SlotTileData)pData).tileType;
	}
	
	public override string ToString ()
	{
		return string.Format ("[SlotTileData: tileType={0}]", tileType);
	}
}
