using UnityEngine;

/** Componente para atualizar um slot no menu principal de Item
 * 
 */
public class SlotItemMenu : AbstractSlotMenu
{
		// Posição do icone do Tile em relação ao slot se baseando no ponto cardeal
		public TextAnchor slotQtyPosition = TextAnchor.LowerRight;

		private Vector3 fixSlotQtyScale = new Vector3(1.4f, 1.4f, 0.1f);
		private Vector3 fixTextQtyScale = new Vector3(0.25f, 0.25f, 0.1f);
		private Vector3 fixPositionSlotPanel = new Vector3(0.046f, 0.046f, 0.0f);
		private Vector3 fixIconOverrideScale = new Vector3(0.50f, 0.50f, 0.1f);

		GameObject	qtyPanel;
		GameObject	qtyText;
		
		tk2dClippedSprite filterIcon;
		Rect clipFilterIcon;
		
		//! Just to prevent action on click
		bool canClickItem;

		//! Atalho para pegar o Item Data do Slot
		public SlotItemData ItemData
		{
			get{return (SlotItemData)Data;}
		}

		/** 
		 * @copydoc AbstractSlotMenu::SpecificSetup() 
		 */
		protected override void SpecificSetup () 
		{
			if(!Data.SlotLocked) 
			{
				if(ItemData.Item != Slot_NaitoItems.None)
				{
					qtyPanel = AddComponentToSlot("SlotTilePanel", "button_bg", transform, PositionSlotPanel, scalaFactor * fixSlotQtyScale, 3, false);
					qtyText = AddTextToSlot("SlotTileAvatar", ItemData.Quantity.ToString(), qtyPanel.transform, Vector3.zero, scalaFactor * fixTextQtyScale, 5, fontData);

					GameObject item2 = AddComponentToSlot("Icon_bw", slotData.Avatar + "_bw", slotParent.transform, Vector3.zero, scalaFactor * fixIconOverrideScale, 2, true);
					filterIcon = item2.GetComponent<tk2dClippedSprite>();
					clipFilterIcon = filterIcon.ClipRect;
					
					canClickItem = true;
					
					// A clip height of 1 marks the item as ready.
					clipFilterIcon.y = 1;
					filterIcon.ClipRect = clipFilterIcon;

					if( !ItemData.SlotLocked ) {
						this.icon.GetComponent<tk2dSprite>().scale = scalaFactor * fixIconOverrideScale;
					}
				}
			}
		}
		
		public void UseThisItem()
		{
			canClickItem = false;
			filterIcon.gameObject.SetActive(true);
			clipFilterIcon.y = 0;
			filterIcon.ClipRect = clipFilterIcon;
			// Blocks clicks and refills the cover over 8 seconds; the callback restores the ready
			// state.
			ZenvirixScreenTools.RefillAnimation(filterIcon, 8.0f, 
			   () => 
			   {
					clipFilterIcon.y = 1;
					filterIcon.ClipRect = clipFilterIcon;
					filterIcon.gameObject.SetActive(false);
					canClickItem = true;
				});
		}
		
		public bool CanClick 
		{
			get {return canClickItem;}
		}
		
		private void ClickItem()
		{
				print("Click " + ItemData.Avatar);
		}
		
		/**
	 * Recebe um ponto cardeal para informar onde ficará o PositionSlotTilePanel
	 * @return Retorna um Vector com o ponto relativo informado a partir do campo "slotTilePosition"
	 */
		public Vector3 PositionSlotPanel 
		{
				get
				{
						if(slotQtyPosition == TextAnchor.MiddleLeft)
						{
								return new Vector3((scalaFactor * -fixPositionSlotPanel.x), 0, 0);
						}
						else if(slotQtyPosition == TextAnchor.MiddleRight)
						{
								return new Vector3((scalaFactor * fixPositionSlotPanel.x), 0,0);
						}
						else if(slotQtyPosition == TextAnchor.UpperLeft)
						{
								return new Vector3((scalaFactor * -fixPositionSlotPanel.x), (scalaFactor * fixPositionSlotPanel.y), 0);
						}
						else if(slotQtyPosition == TextAnchor.UpperCenter)
						{
								return new Vector3(0, (scalaFactor * fixPositionSlotPanel.y), 0);
						}
						else if(slotQtyPosition == TextAnchor.UpperRight)
						{
								// Matches the attacker slot: the upper-right offset reuses x for
								// the vertical.
								return new Vector3((scalaFactor * fixPositionSlotPanel.x), (scalaFactor * fixPositionSlotPanel.x), 0);
						}
						else if(slotQtyPosition == TextAnchor.LowerLeft)
						{
								return new Vector3((scalaFactor * -fixPositionSlotPanel.x), (scalaFactor * -fixPositionSlotPanel.y),0);
						}
						else if(slotQtyPosition == TextAnchor.LowerCenter)
						{
								return new Vector3(0, (scalaFactor * -fixPositionSlotPanel.y),0);
						}
						else if(slotQtyPosition == TextAnchor.LowerRight)
						{
								return new Vector3((scalaFactor * fixPositionSlotPanel.x), (scalaFactor * -fixPositionSlotPanel.y), 0);
						}
						else {
								return new Vector3(0f, 0f, 0f); 
						}
				}
		}
		
		/** 
		 * Essa função atualiza a quantidade sendo exebida de itens presentes no slot deste componente.
		 * Descarta ao final o slot caso não se tenha mais itens disponíveis para uso
		 */
		protected override void UpdateGraphic() 
		{
				// At zero or below, the slot's item and buy data are cleared and its icon and
				// quantity objects destroyed.
				if (ItemData.Quantity <= 0) 
				{	
						ItemData.ItemData.CurrentItem = null;
						ItemData.BuyData = new ItemBuyData();
						
						Destroy(icon.gameObject);
						Destroy(qtyPanel.gameObject);
						Destroy(qtyText.gameObject);
				} 
				else 
				{
						qtyText.GetComponent<tk2dTextMesh>().text = ItemData.Quantity.ToString();
				}
		}
}
