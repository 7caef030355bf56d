/*
 * Shows one pause-menu button whose icon switches between a normal sprite and one with the
 * "_Disable" suffix. Enable and Disable change the sprite only when the stored state changes.
 * Setup hides the slot background, scales unlocked icons and enables feature-disabled slots.
 * DisablePauseMenu greys the icon and turns off the item.
 */
using UnityEngine;

public class SlotPauseMenu : AbstractSlotMenu {

    private Vector3 fixIconOverrideScale = new Vector3(0.65f, 0.65f, 0.1f);
    /// <summary>
    /// Starts true, so the first Disable call does nothing until Enable has run once.
    /// </summary>
    private bool isDisable = true;

    public void Disable() {
        if (!this.isDisable) {
            this.isDisable = true;
            string spriteName = this.icon.GetComponent<tk2dSprite>().CurrentSprite.name;
            // The suffix is stripped before it is appended, so a name never gets it twice. For
            // example, "Icon_Disable" becomes "Icon" and then "Icon_Disable".
            spriteName = spriteName.Replace("_Disable", string.Empty);
            spriteName += "_Disable";
            this.icon.GetComponent<tk2dSprite>().SetSprite(spriteName);
        }
    }

    public void Enable() {
        if (this.isDisable) {
            this.isDisable = false;
            string spriteName = this.icon.GetComponent<tk2dSprite>().CurrentSprite.name;
            spriteName = spriteName.Replace("_Disable", string.Empty);
            this.icon.GetComponent<tk2dSprite>().SetSprite(spriteName);
        }
    }

    public SlotPauseData PauseData {
        get { return (SlotPauseData) this.Data; }
    }

    protected override void SpecificSetup() {
        this.slotParent.GetComponent<tk2dSprite>().GetComponent<Renderer>().enabled = false;

        if (this.PauseData.DisableFeature) {
            this.Enable();
        }

        if (!this.PauseData.SlotLocked) {
            // Unlocked icons are scaled to scalaFactor times the fixed 0.65 override.
            this.icon.GetComponent<tk2dSprite>().scale = this.scalaFactor * this.fixIconOverrideScale;
        }
    }

    protected override void UpdateGraphic() {
    }

    public void DisablePauseMenu() {
        this.icon.GetComponent<tk2dSprite>().color = Color.gray;
        this.DisableItem();
    }
}
