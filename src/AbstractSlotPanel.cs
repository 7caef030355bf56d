/*
 * Builds a grid of slot menu objects, one per entry of the list that getDataList picks for a slot
 * type, and lets callers find, reload and select slots. The first Setup<T> call creates every slot
 * through AddSlotMenu, counts locked and unlocked entries, runs the SpecificSetup hook and lays
 * the slots out. Later calls only run SpecificRefresh until ReloadAllData clears the init flag.
 * Unlocked clickable slots send a message named OnClickItem plus their one-based number, and the
 * matching handler records the selection and fires the OnClickItem callback.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using com.ootii.Messages;

public class AbstractSlotPanel : MonoBehaviour {

	/// <summary>
	/// One slot object per data entry, in the same order as the list from getDataList.
	/// </summary>
	protected GameObject[] listSlotMenu;
	private tk2dUILayoutContainerSizer container;
	public tk2dSpriteCollectionData spriteData;
	public tk2dFontData fontData;	
	public float spaceSlot;
	public float scalaFactor = 1f;
	
	public AudioClip clickSound;
	public bool canClick;
	public bool useCollider2D;
	public int maxRow = 6;

	
	private int selectedIndex;
	private AbstractSlotMenu selectedItem;
	public Action OnClickItem;
	/// <summary>
	/// Positions recorded during the first build; reloads read them back so a rebuilt slot keeps
	/// its place.
	/// </summary>
	private Vector2[] boardPosition;
	private bool init;
	private int totalSlotActive;
	private int totalSlotLocked;

	/// <summary>
	/// Returns the slot already holding avatarName, else the slot whose tile key equals tileName,
	/// else the result of getEmptySlot. Only unlocked, filled slots of type Slot_Type.ATTACKER feed
	/// the lookups, in sorted order, and a later duplicate overwrites an earlier one. tileName must
	/// use the "SLOT_ATTACKER_TILE_" plus tile form built below to match.
	/// </summary>
	public int IndexSequential(string avatarName, string tileName = ""){

		Dictionary<string, int> indexAttacker = new Dictionary<string, int>();
		Dictionary<string, int> indexTiles = new Dictionary<string, int>();
		List<AbstractSlotMenu> dataSorted = new List<AbstractSlotMenu>();

		foreach (GameObject data in listSlotMenu) {
			dataSorted.Add(data.GetComponent<AbstractSlotMenu>());
		}

		dataSorted.Sort();
		int emptyPos = 0;
		foreach (AbstractSlotMenu sMenu in dataSorted) {		
			if(!sMenu.Data.SlotLocked){
				if(sMenu.Data.Avatar != "None" && sMenu.Data.Type == Slot_Type.ATTACKER){
				SlotAttackerMenu data = (SlotAttackerMenu)sMenu;				
					if(indexAttacker.ContainsKey(data.AttackerData.Avatar)){
						indexAttacker[data.AttackerData.Avatar] = data.indexSlot;
					}else{
						indexAttacker.Add(data.AttackerData.Avatar,data.indexSlot);
					}
					
					
					if(indexTiles.ContainsKey("SLOT_ATTACKER_TILE_" + data.AttackerData.Tiles)){
						indexTiles["SLOT_ATTACKER_TILE_" + data.AttackerData.Tiles] = data.indexSlot;
					}else{
						indexTiles.Add("SLOT_ATTACKER_TILE_" + data.AttackerData.Tiles,data.indexSlot);
					}
				}
				emptyPos++;
			}
		}
		
		int data1 = 0;

		if(indexAttacker.ContainsKey(avatarName)){
			data1 = indexAttacker[avatarName];
		}else if(tileName != string.Empty){
			if(indexTiles.ContainsKey(tileName)){
				data1 = indexTiles[tileName];
			}else{
				data1 = getEmptySlot();
			}
		}else{
			data1 = getEmptySlot();
		}

		return data1;
	}

	/// <summary>
	/// Counts only unlocked slots. With slots locked, filled and empty in that order it returns 1,
	/// although the empty slot sits at array index 2. It returns 0 when no unlocked slot is empty,
	/// which is the same value as an empty first slot.
	/// </summary>
	int getEmptySlot(){
		int r = 0;
		foreach (GameObject data in listSlotMenu) {
			AbstractSlotMenu s = data.GetComponent<AbstractSlotMenu>();
			//jika slot ini tidak di lock
			if(!s.Data.SlotLocked){
				//jika slot ini kosong
				if(s.Data.Avatar == "None"){
					return r;
				}
				r++;
			}
		}
		return 0;
	}
	
	public int SelectedIndex{
		get{return selectedIndex;}
	}
	public int TotalSlotActive{
		get { return totalSlotActive; }
	}

	public int TotalSlotLocked{
		get { return totalSlotLocked; }
	}

	public AbstractSlotMenu SelectedItem{
		get{return selectedItem;}
	}	

	public virtual void Init(){
		this.Setup<AbstractSlotMenu>(Slot_Type.NONE);
	}


	/// <summary>
	/// The data list is fetched twice, once to size listSlotMenu and once to iterate, so both calls
	/// must give the same count. boardPosition is freshly allocated here, so every AddSlotMenu call
	/// in the first build sees a zero position and computes the grid layout.
	/// </summary>
	protected void Setup<T>(Slot_Type typeSlot) where T : AbstractSlotMenu{
		if(!init){
			init = true;
			totalSlotActive = 0;
			totalSlotLocked = 0;
			listSlotMenu = new GameObject[(getDataList(typeSlot)).Count];
			// container takes the existing sizer component, or a new one is added when the object
			// has none.
			container = base.gameObject.GetComponent<tk2dUILayoutContainerSizer>();
			if (container == null) {
				container = base.gameObject.AddComponent<tk2dUILayoutContainerSizer>();
			}
			
			int i = 0;
			System.Collections.IList datas = getDataList(typeSlot);
			boardPosition = new Vector2[datas.Count];
			foreach(SlotData data in datas) {
				boardPosition[i] = this.AddSlotMenu<T>(i,data);
				if(!data.SlotLocked){
					totalSlotActive++;
				}else{
					totalSlotLocked++;
				}
				i++;
			}
			SpecificSetup();
			container.horizontal = true;
			container.expand = true;
			container.Reshape(new Vector3(0,0,0), new Vector3(23f,0,0), false);		
			container.Refresh();
		}else{
			SpecificRefresh();
		}
	}

	private void SetupValueDefault<T>(T addedSlot, SlotData slotData,int pindex) where T : AbstractSlotMenu{
		addedSlot.useCollider2D = useCollider2D ;
		addedSlot.spriteData = spriteData;
		addedSlot.fontData = fontData;			
		addedSlot.soundClick = clickSound;
		addedSlot.canClick = canClick;
		addedSlot.scalaFactor = scalaFactor;
		addedSlot.Setup(slotData,pindex);
	}

	/// <summary>
	/// Creates the slot at index, wires its click and places it. A stored non-zero position is
	/// reused; otherwise x comes from the previous slot, so slots must be built in rising index
	/// order. With maxRow 6 and spaceSlot 10, index 7 gets x = 0 + 10 from index 6, and y = -(7 /
	/// 6) * 10 = -10 by integer division.
	/// </summary>
	private Vector2 AddSlotMenu<T>(int index, SlotData pSlotData) where T : AbstractSlotMenu{	
		Vector2 pos = boardPosition[index];
		float posX = 0 ;
		float posY = 0;

		listSlotMenu[index] = new GameObject ();

			T addedSlot = (T)listSlotMenu[index].AddComponent<T>();
		this.SetupValueDefault<T>(addedSlot,pSlotData,index);

		//add clicked event
		if(canClick && !addedSlot.Data.SlotLocked){
			addedSlot.AddClickSlotAction(base.gameObject,"OnClickItem" + (index + 1));
		}	
		
		//add to parent
		listSlotMenu[index].transform.parent = transform;
		
		//set position if necessary
		if(pos == Vector2.zero){
			if(index == 0){
				posX = 0 ;
				posY = 0;
				listSlotMenu[index].transform.localPosition = Vector3.zero;
			}else{
				float lastPosX = 0;
				
				if(index % maxRow == 0){
					lastPosX = 0;
					posX = 0 ;
				}else{
					lastPosX = listSlotMenu[index - 1].transform.localPosition.x;
					posX = lastPosX + spaceSlot;
				}
				
				posY = -(index / maxRow) * spaceSlot ;
				listSlotMenu[index].transform.localPosition = new Vector3(posX,posY,0);
			}
			pos = new Vector2(posX,posY);
		}else{
			listSlotMenu[index].transform.localPosition = new Vector3(pos.x,pos.y,0) ;
		}
		return pos;
	}

	protected virtual void SpecificSetup(){
		Debug.Log("Not implemented");
	}

	protected virtual void SpecificRefresh(){
		Debug.Log("Not implemented");
	}

	/// <summary>
	/// DEFENDER, NONE and any other type fall through to AllPauseDataSettings, which is the list
	/// Init builds from.
	/// </summary>
	public System.Collections.IList getDataList(Slot_Type type){
		if (type == Slot_Type.ATTACKER) {
			return ZenvirixNaitoManager.Instance.dataManager.AllAttackerDataSettings;		
		}else if (type == Slot_Type.ITEM) {
			return ZenvirixNaitoManager.Instance.dataManager.AllItemDataSettings;
		}else if (type == Slot_Type.DEFENDER) {
			//no implement
		}else if (type == Slot_Type.TILE) {
			return ZenvirixNaitoManager.Instance.dataManager.AllTileDataSettings;	
		}
		return ZenvirixNaitoManager.Instance.dataManager.AllPauseDataSettings;
	}
	

	/// <summary>
	/// Rebuilds the slot at index with pData and turns any other slot holding the same UniqueCode
	/// into pData.Empty(), so one code stays in one slot. With defrag, the first slot before index
	/// whose Avatar contains "None" takes pData and the slot at index is emptied instead. Destroy
	/// is deferred to the end of the frame, but the array entry is replaced at once, and the punch
	/// tween runs on whatever object now sits at index.
	/// </summary>
	public void ReloadData<T>(int index, SlotData pData,bool defrag = false) where T : AbstractSlotMenu{
		for (int i = 0 ; i < listSlotMenu.Length ; i++) {
			if(i == index){
				Destroy(listSlotMenu[i]);
				this.AddSlotMenu<T>(i,pData);
			}else{
				AbstractSlotMenu dataSlot = listSlotMenu[i].GetComponent<AbstractSlotMenu>();
				if(dataSlot.Data.UniqueCode == pData.UniqueCode){
					Destroy(listSlotMenu[i]);
					this.AddSlotMenu<T>(i,pData.Empty());
				}
			}
		}
		if(defrag){
			for (int i = 0 ; i < index ; i++) {
				
				if(listSlotMenu[i].GetComponent<AbstractSlotMenu>().Data.Avatar.IndexOf("None") >= 0){
					Destroy(listSlotMenu[i]);
					this.AddSlotMenu<T>(i,pData);
					
					Destroy(listSlotMenu[index]);
					this.AddSlotMenu<T>(index,pData.Empty());
					
					break;
				}
			}
		}
		LeanTween.scale(listSlotMenu[index], new Vector3(0.2f,0.2f,0f), 1f).setEase(LeanTweenType.punch);
	}

	public void PunchMenu(int index){
		LeanTween.scale(listSlotMenu[index], new Vector3(0.2f,0.2f,0f), 1f).setEase(LeanTweenType.punch);
	}

	/// <summary>
	/// Destroys every child and clears init so that Setup reallocates the arrays and builds from
	/// scratch.
	/// </summary>
	public void ReloadAllData<T>(Slot_Type typeSlot) where T : AbstractSlotMenu{		
		foreach(Transform data in transform){
			Destroy(data.gameObject);
		}
		init = false;
		this.Setup<T>(typeSlot);
	}	
	
	/// <summary>
	/// Reached through the message name set in AddSlotMenu. Handlers exist for the first six slots;
	/// each stores its zero-based index and slot component before invoking the callback.
	/// </summary>
	void OnClickItem1(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.ACTION_PICK);
		selectedItem = listSlotMenu[0].GetComponent<AbstractSlotMenu>();
		selectedIndex = 0;
		if(OnClickItem != null){			
			OnClickItem.Invoke();
		}
	}	
	
	void OnClickItem2(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.ACTION_PICK);
		selectedItem = listSlotMenu[1].GetComponent<AbstractSlotMenu>();
		selectedIndex = 1;
		if(OnClickItem != null){			
			OnClickItem.Invoke();
		}
	}
	
	void OnClickItem3(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.ACTION_PICK);
		selectedItem = listSlotMenu[2].GetComponent<AbstractSlotMenu>();
		selectedIndex = 2;
		if(OnClickItem != null){			
			OnClickItem.Invoke();
		}
	}
	
	void OnClickItem4(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.ACTION_PICK);
		selectedItem = listSlotMenu[3].GetComponent<AbstractSlotMenu>();
		selectedIndex = 3;
		if(OnClickItem != null){			
			OnClickItem.Invoke();
		}
	}
	
	void OnClickItem5(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.ACTION_PICK);
		selectedItem = listSlotMenu[4].GetComponent<AbstractSlotMenu>();
		selectedIndex = 4;
		if(OnClickItem != null){			
			OnClickItem.Invoke();
		}
	}
	
	void OnClickItem6(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.ACTION_PICK);
		selectedItem = listSlotMenu[5].GetComponent<AbstractSlotMenu>();
		selectedIndex = 5;
		if(OnClickItem != null){			
			OnClickItem.Invoke();
		}
	}
}
