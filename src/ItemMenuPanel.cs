/*
 * Runs the item slot bar. On the menu screen, clicking a slot clears its item. Elsewhere, clicking
 * starts a use flow: game-over and cooldown checks, then a confirm panel or slot-select alert,
 * which calls executeAction back. executeAction applies the item's effect, either to the selected
 * board piece or as a summoned attack or recharge in battle. Only after the effect succeeds does
 * it consume the item, persist the slot and restore the goal panel. currentSlotItem and
 * paramBattle are the shared state carried from the click to that callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemMenuPanel : AbstractSlotPanel {

    #region Properties

    /// <summary>
    /// Set on every click. executeAction and SummonItem read it later, so it must not change
    /// between the click and the confirmation.
    /// </summary>
    private SlotItemMenu currentSlotItem;
    /// <summary>
    /// Optional attack target passed in by executeActionFromTouch. It is cleared only after a
    /// successful executeAction, so a failed use keeps it.
    /// </summary>
    private Transform paramBattle;

    #endregion

    #region Methods

    #region Initialization and Destroy

    public override void Init() {
        this.Setup<SlotItemMenu>(Slot_Type.ITEM);
    }

    #endregion

    #region Setup Thingie

    /// <summary>
    /// Outside the menu screen, clicks use items. On the menu screen, clicks empty the slot.
    /// </summary>
    protected override void SpecificSetup() {
        if (ZenvirixNaitoManager.Instance.CurrentScreen != Sys_ActiveScreen.MENU) {
            this.OnClickItem = this.delegateAction;
        }
        else {
            this.OnClickItem = this.removeAction;
        }

        this.validateAction();
    }

    #endregion

    #region OnEvent Thingie

    /// <summary>
    /// Turns off the avatar click of any unlocked slot with no current item, so empty slots cannot
    /// start a use. This happens only off the menu screen and only while canClick is set.
    /// </summary>
    private void validateAction() {
        if (ZenvirixNaitoManager.Instance.CurrentScreen != Sys_ActiveScreen.MENU) {
            foreach (GameObject slot in this.listSlotMenu) {
                SlotItemMenu slotMenu = slot.GetComponent<SlotItemMenu>();

                if (this.canClick && !slotMenu.ItemData.SlotLocked) {
                    if (slotMenu.ItemData.ItemData == null || slotMenu.ItemData.ItemData.CurrentItem == null) {
                        slotMenu.transform.FindChild("Avatar").GetComponent<tk2dUIItem>().enabled = false;
                    }
                }
            }
        }
    }

    protected override void SpecificRefresh() {
        this.ReloadAllData<SlotItemMenu>(Slot_Type.ITEM);
    }

    #endregion

    /// <summary>
    /// Stores a touched target so that a battle item aims at it instead of a random enemy.
    /// </summary>
    private void executeActionFromTouch(Transform param) {
        this.paramBattle = param;
        executeAction();
    }

    private void executeAction() {

        // Every non-BATTLE item needs a selected board piece that is not a treasure, before any
        // effect or consumption.
        if (this.currentSlotItem.ItemData.BuyData.Group != "BATTLE") {
            if (SceneProperties.selectedBoard == null) {
                NotificationCenter.DefaultCenter().PostNotification(null, "ChangeSpirit", new AvatarSpiritData("You must select specific board.", SpeakEmotion_Type.Confused));
                return;
            }
            else if (SceneProperties.selectedBoard.piece.pd is TreasurePiece) {
                NotificationCenter.DefaultCenter().PostNotification(null, "ChangeSpirit", new AvatarSpiritData("This item can't destroy treasure.", SpeakEmotion_Type.Confused));
                this.ShowGoalPanel();
                return;
            }

            JMFUtils.gm.audioScript.playSound(PlayFx.CONVERTSPEC);
            JMFUtils.gm.animScript.doAnim(animType.CONVERTSPEC, SceneProperties.selectedBoard.arrayRef[0], SceneProperties.selectedBoard.arrayRef[1], string.Empty, 0);
        }

        if (this.currentSlotItem.ItemData.Item == Slot_NaitoItems.MATCH_BOMB) {
            // Each match item turns the selected piece into the special piece at a fixed
            // pieceScripts index. Only this wild-tile case passes 0 instead of the piece's slot
            // number.
            SceneProperties.selectedBoard.convertToSpecial(JMFUtils.gm.GetComponent<BoardLayout>().pieceScripts[3], SceneProperties.selectedBoard.piece.slotNum);
        }
        else if (this.currentSlotItem.ItemData.Item == Slot_NaitoItems.MATCH_CROSS) {
            SceneProperties.selectedBoard.convertToSpecial(JMFUtils.gm.GetComponent<BoardLayout>().pieceScripts[7], SceneProperties.selectedBoard.piece.slotNum);
        }
        else if (this.currentSlotItem.ItemData.Item == Slot_NaitoItems.MATCH_FIRECRACKER) {
            // When the selected cell has a frost panel with durability left, the piece is marked
            // and destroyed after 0.1 seconds. Otherwise the box is destroyed at once.
            if (SceneProperties.selectedBoard.panel != null && SceneProperties.selectedBoard.panel.pnd != null && SceneProperties.selectedBoard.panel.durability > 0) {
                if (SceneProperties.selectedBoard.panel.pnd is FrostPanel) {
                    SceneProperties.selectedBoard.destroyMarked();
                    StartCoroutine(JMFUtils.gm.destroyInTime(SceneProperties.selectedBoard.arrayRef[0], SceneProperties.selectedBoard.arrayRef[1], 0.1f));
                }
                else {
                    SceneProperties.selectedBoard.destroyBox();
                }
            }
            else {
                SceneProperties.selectedBoard.destroyBox();
            }

            JMFUtils.gm.audioScript.playSound(PlayFx.STAR);
        }
        else if (this.currentSlotItem.ItemData.Item == Slot_NaitoItems.MATCH_VERTICAL) {
            SceneProperties.selectedBoard.convertToSpecial(JMFUtils.gm.GetComponent<BoardLayout>().pieceScripts[2], SceneProperties.selectedBoard.piece.slotNum);
        }
        else if (this.currentSlotItem.ItemData.Item == Slot_NaitoItems.MATCH_HORIZONTAL) {
            SceneProperties.selectedBoard.convertToSpecial(JMFUtils.gm.GetComponent<BoardLayout>().pieceScripts[1], SceneProperties.selectedBoard.piece.slotNum);
        }
        else if (this.currentSlotItem.ItemData.Item == Slot_NaitoItems.MATCH_WILDTILE) {
            SceneProperties.selectedBoard.convertToSpecial(JMFUtils.gm.GetComponent<BoardLayout>().pieceScripts[4], 0);
        }
        else if (this.currentSlotItem.ItemData.Item == Slot_NaitoItems.BATTLE_ATOMIC) {
            // On failure the item is not consumed. The goal panel comes back and the method
            // returns before the data update.
            if (!this.SummonItem(Char_ItemType.Atomic, this.currentSlotItem.ItemData.ItemData.TotalAttack, this.currentSlotItem.ItemData.ItemData.RandomAttack, this.paramBattle)) {
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ShowNotificationValidation", "No target in battle arena");
                this.ShowGoalPanel();
                return;
            }
        }
        else if (this.currentSlotItem.ItemData.Item == Slot_NaitoItems.BATTLE_GALE) {
            if (!this.SummonItem(Char_ItemType.Wind, this.currentSlotItem.ItemData.ItemData.TotalAttack, this.currentSlotItem.ItemData.ItemData.RandomAttack, this.paramBattle)) {
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ShowNotificationValidation", "No target in battle arena");
                this.ShowGoalPanel();
                return;
            }
        }
        else if (this.currentSlotItem.ItemData.Item == Slot_NaitoItems.BATTLE_ICEBLAST) {
            if (!this.SummonItem(Char_ItemType.IceBlast, this.currentSlotItem.ItemData.ItemData.TotalAttack, this.currentSlotItem.ItemData.ItemData.RandomAttack, this.paramBattle)) {
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ShowNotificationValidation", "No target in battle arena");
                this.ShowGoalPanel();
                return;
            }
        }
        else if (this.currentSlotItem.ItemData.Item == Slot_NaitoItems.BATTLE_LIGHTNING) {
            if (!this.SummonItem(Char_ItemType.Lighting, this.currentSlotItem.ItemData.ItemData.TotalAttack, this.currentSlotItem.ItemData.ItemData.RandomAttack, this.paramBattle)) {
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ShowNotificationValidation", "No target in battle arena");
                this.ShowGoalPanel();
                return;
            }
        }
        else if (this.currentSlotItem.ItemData.Item == Slot_NaitoItems.BATTLE_RECHARGE) {
            // Both recharge variants follow the same path. The amount comes from the slot's item
            // PointValue.
            if (!this.AddSummonPointHero()) {
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ShowNotificationValidation", "You must select active hero");
                return;
            }
        }
        else if (this.currentSlotItem.ItemData.Item == Slot_NaitoItems.BATTLE_RECHARGE_DOUBLE) {
            if (!this.AddSummonPointHero()) {
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ShowNotificationValidation", "You must select active hero");
                return;
            }
        }

        // The data manager returns the remaining item after one use. The slot is refreshed and
        // written back at its index.
        this.currentSlotItem.ItemData.ItemData.CurrentItem = ZenvirixNaitoManager.Instance.dataManager.UseItem(this.currentSlotItem);
        this.currentSlotItem.Refresh();
        ZenvirixNaitoManager.Instance.dataManager.ReplaceData(this.SelectedIndex, this.currentSlotItem.ItemData);
        // Revalidation can disable the slot's avatar click if this use emptied it.
        this.validateAction();
        this.ShowGoalPanel();
        // Takes the summon effect from the "Particles" pool and places it at the item slot.
        ParticleSystem effectSummonItem = PathologicalGames.PoolManager.Pools["Particles"].Spawn(ZenvirixNaitoManager.Instance.warManager.effectSummonSlot, this.currentSlotItem.transform.position, ZenvirixNaitoManager.Instance.warManager.effectSummonSlot.transform.rotation).GetComponent<ParticleSystem>();
        effectSummonItem.Play();
        // Only BATTLE items trigger the slot's own use handling after consumption.
        if (this.currentSlotItem.ItemData.BuyData.Group == "BATTLE") {
            this.currentSlotItem.UseThisItem();
        }
        
        this.paramBattle = null;
    }

    /// <summary>
    /// Restores the normal HUD after a use or failure: shows the goal panel, hides the confirm
    /// panel and clears the board selection.
    /// </summary>
    private void ShowGoalPanel() {
        ZenvirixNaitoManager.Instance.puzzleManager.SetVisibleGoalPanel(true, null);
        ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideConfirmPanel();
        JMFRelay.UnselectBoard();
    }

    /// <summary>
    /// Returns false when no target is passed in and the war manager finds no enemy, and then
    /// nothing is spawned. The spawn point is the hero castle's body-check collider position plus
    /// its offset, lowered by 2. For example, pivot (5, 1, 0) with offset (0.5, 1.5) gives (5.5,
    /// 0.5, 0).
    /// </summary>
    private bool SummonItem(Char_ItemType itemType, int totalItem, bool random, Transform ptargetPosition = null) {
        bool result = false;

        Transform targetPosition = null;

        if (ptargetPosition != null) {
            targetPosition = ptargetPosition;
            result = true;
        }
        else {
            List<BodyCheckController> listTarget = ZenvirixNaitoManager.Instance.warManager.getRandomTarget(Char_PlayerType.Enemy, totalItem, random);
            if (listTarget.Count > 0) {
                // Only the first target returned is used as the aim point, even when totalItem
                // asks for several.
                BodyCheckController bodyCheck = listTarget[0];
                targetPosition = bodyCheck.transform;
                result = true;
            }
        }
        
        if (result) {
            Vector2 castleBodyCheckOffset = ZenvirixNaitoManager.Instance.warManager.HeroCastle.CollidersChild.BodyCheckChild.GetComponent<BoxCollider2D>().offset;
            Vector3 castlePivot = ZenvirixNaitoManager.Instance.warManager.HeroCastle.CollidersChild.BodyCheckChild.transform.position;
            Vector3 spawnPosition = new Vector3(castlePivot.x + castleBodyCheckOffset.x, castlePivot.y + castleBodyCheckOffset.y - 2, castlePivot.z);
            // The multi-target flag is true only when totalItem is above 1.
            AbstractItemData itemData = new AbstractItemData("ItemPanel", 10, this.currentSlotItem.ItemData.ItemData.PointValue, this.currentSlotItem.ItemData.ItemData.HurtForce,
                                                        10, 10000, 100, (totalItem > 1) ? true : false,
                                                        spawnPosition, Directions.RIGHT, itemType,
                                                        Char_PlayerType.Player, this.currentSlotItem.ItemData.ItemData.Stop, ZenvirixNaitoManager.Instance.warManager.effectHitPrefab);
            AbstractItems skill = ZenvirixNaitoManager.Instance.warManager.getSkill(itemType);
            AbstractItems item = ZenvirixNaitoManager.Instance.warManager.CreateItem(skill, 100, itemData);
            if (itemType != Char_ItemType.Atomic) {
                // Every item type except Atomic is given a vertical margin of -15.
                item.yMargin = -15;
            }
            item.Attack(targetPosition, ZenvirixNaitoManager.Instance.warManager.HeroCastle.transform.position);
        }

        return result;
    }

    /// <summary>
    /// Reads the attacker chosen in the slot-select alert and hides every alert before checking it.
    /// The cast throws if the selected item is not an attacker slot.
    /// </summary>
    private bool AddSummonPointHero() {
        SlotAttackerMenu targetAttacker = (SlotAttackerMenu)ZenvirixNaitoManager.Instance.eventManager.SelectSlotAlert.SlotPanelActive.SelectedItem;
        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
        // A slot with no tile counts as no active hero, so no points are added.
        if (targetAttacker.AttackerData.Tiles == Slot_TilesType.NONE) {
            return false;
        }
        else {
            // Points are keyed by the tile's enum name. On success the attack menu is selected
            // again.
            ZenvirixNaitoManager.Instance.puzzleManager.BoardPanel.CooldownManager.AddCooldownPoint(targetAttacker.AttackerData.Tiles.ToString(), currentSlotItem.ItemData.ItemData.PointValue);
            ZenvirixNaitoManager.Instance.eventManager.menuPanel.SelectAttackMenu();
            return true;
        }
    }

    /// <summary>
    /// Menu-screen click. It takes a clone of the slot's item data with CurrentItem cleared, stores
    /// that as the slot's BuyData and persists it at the slot index.
    /// </summary>
    private void removeAction() {
        this.currentSlotItem = this.listSlotMenu[this.SelectedIndex].GetComponent<SlotItemMenu>();
        ItemBuyData currentItem = (ItemBuyData) this.currentSlotItem.ItemData.ItemData.Clone();
        currentItem.CurrentItem = null;
        this.currentSlotItem.ItemData.BuyData = currentItem;
        this.currentSlotItem.Refresh();
        ZenvirixNaitoManager.Instance.dataManager.ReplaceData(this.SelectedIndex, this.currentSlotItem.ItemData);

        // Disables the emptied slot's avatar so it cannot be clicked again.
        this.currentSlotItem.transform.FindChild("Avatar").GetComponent<tk2dUIItem>().enabled = false;
    }

    /// <summary>
    /// The game-over guard applies on the WAR and NONE screens. Any other screen skips it.
    /// </summary>
    private void delegateAction() {
        if (ZenvirixNaitoManager.Instance.CurrentScreen == Sys_ActiveScreen.WAR || ZenvirixNaitoManager.Instance.CurrentScreen == Sys_ActiveScreen.NONE) {
            if (JMFUtils.wc.IsGameOver || JMFUtils.gm.isGameOver) {
                return;
            }
        }

        this.currentSlotItem = this.listSlotMenu[this.SelectedIndex].GetComponent<SlotItemMenu>();
        // Cooldown blocks only BATTLE items. Board items can be used while the slot cannot be
        // clicked.
        if (!this.currentSlotItem.CanClick && this.currentSlotItem.ItemData.BuyData.Group == "BATTLE") {
            NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ShowNotificationValidation", "No, Wait for cooldown");
            return;
        }

        JMFRelay.UnselectBoard();
        JMFRelay.SelectedItem(this.currentSlotItem.Data.Avatar);
        // Nothing further happens for a slot with zero quantity or no BuyData, apart from the
        // board selection already being cleared.
        if (this.currentSlotItem.ItemData.Quantity > 0 && this.currentSlotItem.ItemData.BuyData != null) {
            if (this.currentSlotItem.ItemData.BuyData.Group == "BATTLE") {
                // BATTLE items are refused on the NONE screen.
                if (ZenvirixNaitoManager.Instance.CurrentScreen == Sys_ActiveScreen.NONE) {
                    NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ShowNotificationValidation", "You can't use this item");
                    JMFUtils.gm.audioScript.playSound(PlayFx.STRICT);
                    return;
                }

                // Items flagged SlotAlert first ask which slot to target, and executeAction runs
                // as the callback. Other items go through the confirm panel, which names
                // executeAction as the method to call.
                if (this.currentSlotItem.ItemData.ItemData.SlotAlert) {
                    this.ShowGoalPanel();
                    ZenvirixNaitoManager.Instance.eventManager.SelectSlotAlert.ShowSelectSlotWindow(true, this.executeAction, this.currentSlotItem.ItemData.Avatar, Slot_Type.ITEM_BATTLE);
                }
                else {
                    ZenvirixNaitoManager.Instance.puzzleManager.SetVisibleGoalPanel(false, null);
                    ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ShowConfirmPanel(this.gameObject, "executeAction", this.currentSlotItem.ItemData.Avatar);
                }
                
            }
            else {
                ZenvirixNaitoManager.Instance.puzzleManager.SetVisibleGoalPanel(false, null);
                ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ShowConfirmPanel(this.gameObject, "executeAction", this.currentSlotItem.ItemData.Avatar);
            }
        }
    }

    #endregion

}
