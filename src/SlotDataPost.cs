/*
 * Converts a line-up of slot data into a compact string and back, and holds up to six decoded
 * slots plus a castle level. ConvertSlotDataToString writes the castle level, an 'x', then one
 * dash-separated entry per unlocked filled slot; ConvertStringToSlotDataPost parses that layout
 * into the numbered fields. ConvertSlotDataToSlotDataPost fills the same fields straight from slot
 * data without going through a string.
 */
using UnityEngine;

public class SlotDataPost {

	private Slot_TilesType slotTileAvatar1;
	private string slotHeroId1;
	private int levelHero1;
	
	private Slot_TilesType slotTileAvatar2;
	private string slotHeroId2;
	private int levelHero2;
	
	private Slot_TilesType slotTileAvatar3;
	private string slotHeroId3;
	private int levelHero3;
	
	private Slot_TilesType slotTileAvatar4;
	private string slotHeroId4;
	private int levelHero4;
	

	private Slot_TilesType slotTileAvatar5;
	private string slotHeroId5;
	private int levelHero5;
	

	private Slot_TilesType slotTileAvatar6;
	private string slotHeroId6;
	private int levelHero6;

	
	private int levelCastle;

	public SlotDataPost(){

	}

	/// <summary>
	/// Each entry is the tile id from ZenvirixTools.getIdByTileType, then the hero's RefSprite, an
	/// underscore and the slot level, so the reverse parse needs a one-character tile id. Locked or
	/// empty slots are skipped, so entries are packed and no longer record which slot they came
	/// from.
	/// </summary>
	public static string ConvertSlotDataToString(SlotAttackerData[] attackerDataList,int castleLevel){

		string data = string.Empty;

		int iLooping = 0;
		foreach (SlotAttackerData attackerData in attackerDataList) {
			if(!attackerData.SlotLocked && attackerData.AttackerData != null){
				// The separator goes before every entry except the first, so there is no leading
				// or trailing dash.
				if(iLooping > 0){
					data += "-";
				}
				data +=  ZenvirixTools.getIdByTileType(attackerData.Tiles) + attackerData.AttackerData.RefSprite  + "_" + attackerData.Level ;
				iLooping++;	
			}
		
		}
		return castleLevel  + "x" + data;
	}

	/// <summary>
	/// Keeps original slot positions: slot n fills field n+1, and locked or empty slots get
	/// Slot_TilesType.None and an empty hero id. Only the first six slots are stored, and hero
	/// levels are not set here.
	/// </summary>
	public static SlotDataPost ConvertSlotDataToSlotDataPost(SlotAttackerData[] attackerDataList,int castleLevel){
		SlotDataPost sdp = new SlotDataPost();
		sdp.levelCastle = castleLevel;
		int iLooping = 0;		
		foreach (SlotAttackerData attackerData in attackerDataList) {
			Slot_TilesType lSlotTileAvatar = Slot_TilesType.None;
			string lSlotHeroId  = string.Empty;
			if(!attackerData.SlotLocked && attackerData.AttackerData != null){
				lSlotTileAvatar = attackerData.Tiles;
				lSlotHeroId= attackerData.AttackerData.RefSprite;
			}
			switch(iLooping){
				case 0:
					sdp.slotTileAvatar1 = lSlotTileAvatar;
					sdp.slotHeroId1 = lSlotHeroId;
					break;
				case 1:
					sdp.slotTileAvatar2 = lSlotTileAvatar;
					sdp.slotHeroId2 = lSlotHeroId;
					break;
				case 2:
					sdp.slotTileAvatar3 = lSlotTileAvatar;
					sdp.slotHeroId3 = lSlotHeroId;
					break;
				case 3:
					sdp.slotTileAvatar4 = lSlotTileAvatar;
					sdp.slotHeroId4 = lSlotHeroId;
					break;
				case 4:
					sdp.slotTileAvatar5 = lSlotTileAvatar;
					sdp.slotHeroId5 = lSlotHeroId;
					break;
				case 5:
					sdp.slotTileAvatar6 = lSlotTileAvatar;
					sdp.slotHeroId6 = lSlotHeroId;
					break;
			}
			iLooping++;
		}
		return sdp;
	}

