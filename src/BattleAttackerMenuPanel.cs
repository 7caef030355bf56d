/*
 * Shows a read-only row of up to six attacker slots from a SlotDataPost. Setup must run first: it
 * collects the child panels "SlotPanel1" to "SlotPanel6" and hides them. LoadData then fills
 * panels in order with the avatar and tile sprites of every slot whose tile is set. Call ResetSlot
 * before loading new data, because LoadData only switches panels on.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleAttackerMenuPanel : MonoBehaviour {

    #region Properties

    private List<GameObject> listSlot;

    #endregion

    #region Methods

    #region Initialization

    public void Setup() {
        this.listSlot = new List<GameObject>();
        // Throws if any of the six named children is missing.
        for (int i = 1; i <= 6; i++) {
            GameObject slot = transform.FindChild("SlotPanel" + i).gameObject;
            this.listSlot.Add(slot);
            slot.SetActive(false);
        }
    }

    #endregion

    #region Reset Slot

    public void ResetSlot() {
        foreach (GameObject slot in this.listSlot) {
            slot.SetActive(false);
        }
    }

    #endregion

    #region Load Slot Attacker Data

    /// <summary>
    /// Slots with a NONE tile are skipped, and later ones move up to fill the gap. For example, if
    /// only tiles 2 and 5 are set, they appear in SlotPanel1 and SlotPanel2 and the rest stay
    /// hidden.
    /// </summary>
    public void LoadData(SlotDataPost dataPost) {
        int listIndex = 0;
        if (dataPost.SlotTileAvatar1 != Slot_TilesType.NONE) {
            this.LoadImage(this.listSlot[listIndex], dataPost.SlotTileAvatar1, dataPost.SlotHeroId1);
            listIndex++;
        }

        if (dataPost.SlotTileAvatar2 != Slot_TilesType.NONE) {
            this.LoadImage(this.listSlot[listIndex], dataPost.SlotTileAvatar2, dataPost.SlotHeroId2);
            listIndex++;
        }

        if (dataPost.SlotTileAvatar3 != Slot_TilesType.NONE) {
            this.LoadImage(this.listSlot[listIndex], dataPost.SlotTileAvatar3, dataPost.SlotHeroId3);
            listIndex++;
        }

        if (dataPost.SlotTileAvatar4 != Slot_TilesType.NONE) {
            this.LoadImage(this.listSlot[listIndex], dataPost.SlotTileAvatar4, dataPost.SlotHeroId4);
            listIndex++;
        }

        if (dataPost.SlotTileAvatar5 != Slot_TilesType.NONE) {
            this.LoadImage(this.listSlot[listIndex], dataPost.SlotTileAvatar5, dataPost.SlotHeroId5);
            listIndex++;
        }

        if (dataPost.SlotTileAvatar6 != Slot_TilesType.NONE) {
            this.LoadImage(this.listSlot[listIndex], dataPost.SlotTileAvatar6, dataPost.SlotHeroId6);
            listIndex++;
        }
    }

    private void LoadImage(GameObject slotObject, Slot_TilesType tile, string avatarId) {
        if (tile != Slot_TilesType.NONE) {
            slotObject.SetActive(true);
            tk2dSprite characterSprite = slotObject.transform.FindChild("AvatarSprite").GetComponent<tk2dSprite>();
            tk2dSprite tileSprite = slotObject.transform.FindChild("SlotTilePanel").FindChild("TileIcon").GetComponent<tk2dSprite>();

            // The hero id arrives as a string and must parse as an integer, otherwise int.Parse
            // throws. The hero's Avatar name picks the sprite.
            string avatar = ParseXMLCollections.getInstance(XML_Type.CREATURE).getHeroObjectById(int.Parse(avatarId), Char_ObjectCharacterType.Creature).Avatar;

            characterSprite.SetSprite("SLOT_ATTACKER_" + avatar);
            // The tile's enum name becomes the sprite suffix.
            tileSprite.SetSprite("SLOT_ATTACKER_TILE_" + tile);
        }
    }

    #endregion

    #endregion

}
