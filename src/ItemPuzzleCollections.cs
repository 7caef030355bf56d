using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The puzzle tiles: each tile id names its colour slot on the board (Index) and, by its name, the
/// Slot_TilesType it stands for.
/// </summary>
[XmlRoot("ItemPuzzleCollections")]
public class ItemPuzzleCollections : NaitoDataCollections {

	private static ItemPuzzleCollections instance;

	[XmlElement("PuzzleTile")]
	public List<PuzzleTile> tiles = new List<PuzzleTile>();

	private ItemPuzzleCollections() {
	}

	private ItemPuzzleCollections(XML_Type typeXML) {
		typeVersion = typeXML;
	}

	public static ItemPuzzleCollections getInstance() {
		if (instance == null) {
			instance = new ItemPuzzleCollections(XML_Type.ITEMPUZZLE);
		}
		return instance;
	}

	[XmlAttribute("version")]
	public int version {
		get { return currentVersion; }
		set { currentVersion = value; }
	}

	protected override void Save() {
		instance = this;
		DBAccess.UpdateVersion(typeVersion, "ItemPuzzleCollections", version);
	}

	public PuzzleTile getTile(int tileId) {
		return tiles.Find(t => t.Id == tileId);
	}

	/// <summary>
	/// An unknown tile id gives None.
	/// </summary>
	public Slot_TilesType getTypeTileToSlotType(int tileId) {
		PuzzleTile tile = getTile(tileId);
		return tile == null ? Slot_TilesType.None : ZenvirixTools.ConvertStringToTilesType(tile.Name);
	}
}
