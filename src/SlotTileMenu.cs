/*
 * Shows one tile slot and scales its icon to scalaFactor times the 0.5 override when the slot is
 * unlocked.
 */
using UnityEngine;

public class SlotTileMenu : AbstractSlotMenu {

    private Vector3 fixIconOverrideScale = new Vector3(0.5f, 0.5f, 0.1f);

    public SlotTileData TileData {
        get { return (SlotTileData) this.Data; }
    }

    protected override void SpecificSetup() {
        if (!this.TileData.SlotLocked) {
            this.icon.GetComponent<tk2dSprite>().scale = this.scalaFactor * this.fixIconOverrideScale;
        }
    }

    protected override void UpdateGraphic() {
    }
}
