using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// XML root for a list of TeltariaObject elements. The player type is set through code and not read
/// from the XML.
/// </summary>
public class TeltariaContainer {
    
	private Char_PlayerType playerType;

	[XmlAttribute]
	public Char_ObjectCharacterType ObjectType;

	private List<TeltariaObject> objectCollections = new List<TeltariaObject> ();
	
	public Char_PlayerType Type {
		get {
			return playerType;
		}
	}

	public void setPlayerType (Char_PlayerType type) {
		playerType = type;
	}

	[XmlElement("TeltariaObject",typeof(TeltariaObject))]
	public List<TeltariaObject> ObjectCollections {
		get {
			return objectCollections;
		}
		set {
			objectCollections = value;
		}
	}
}
