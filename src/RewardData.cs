/// <summary>
/// Describes one reward entry for XML, each public field mapped to a short attribute name.
/// XmlSerializer builds instances through the empty constructor; code can use the full constructor,
/// which also sets the margin.
/// </summary>
[System.Serializable]
public class RewardData
{
	[System.Xml.Serialization.XmlAttribute("type")]
	public General_Type Type;
	[System.Xml.Serialization.XmlAttribute("id")]
	public int Id;
	[System.Xml.Serialization.XmlAttribute("value1")]
	public float Value1;
	[System.Xml.Serialization.XmlAttribute("value2")]
	public float Value2;
	[System.Xml.Serialization.XmlAttribute("value3")]
	public float Value3;
	[System.Xml.Serialization.XmlAttribute("value4")]
	public float Value4;
	/// <summary>
	/// The XML attribute is named valueUncomplete while the field is ValuePerfectUncomplete; data
	/// files must use the attribute name.
	/// </summary>
	[System.Xml.Serialization.XmlAttribute("valueUncomplete")]
	public int ValuePerfectUncomplete;
	[System.Xml.Serialization.XmlAttribute("valueComplete")]
	public int ValuePerfectComplete;
	[System.Xml.Serialization.XmlAttribute("isShow")]
	public bool Show;
	[System.Xml.Serialization.XmlAttribute("validate")]
	public int Validate;

	/// <summary>
	/// XmlIgnore keeps GotCoin out of the XML, so it holds runtime state only and is 0 after
	/// deserializing.
	/// </summary>
	[System.Xml.Serialization.XmlIgnore]
	public int GotCoin;

    /// <summary>
    /// Stays 0.10 when the margin attribute is absent, because the field initializer runs before
    /// XmlSerializer fills attributes.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("margin")]
	public float marginOffset = 0.10f;

	public RewardData ()
	{
	}

	public RewardData(General_Type type, int id, float value1, float value2, float value3, float value4, int valuePerfectUncomplete, int valuePerfectComplete, float marginOffset, bool show, int validate)
	{
		Type = type;
		Id = id;
		Value1 = value1;
		Value2 = value2;
		Value3 = value3;
		Value4 = value4;
		ValuePerfectUncomplete = valuePerfectUncomplete;
		ValuePerfectComplete = valuePerfectComplete;
		this.marginOffset = marginOffset;
		Show = show;
		Validate = validate;
	}
	
	
	public override string ToString ()
	{
		// marginOffset and GotCoin are not included in this text.
		return string.Format ("[RewardData: Type={0}, Id={1}, Value1={2}, Value2={3}, Value3={4}, Value4={5}, ValuePerfectUncomplete={6}, ValuePerfectComplete={7}, Show={8}, Validate={9}]", Type, Id, Value1, Value2, Value3, Value4, ValuePerfectUncomplete, ValuePerfectComplete, Show, Validate);
	}
}
