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

	private List<NaitoObject> objectCollections = new List<NaitoObject> ();
	
	public Char_PlayerType Type {
		get {
			return playerType;
		}
	}

	public void setPlayerType (Char_PlayerType type) {
		playerType = type;
	}

	[XmlElement("TeltariaObject",typeof(NaitoObject))]
	public List<NaitoObject> ObjectCollections {
		get {
			return objectCollections;
		}
		set {
			objectCollections = value;
		}
	}
}