	/// <summary>
	/// Parsed entries fill the fields in entry order, so field n holds the nth encoded entry, not
	/// necessarily the nth slot. Entries past the sixth are ignored. int.Parse throws
	/// FormatException on a non-numeric level, and an entry without an underscore throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static SlotDataPost ConvertStringToSlotDataPost(string data){
		SlotDataPost sdp = new SlotDataPost();
		// Splitting on 'x' assumes no hero id contains 'x'; a level with no heroes gives "" after
		// it, which yields no entries.
		string[] dataSlot1 = data.Split('x');
		//1405x2P_1-3P_1-2P_1-2P_1-3P_1-3P_1
		sdp.levelCastle = int.Parse(dataSlot1[0]);
		// RemoveEmptyEntries drops blanks left by doubled or trailing dashes.
		string[] s = dataSlot1[1].Split(new char[]{'-'}, System.StringSplitOptions.RemoveEmptyEntries);
		int sLoop = 0;
		foreach(string s1 in s){
			switch(sLoop){
				case 0:
				// The first character is the tile id; the rest splits on '_' into hero id and
				// level. For example, "Tfoo_3" passes "T" to getTileTypeById and gives hero id
				// "foo" and level 3, so a hero id must not contain '_'.
				sdp.slotTileAvatar1 = ZenvirixTools.getTileTypeById(s1.Substring(0,1)); 
				string[] s1Extra =  s1.Substring(1).Split('_');
				sdp.slotHeroId1 = s1Extra[0];
				sdp.levelHero1 = int.Parse(s1Extra[1]);
					break;
				case 1:
				sdp.slotTileAvatar2 = ZenvirixTools.getTileTypeById(s1.Substring(0,1));
				string[] s2Extra =  s1.Substring(1).Split('_');
				sdp.slotHeroId2 = s2Extra[0];
				sdp.levelHero2 = int.Parse(s2Extra[1]);
					break;
				case 2:
				sdp.slotTileAvatar3 = ZenvirixTools.getTileTypeById(s1.Substring(0,1));
				string[] s3Extra =  s1.Substring(1).Split('_');
				sdp.slotHeroId3 = s3Extra[0];
				sdp.levelHero3 = int.Parse(s3Extra[1]);
					break;
				case 3:
				sdp.slotTileAvatar4 = ZenvirixTools.getTileTypeById(s1.Substring(0,1));
				string[] s4Extra =  s1.Substring(1).Split('_');
				sdp.slotHeroId4 = s4Extra[0];
				sdp.levelHero4 = int.Parse(s4Extra[1]);
					break;
				case 4:
				sdp.slotTileAvatar5 = ZenvirixTools.getTileTypeById(s1.Substring(0,1));
				string[] s5Extra =  s1.Substring(1).Split('_');
				sdp.slotHeroId5 = s5Extra[0];
				sdp.levelHero5 = int.Parse(s5Extra[1]);
					break;
				case 5:
				sdp.slotTileAvatar6 = ZenvirixTools.getTileTypeById(s1.Substring(0,1)); 
				string[] s6Extra =  s1.Substring(1).Split('_');
				sdp.slotHeroId6 = s6Extra[0];
				sdp.levelHero6 = int.Parse(s6Extra[1]);
					break;
			}
			sLoop++;
		}
		return sdp;
	}

	/// <summary>
	/// Only ConvertStringToSlotDataPost fills the hero levels; the other paths leave them at 0.
	/// </summary>
	public int LevelHero1{
		get{return levelHero1;}
	}

	public int LevelHero2{
		get{return levelHero2;}
	}

	public int LevelHero3{
		get{return levelHero3;}
	}

	public int LevelHero4{
		get{return levelHero4;}
	}

	public int LevelHero5{
		get{return levelHero5;}
	}

	public int LevelHero6{
		get{return levelHero6;}
	}
	

	public int LevelCastle{
		get{return levelCastle;}
	}

	public Slot_TilesType SlotTileAvatar1{
		get{return slotTileAvatar1;}
	}
	
	public string SlotHeroId1{
		get{return slotHeroId1 ;}
	}
	
	public Slot_TilesType SlotTileAvatar2{
		get{return slotTileAvatar2;}
	}
	
	public string SlotHeroId2{
		get{return slotHeroId2 ;}
	}
	
	public Slot_TilesType SlotTileAvatar3{
		get{return slotTileAvatar3;}
	}
	
	public string SlotHeroId3{
		get{return slotHeroId3 ;}
	}
	
	public Slot_TilesType SlotTileAvatar4{
		get{return slotTileAvatar4;}
	}
	
	public string SlotHeroId4{
		get{return slotHeroId4 ;}
	}
	

	public Slot_TilesType SlotTileAvatar5{
		get{return slotTileAvatar5;}
	}
	
	public string SlotHeroId5{
		get{return slotHeroId5 ;}
	}
	

	public Slot_TilesType SlotTileAvatar6{
		get{return slotTileAvatar6;}
	}
	
	public string SlotHeroId6{
		get{return slotHeroId6 ;}
	}

	public override string ToString ()
	{
		return string.Format ("[SlotDataPost: slotTileAvatar1={0}, slotHeroId1={1}, levelHero1={2}, slotTileAvatar2={3}, slotHeroId2={4}, levelHero2={5}, slotTileAvatar3={6}, slotHeroId3={7}, levelHero3={8}, slotTileAvatar4={9}, slotHeroId4={10}, levelHero4={11}, slotTileAvatar5={12}, slotHeroId5={13}, levelHero5={14}, slotTileAvatar6={15}, slotHeroId6={16}, levelHero6={17}, levelCastle={18}]", slotTileAvatar1, slotHeroId1, levelHero1, slotTileAvatar2, slotHeroId2, levelHero2, slotTileAvatar3, slotHeroId3, levelHero3, slotTileAvatar4, slotHeroId4, levelHero4, slotTileAvatar5, slotHeroId5, levelHero5, slotTileAvatar6, slotHeroId6, levelHero6, levelCastle);
	}
	
}
