/*
 * Sets up the tile slot bar and then destroys every slot game object after the first six.
 */
using UnityEngine;

public class TileMenuPanel : AbstractSlotPanel {

    #region Methods

    #region Initialization and Destroy

    public override void Init() {
        this.Setup<SlotTileMenu>(Slot_Type.TILE);
    }

    #endregion

    #region Setup Thingie

    protected override void SpecificSetup() {

        int index = 0;
        for (int i = 0; i < this.listSlotMenu.Length; i++) {
            // index counts up in step with i, so slots from index 6 onward are destroyed.
            if (index > 5) {
				SlotTileMenu slot = this.listSlotMenu[i].GetComponent<SlotTileMenu>();
				Destroy (slot.gameObject);
			}
			index++;
		}
    }
    #endregion

    #endregion

}
