/*
 * Drives the attacker slot bar on both the war screen and the menu screen. Setup builds two lookup
 * tables keyed by a tile name plus "_Gem": one maps to unlocked slot menus and one to the puzzle
 * manager's fill-slot particles, so callers can pair a slot with its effect. The same click
 * handler branches on the current screen: in war it tries a summon and reports failures, and in
 * the menu it opens the matching data panel. Data panels must be registered through SetupDataPanel
 * before any menu-screen click.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackerMenuPanel : AbstractSlotPanel {

    #region Properties

    /// <summary>
    /// Slot whose click was handled last, reassigned on every war or menu click.
    /// </summary>
    private SlotAttackerMenu currentSelectedSlotMenu;
    /// <summary>
    /// Key is the name ZenvirixTools.GetName gives for a slot's Tiles value, plus "_Gem". Locked
    /// and empty slots are left out.
    /// </summary>
    private Dictionary<string, SlotAttackerMenu> slotMenus;
    /// <summary>
    /// Key is the particle object's own name plus "_Gem". This lets getFillSlotParticle take the
    /// same key format as getTileMenu.
    /// </summary>
    private Dictionary<string, ParticleSystem> slotFillParticles;
    /// <summary>
    /// Built lazily by SetupDataPanel. It stays null until the first call to that method.
    /// </summary>
    private List<AttackerDataPanel> listDataPanel;

    #endregion

    #region Methods

    #region Initialization and Destroy

    public override void Init() {
        this.Setup<SlotAttackerMenu>(Slot_Type.ATTACKER);
    }

    #endregion

    #region Setup Thingie

    /// <summary>
    /// Runs when the base panel sets up attacker slots. It wires the click handler, indexes the
    /// slots and indexes the particles.
    /// </summary>
    protected override void SpecificSetup() {

        this.OnClickItem = this.delegateAction;

        this.slotMenus = new Dictionary<string, SlotAttackerMenu>();

        for (int i = 0; i < this.listSlotMenu.Length; i++) {

            SlotAttackerMenu slotMenu = this.listSlotMenu[i].GetComponent<SlotAttackerMenu>();
            // An unlocked slot is indexed even when it holds no attacker. A locked slot, or one
            // with no data, only gets its collider switched off.
            if (slotMenu.AttackerData != null && !slotMenu.AttackerData.SlotLocked) {
                string key = ZenvirixTools.GetName(slotMenu.AttackerData.Tiles) + "_Gem";

                // When two slots share a tile, the later slot replaces the earlier one, so lookups
                // return the last slot with that tile.
                if (this.slotMenus.ContainsKey(key)) {
                    this.slotMenus[key] = slotMenu;
                }
                else {
                    this.slotMenus.Add(key, slotMenu);
                }

                // An unlocked slot with no attacker stays indexed but cannot be clicked.
                if (slotMenu.AttackerData.AttackerData == null) {
                    if (slotMenu.useCollider2D) {
                        slotMenu.SlotPanel.GetComponent<BoxCollider2D>().enabled = false;
                    }
                    else {
                        slotMenu.SlotPanel.GetComponent<BoxCollider>().enabled = false;
                    }
                }
            }
            else {
                // In this branch the collider is checked for presence before it is disabled.
                if (slotMenu.useCollider2D) {
                    if (slotMenu.SlotPanel.GetComponent<BoxCollider2D>() != null) {
                        slotMenu.SlotPanel.GetComponent<BoxCollider2D>().enabled = false;
                    }
                }
                else {
                    if (slotMenu.SlotPanel.GetComponent<BoxCollider>() != null) {
                        slotMenu.SlotPanel.GetComponent<BoxCollider>().enabled = false;
                    }
                }
            }
        }

        this.slotFillParticles = new Dictionary<string, ParticleSystem>();
        for (int i = 0; i < ZenvirixNaitoManager.Instance.puzzleManager.particleFillSlots.Length; i++) {
            ParticleSystem particle = ZenvirixNaitoManager.Instance.puzzleManager.particleFillSlots[i];
            string key = particle.name + "_Gem";
            if (this.slotFillParticles.ContainsKey(key)) {
                this.slotFillParticles[key] = particle;
            }
            else {
                this.slotFillParticles.Add(key, particle);
            }
        }
    }

    /// <summary>
    /// Disables the collider of any slot that has no data, is locked, or has no tile. Slots that
    /// pass are left as they are, so this never turns a collider back on.
    /// </summary>
    public void ValidateEvent() {
        for (int i = 0; i < this.listSlotMenu.Length; i++) {
            SlotAttackerMenu slotMenu = this.listSlotMenu[i].GetComponent<SlotAttackerMenu>();
            if (slotMenu.AttackerData == null || slotMenu.AttackerData.SlotLocked || slotMenu.AttackerData.Tiles == Slot_TilesType.NONE) {
                if (slotMenu.useCollider2D) {
                    if (slotMenu.SlotPanel.GetComponent<BoxCollider2D>() != null) {
                        slotMenu.SlotPanel.GetComponent<BoxCollider2D>().enabled = false;
                    }
                }
                else {
                    if (slotMenu.SlotPanel.GetComponent<BoxCollider>() != null) {
                        slotMenu.SlotPanel.GetComponent<BoxCollider>().enabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns null when no unlocked slot was indexed under the key.
    /// </summary>
    public SlotAttackerMenu getTileMenu(string tileMenu) {
        SlotAttackerMenu slot = null;

        if (this.slotMenus.ContainsKey(tileMenu)) {
            slot = this.slotMenus[tileMenu];
        }

        return slot;
    }

    /// <summary>
    /// Returns null for an unknown key, for example one without the "_Gem" suffix.
    /// </summary>
    public ParticleSystem getFillSlotParticle(string tileMenu) {
        ParticleSystem particle = null;

        if (this.slotFillParticles.ContainsKey(tileMenu)) {
            particle = this.slotFillParticles[tileMenu];
        }

        return particle;
    }


    /// <summary>
    /// Registering the same panel twice adds it twice. The menu click uses the first panel whose
    /// avatar matches.
    /// </summary>
    public void SetupDataPanel(AttackerDataPanel dataPanel) {
        if (this.listDataPanel == null) {
            this.listDataPanel = new List<AttackerDataPanel>();
        }
        this.listDataPanel.Add(dataPanel);
    }

    #endregion

    #region OnClick Action

    /// <summary>
    /// Click handler installed in SpecificSetup. SelectedIndex picks the slot that was clicked.
    /// </summary>
    private void delegateAction() {
        if (ZenvirixNaitoManager.Instance.CurrentScreen == Sys_ActiveScreen.WAR) {
            if (JMFUtils.wc.IsGameOver || JMFUtils.gm.isGameOver) {
                return;
            }
        }

        if (ZenvirixNaitoManager.Instance.CurrentScreen == Sys_ActiveScreen.WAR) {
            this.currentSelectedSlotMenu = this.listSlotMenu[this.SelectedIndex].GetComponent<SlotAttackerMenu>();
            // Only the return codes 0, 2 and 3 post a message here. Any other value, such as 1,
            // falls through silently.
            int totalSummonOne = this.currentSelectedSlotMenu.CheckSummonEvolve1();
            if (totalSummonOne == 0) {
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ShowNotificationValidation", "You don't have enough summon point");
            }
            else if (totalSummonOne == 2) {
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ShowNotificationValidation", "You reach max hero");
            }
            else if (totalSummonOne == 3) {
                NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ShowNotificationValidation", "You don't setting this hero yet");
            }
        }
        else if (ZenvirixNaitoManager.Instance.CurrentScreen == Sys_ActiveScreen.MENU) {
            this.currentSelectedSlotMenu = this.listSlotMenu[this.SelectedIndex].GetComponent<SlotAttackerMenu>();
            
            // Throws if SetupDataPanel was never called, because listDataPanel is still null. The
            // first panel whose attacker avatar matches the slot is attached and opened.
            foreach (AttackerDataPanel dataPanel in this.listDataPanel) {
                if (dataPanel.SlotAttacker.Avatar == this.currentSelectedSlotMenu.AttackerData.Avatar) {
                    this.currentSelectedSlotMenu.dataPanel = dataPanel;
                    this.currentSelectedSlotMenu.OnChangeSlotClick();
                    break;
                } 
            }
            
        }
        
    }

    protected override void SpecificRefresh() {
        this.ReloadAllData<SlotAttackerMenu>(Slot_Type.ATTACKER);
    }

    #endregion

    #region update hero Data

    /// <summary>
    /// Forwards points only to the first TotalSlotActive slots. It does nothing once the war
    /// controller reports game over.
    /// </summary>
    public void AddCooldownPoint(string pieceType, int val) {
        if (!JMFUtils.wc.IsGameOver) {
            for (int i = 0; i < this.TotalSlotActive; i++) {
                GameObject slot = this.listSlotMenu[i];
                slot.GetComponent<SlotAttackerMenu>().addCooldownPoint(pieceType, val);
            }
        }
    }

    #endregion

    #endregion

}
