/*
 * Drives the slot-selection alert. SetupAlert finds the child objects by name and initialises the
 * three slot panels. ShowSelectSlotWindow then picks one panel and sprite collection by slot type,
 * hands it the caller's click callback and opens the window. For attacker slots it can also fill a
 * strip of tile icons for the last opened war level, starting from the six tile types and dropping
 * any that a MAXTILE rule with validate 0 excludes. SetupAlert must run before
 * ShowSelectSlotWindow, which relies on the references and tile lists it fills.
 */
using UnityEngine;

/**
 * 
 * This windows alert is use to show slot and avatar using in game
 * 
 * */

public class SelectSlotAlert : AbstractAlertMessage {

		/// <summary>
		/// Hidden whenever the caller asks for a window that cannot be closed.
		/// </summary>
		private GameObject closeButton;
		/// <summary>
		/// Set by the most recent ShowSelectSlotWindow call, read through SlotPanelActive, and
		/// given the caller's click callback.
		/// </summary>
		private AbstractSlotPanel slotPanelActive;

		/*
		 * Avatar sprite
		 */
		private tk2dSprite avatar;

		/*
		 * 3 panels for using and show data slots
		 */
		private AbstractSlotPanel panelItem;
		private AbstractSlotPanel panelTile;
		private AbstractSlotPanel panelAttacker;
		
		
		/**
		 * 
		 * Panel show last level
		 * 
		 * **/
		private GameObject panelLastLevel;
		
		/*
		 * 
		 * Panel all tiles of level, use to show tiles
		 * 
		 * */
		private GameObject iconTilePanel;

		/*
		 * last level text
		 */
		private tk2dTextMesh lastLevelText;
		
		/// <summary>
		/// Holds each tile type once and does not change after setup; listType is refilled from it
		/// on every strip build and then pruned by the level's rules.
		/// </summary>
		private System.Collections.Generic.List<Slot_TilesType> listTypeAll;
		private System.Collections.Generic.List<Slot_TilesType> listType;

		/*
		 * Sprite Collections for using
		 */
		public tk2dSpriteCollectionData slotHeroData, slotItemData;
		
		/*
		 * Template for show all tiles
		 */
		public GameObject templateIconTile;

		public override Alert_MessageType MessageType { get { return Alert_MessageType.SELECTSLOT; } }
		public AbstractSlotPanel SlotPanelActive { get { return this.slotPanelActive; } }

		protected override void SetupAlert()
		{
			// Children are looked up by fixed names, so renaming them in the scene breaks setup
			// here.
			this.closeButton = transform.FindChild("CloseButton").gameObject;
			AddCloseEventToObject( closeButton.GetComponent<tk2dUIItem>() );
			
			this.avatar = transform.FindChild("Avatar").GetComponent<tk2dSprite>();
			this.panelItem = transform.FindChild("SlotItemPanel").GetComponent<AbstractSlotPanel>();
			this.panelTile = transform.FindChild("SlotTilePanel").GetComponent<AbstractSlotPanel>();
			this.panelAttacker = transform.FindChild("SlotAttackerPanel").GetComponent<AbstractSlotPanel>();
			this.panelLastLevel = transform.FindChild("PanelLastLevel").gameObject;
			this.iconTilePanel = panelLastLevel.transform.FindChild("TilePanel").gameObject;
			this.lastLevelText = panelLastLevel.transform.FindChild("LevelText").GetComponent<tk2dTextMesh>();
			this.listType = new System.Collections.Generic.List<Slot_TilesType>();
			this.listTypeAll = new System.Collections.Generic.List<Slot_TilesType>();
			
			/*
			 * Add all tiles type into list
			 */
			listTypeAll.Add(Slot_TilesType.Cloud);
			listTypeAll.Add(Slot_TilesType.Meteorit);
			listTypeAll.Add(Slot_TilesType.Moon);
			listTypeAll.Add(Slot_TilesType.Planet);
			listTypeAll.Add(Slot_TilesType.Star);
			listTypeAll.Add(Slot_TilesType.Sun);


			// Each panel is initialised once here, before any show call switches between them.
			this.panelItem.Init();
			this.panelTile.Init();
			this.panelAttacker.Init();
		}
		
