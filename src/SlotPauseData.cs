/// <summary>
/// Slot pause.
/// </summary>
[System.Serializable]
public class SlotPauseData : SlotData
{

	public Slot_PauseType PauseType;
	public bool DisableFeature;
	/// <summary>
	/// Initializes a new instance of the <see cref="SlotPauseData"/> class.
	/// </summary>
    public SlotPauseData(Slot_PauseType pauseType, bool disableFeature) : base(Slot_Type.PAUSE, false)
    {
       	this.PauseType = pauseType;
		this.DisableFeature = disableFeature;
    }
	
    
	/// <summary>
	/// Gets the avatar.
	/// </summary>
	/// <value>The avatar.</value>
    public override string Avatar
    {
        get
        {
			// The avatar comes only from PauseType, so it is never "None".
			return "SLOT_PAUSE_" + this.PauseType.ToString();
        }
    }

	/// <summary>
	/// Datas the clone.
	/// </summary>
	/// <param name="pData">Slot data.</param>
    protected override void DataClone(SlotData pData)
    {
        // The casts throw unless the source is a SlotPauseData.
        this.PauseType = ((SlotPauseData)pData).PauseType;
		this.DisableFeature = ((SlotPauseData)pData).DisableFeature;
    }

	public override string ToString ()
	{
		return string.Format ("[SlotPauseData: PauseType={0}, DisableFeature={1}]", PauseType, DisableFeature);
	}
}