		/*
		 * Function use to init data when use this alert to show
		 */
		public void ShowSelectSlotWindow( bool isClosable, System.Action ClickMe,  string pAvatar, Slot_Type typePanel ) 
		{
				// A call made while the window is already showing changes nothing, so the first
				// call's panel and callback stay in place.
				if ( !IsShow )
				{
					/*
					 * Based on type of panel showing, different panel will open, different collections will be use
					 */
					if ( typePanel == Slot_Type.ITEM )
					{
						this.panelItem.gameObject.SetActive( true );
						this.panelTile.gameObject.SetActive( false );
						this.panelAttacker.gameObject.SetActive( false );
						this.slotPanelActive = panelItem;
						// Only the item panel reloads its data on each show, using SlotItemMenu
						// entries.
						this.slotPanelActive.ReloadAllData<SlotItemMenu>(Slot_Type.ITEM);
						this.avatar.Collection = slotItemData;
					}
					else if ( typePanel == Slot_Type.ATTACKER )
					{
						// Attacker slots use the tile panel and hero sprites, and this is the only
						// type for which ShowTileAvatar can show the level strip.
						this.panelItem.gameObject.SetActive( false );
						this.panelTile.gameObject.SetActive( true );
						this.panelAttacker.gameObject.SetActive( false );
						this.slotPanelActive = panelTile;
						this.avatar.Collection = slotHeroData;
					}
					else if ( typePanel == Slot_Type.ITEM_BATTLE )
					{
						this.panelItem.gameObject.SetActive( false );
						this.panelTile.gameObject.SetActive( false );
						this.panelAttacker.gameObject.SetActive( true );
						this.slotPanelActive = panelAttacker;
						this.avatar.Collection = slotItemData;
					}
					
					/*
					 * Setting up attributes of alert window
					 */

					this.avatar.SetSprite ( pAvatar );
					// For a type that matches none of the three branches, the panel and collection
					// left by the previous call are used here.
					this.slotPanelActive.OnClickItem = ClickMe;
					this.closeButton.SetActive ( isClosable );
					ShowTileAvatar(typePanel);
					ShowMe();
				}

		}

		/**
		 * This function use to show last level information and tiles of level
		 *  */
		private void ShowTileAvatar(Slot_Type typePanel){
			PuzzleLevelData levelPuzzle = SceneProperties.LastLevelOpen;
			// The strip appears only when a last level exists, that level is a war level and the
			// window is for attackers; in every other case the panel is just hidden.
			bool canShow = levelPuzzle != null && levelPuzzle.type == Sys_LevelType.WAR && typePanel == Slot_Type.ATTACKER;
			panelLastLevel.SetActive(canShow);
			if(canShow == true){
				lastLevelText.text = "Level "+levelPuzzle.level+" :";
				listType.Clear();
				listType.AddRange(listTypeAll);
				PuzzleData puzzleData = levelPuzzle.puzzleData;
				tk2dSprite[] childList = iconTilePanel.GetComponentsInChildren<tk2dSprite>();
				//Destroy all old tiles icons
				foreach(tk2dSprite child in childList){
					// Old icons are cleared before the rebuild; Unity's Destroy takes effect at
					// the end of the frame, so these objects still exist until then.
					Object.Destroy(child.gameObject);
				}
				
				foreach(PuzzleRule rule in puzzleData.rules){
					// List.Remove drops only the first match and does nothing if the type was
					// already removed, so duplicate rules for one tile are harmless.
					if(rule.Type == Sys_RuleType.MAXTILE && rule.validate ==0){
						listType.Remove(ItemPuzzleCollections.getInstance().getTypeTileToSlotType(rule.tileId)); 
					}			
				}
				
				int index = 1;
				float deltaX = 0;
				foreach(Slot_TilesType type in listType){
					GameObject obj = Instantiate(templateIconTile) as GameObject;
					obj.transform.parent = iconTilePanel.transform;
					obj.transform.localScale = Vector3.one;
					// The first icon sits at x = 2 and each later one 0.85 further along, so five
					// icons land at 2, 2.85, 3.7, 4.55 and 5.4.
					if(index == 1){
						deltaX = 2f;
					}else{
						deltaX += 0.85f;
					}
					obj.transform.localPosition = new Vector3(deltaX, 0,0);
					if(type == Slot_TilesType.Cloud){
						obj.GetComponent<tk2dSprite>().SetSprite("TilePiece_Cloud_Idle_00001");
					}else
					if (type == Slot_TilesType.Meteorit){
						obj.GetComponent<tk2dSprite>().SetSprite("TilePiece_Meteorite_Idle_00001");
					}else
					if (type == Slot_TilesType.Moon){
						obj.GetComponent<tk2dSprite>().SetSprite("TilePiece_Moon_Idle_00001");
					}else
					if (type == Slot_TilesType.Planet){
						obj.GetComponent<tk2dSprite>().SetSprite("TilePiece_Planet_Idle_00001");
					}else
					if (type == Slot_TilesType.Star){
						obj.GetComponent<tk2dSprite>().SetSprite("TilePiece_Star_Idle_00001");
					}else
					if (type == Slot_TilesType.Sun){
						obj.GetComponent<tk2dSprite>().SetSprite("TilePiece_Sun_Idle_00001");
					}
					obj.GetComponent<tk2dSprite>().Build();
					index ++;
				}
			}
			
		}
}
