/*
 * Alert that shows either read-only stats or an upgrade confirmation for a hero, a defender or the
 * castle. Each Show method does nothing while the alert is already showing. Otherwise it stores
 * the slot data, sets upgradeType and calls RefreshData or RefreshDataDefender. Those methods
 * toggle buttons and texts, set the avatar and labels, and pass current and next LevelObject
 * values to ShowAllAttribute, which fills the row of AttributeUpgrade panels. SetupAlert caches
 * the child components and must run before any Show call.
 */
using UnityEngine;

public class UpgradeAlert : AbstractAlertMessage {

    /// <summary>
    /// Panels in a fixed order: health, armor, attack, range, attack speed, move speed, hurt force.
    /// ShowAllAttribute indexes 0 to 6, so at least seven are expected.
    /// </summary>
    public AttributeUpgrade[] upgradeAttributes;

    private tk2dSprite avatarIcon;

    private tk2dTextMesh descriptionText;
    private tk2dTextMesh summonDescriptionText;
    private tk2dTextMesh upgradeLabel;
    private tk2dTextMesh upgradeLabelButton;
    private tk2dTextMesh titlePanelIcon;

    private tk2dSprite iconUp;

    /// <summary>
    /// Only the slot stored by the most recent Show method is read for a display. The other two
    /// keep whatever an earlier call stored.
    /// </summary>
    private SlotAttackerData objData;
    private SlotGeneralData objDataCastle;
    private SlotDefenderData objDataDefender;

    private tk2dUIItem cancelButton;
    private tk2dUIItem upgradeButton;
    private tk2dUIItem naitopediaButton;

    /// <summary>
    /// Either Status or Upgrade; it decides which branch the refresh methods take.
    /// </summary>
    private UpgradeAlert_Type upgradeType;

    /// <summary>
    /// Avatar atlases: general for the castle, hero for attackers including evolve targets, and
    /// defender for defenders.
    /// </summary>
    public tk2dSpriteCollectionData generalCollectionData;
    public tk2dSpriteCollectionData heroCollectionData;
    public tk2dSpriteCollectionData defenderCollectionData;

    private GameObject closeButton;

    public override Alert_MessageType MessageType {
        get { return Alert_MessageType.UPGRADE; }
    }

    /// <summary>
    /// Children are found by fixed names. If any named child is missing, FindChild returns null and
    /// the following GetComponent call throws. Each attribute panel is also initialised once here.
    /// </summary>
    protected override void SetupAlert() {

        closeButton = transform.FindChild("CloseButton").gameObject;
        // The close button always closes the alert; each Show call decides only whether it is
        // visible.
        AddCloseEventToObject(closeButton.GetComponent<tk2dUIItem>());

        avatarIcon = transform.FindChild("AvatarIcon").GetComponent<tk2dSprite>();

        descriptionText = transform.FindChild("DescriptionText").GetComponent<tk2dTextMesh>();
        summonDescriptionText = transform.FindChild("SummonDescriptionText").GetComponent<tk2dTextMesh>();
        upgradeLabel = transform.FindChild("TitlePanel").FindChild("UpgradeLabel").GetComponent<tk2dTextMesh>();

        cancelButton = transform.FindChild("ButtonPanel").FindChild("CancelButton").GetComponent<tk2dUIItem>();
        upgradeButton = transform.FindChild("ButtonPanel").FindChild("UpgradeButton").GetComponent<tk2dUIItem>();
        naitopediaButton = transform.FindChild("ButtonPanel").FindChild("NaitopediaButton").GetComponent<tk2dUIItem>();
        upgradeLabelButton = upgradeButton.transform.FindChild("labelText").GetComponent<tk2dTextMesh>();

        iconUp = transform.FindChild("TitlePanel").FindChild("IconUp").GetComponent<tk2dSprite>();

        titlePanelIcon = transform.FindChild("TitlePanel").FindChild("TitleLabel").GetComponent<tk2dTextMesh>();

        foreach (var item in upgradeAttributes) {
            item.Init();
        }
    }

    private AttackAttribute_Type AttributeType {
        get { return AttackAttribute_Type.Armor; }
    }

    public void ShowStatusWindow(SlotAttackerData objValue) {
        if(!IsShow){
            objData = objValue;
            closeButton.SetActive(true);
            upgradeType = UpgradeAlert_Type.Status;
            RefreshData();
            ShowMe();
        }
    }

    /// <summary>
    /// Same flow as the hero status view, routed to RefreshDataDefender.
    /// </summary>
    public void ShowStatusWindowDefender(SlotDefenderData objValue) {
        if(!IsShow){
            objDataDefender = objValue;
            closeButton.SetActive(true);
            upgradeType = UpgradeAlert_Type.Status;
            RefreshDataDefender();
            ShowMe();
        }
    }

    /// <summary>
    /// Uses the hero refresh path with isCastle true. The castle branch is reached only because
    /// upgradeType is set to Status on the line above.
    /// </summary>
    public void ShowStatusCastleWindow(SlotGeneralData objValue) {
        if(!IsShow){
            objDataCastle = objValue;
            closeButton.SetActive(true);
            upgradeType = UpgradeAlert_Type.Status;
            RefreshData(true);
            ShowMe();
        }
    }

    /// <summary>
    /// The upgrade button is rewired only when a target and a non-empty method name are both given.
    /// Otherwise it keeps the message target it already had.
    /// </summary>
    public void ShowUpgradeWindow(bool isClosable, SlotDefenderData objValue, GameObject target, string upgradeEvent, string cancelEvent = "") {
        if(!IsShow){
            this.upgradeType = UpgradeAlert_Type.Upgrade;
            objDataDefender = objValue;
            closeButton.SetActive(isClosable);
            titlePanelIcon.gameObject.SetActive(true);
            if (target != null && upgradeEvent != null && upgradeEvent != string.Empty) {
                upgradeButton.sendMessageTarget = target;
                upgradeButton.SendMessageOnClickMethodName = upgradeEvent;
            }

            // Without a cancel message, the cancel button gets the alert's own close event
            // instead.
            if (target != null && cancelEvent != null && cancelEvent != string.Empty) {
                cancelButton.sendMessageTarget = target;
                cancelButton.SendMessageOnClickMethodName = cancelEvent;
            } else {
                AddCloseEventToObject(cancelButton.GetComponent<tk2dUIItem>());
            }

            RefreshDataDefender();
            ShowMe();
        }
    }

    public void ShowUpgradeWindow(bool isClosable, SlotAttackerData objValue, GameObject target, string upgradeEvent, string cancelEvent = "") {
        if (!IsShow) {
            upgradeType = UpgradeAlert_Type.Upgrade;
            objData = objValue;
            // When isClosable is false, the player can leave only through the cancel or upgrade
            // buttons.
            closeButton.SetActive(isClosable);
            titlePanelIcon.gameObject.SetActive(true);
            if (target != null && upgradeEvent != null && upgradeEvent != string.Empty) {
                upgradeButton.sendMessageTarget = target;
                upgradeButton.SendMessageOnClickMethodName = upgradeEvent;
            }

            if (target != null && cancelEvent != null && cancelEvent != string.Empty) {
                cancelButton.sendMessageTarget = target;
                cancelButton.SendMessageOnClickMethodName = cancelEvent;
            } else {
                AddCloseEventToObject(cancelButton.GetComponent<tk2dUIItem>());
            }

            RefreshData();
            ShowMe();
        }
    }

    /// <summary>
    /// There are three branches. Upgrade mode shows the confirm layout for objData; otherwise
    /// isCastle selects castle stats, and anything else shows hero info. ListLevel is zero-based
    /// while Level starts at 1, so ListLevel[Level-1] is the current level and ListLevel[Level] the
    /// next.
    /// </summary>
    private void RefreshData(bool isCastle=false) {
        if (upgradeType == UpgradeAlert_Type.Upgrade) {
            cancelButton.gameObject.SetActive(true);
            upgradeButton.gameObject.SetActive(true);
            descriptionText.gameObject.SetActive(true);
            naitopediaButton.gameObject.SetActive(false);

            titlePanelIcon.text = "ARE YOU SURE?";

            // hero mau evolve
            if (objData.Level >= 10) {
                if (objData.AttackerData.CanEvolve) {
                    HeroBuyData buyData = DataBuyCollections.getInstance().getHeroBuyDataByRefId(""+objData.AttackerData.EvolveReference);
                    avatarIcon.SetSprite(heroCollectionData,
                                         "SLOT_ATTACKER_"+buyData.Avatar);
                    avatarIcon.Build();
                    // The ^c codes are tk2d inline colour tags; they only take effect when inline
                    // styling is on for the mesh.
                    summonDescriptionText.text = string.Format("^cffffNext, Summoning your hero use ^c0f0f{0} MP", buyData.ListLevel[0].PointMax);

                    // Gems are quoted when the evolved hero has a positive unlock price. Otherwise
                    // the cost shown is the coins needed for its first level.
                    if (buyData.UnlockPrice > 0) {
                        descriptionText.text = string.Format("^cf00f{0} Gems ^cffffwill be used", buyData.UnlockPrice);
                    } else {
                        descriptionText.text = string.Format("^cf00f{0} Coins ^cffffwill be used", buyData.ListLevel[0].CoinNeeded);
                    }

                    upgradeLabel.text = "Evolve to New Hero";
                    // The stats compare the hero's current level with the evolved hero's first
                    // level.
                    LevelObject currentLevelData = objData.AttackerData.ListLevel[objData.Level-1];
                    LevelObject nextLevelData = buyData.ListLevel[0];
                    ShowAllAttribute(currentLevelData, nextLevelData);
                    upgradeLabelButton.text = "EVOLVE";
                    iconUp.gameObject.SetActive(false);
                }
            } else {
                avatarIcon.SetSprite(heroCollectionData, objData.Avatar);
                avatarIcon.Build();
                // Next-level values read ListLevel[Level]. For example, at level 3 the current row
                // is index 2 and the next is index 3, labelled Level 4.
                summonDescriptionText.text = string.Format("Next, Summoning your hero use ^c0f0f{0} MP", objData.AttackerData.ListLevel[objData.Level].PointMax);
                descriptionText.text = string.Format("^cf00f{0} Coins ^cffffwill be used",
                                      objData.AttackerData.ListLevel[objData.Level].CoinNeeded);
                upgradeLabel.text = string.Format("Upgrade to Level ^cf00f{0}", (objData.Level + 1));
                LevelObject currentLevelData = objData.AttackerData.ListLevel[objData.Level - 1];
                LevelObject nextLevelData = objData.AttackerData.ListLevel[objData.Level];
                ShowAllAttribute(currentLevelData, nextLevelData);
                upgradeLabelButton.text = "UPGRADE";
                iconUp.gameObject.SetActive(true);
            }

        } else if (isCastle) {
            titlePanelIcon.text = "CASTLE NAITO";
            naitopediaButton.gameObject.SetActive(false);
            iconUp.gameObject.SetActive(false);
            cancelButton.gameObject.SetActive(false);
            upgradeButton.gameObject.SetActive(false);
            descriptionText.gameObject.SetActive(false);

            // Castle stats come from building data under the fixed id "HeroCastle1", while level
            // and avatar come from the slot data.
            NaitoObject castleData = ParseXMLCollections.getInstance(XML_Type.BUILDING).getNaitoObject("HeroCastle1", Char_ObjectCharacterType.Building);

            upgradeLabel.text = "Naito Castle ^cf00f[LEVEL " + objDataCastle.Level + "]";
            avatarIcon.SetSprite(generalCollectionData, objDataCastle.Avatar);
            avatarIcon.Build();
            summonDescriptionText.text = string.Empty;

            // descriptionText is hidden above as part of the shared reset, then shown again here
            // with the castle advice.
            descriptionText.gameObject.SetActive(true);
            descriptionText.text = "You should upgrade your castle. It will strengthen your defense.";
            LevelObject currentLevelData = castleData.Levels[objDataCastle.Level - 1];
            // Passing the same level twice shows unchanged values. isCastle also deactivates the
            // five attack-related panels.
            ShowAllAttribute(currentLevelData, currentLevelData, true);
        } else {
            titlePanelIcon.text = "HERO INFO";
            // Only the hero info view shows the naitopedia button, and its handler reads objData.
            naitopediaButton.gameObject.SetActive(true);

            iconUp.gameObject.SetActive(false);
            cancelButton.gameObject.SetActive(false);
            upgradeButton.gameObject.SetActive(false);
            descriptionText.gameObject.SetActive(false);

            upgradeLabel.text = objData.Name.ToUpper() + " ^cf00f[LEVEL " + objData.Level + "]";
            avatarIcon.SetSprite(heroCollectionData, objData.Avatar);
            avatarIcon.Build();
            summonDescriptionText.text = string.Format("Summoning this hero use ^c0f0f{0} MP", objData.AttackerData.ListLevel[objData.Level-1].PointMax);
            LevelObject currentLevelData = objData.AttackerData.ListLevel[objData.Level - 1];
            ShowAllAttribute(currentLevelData, currentLevelData);
        }
    }

    /// <summary>
    /// Defender counterpart of RefreshData, using the same Level-1 and Level indexing into
    /// DefenderData.ListLevel.
    /// </summary>
    private void RefreshDataDefender() {
        // This title survives only in the status branch; the upgrade branch replaces it.
        titlePanelIcon.text = "DEFENDER INFO";

        if (upgradeType == UpgradeAlert_Type.Upgrade) {
            cancelButton.gameObject.SetActive(true);
            upgradeButton.gameObject.SetActive(true);
            descriptionText.gameObject.SetActive(true);
            naitopediaButton.gameObject.SetActive(false);

            titlePanelIcon.text = "ARE YOU SURE?";
            avatarIcon.SetSprite(defenderCollectionData, objDataDefender.Avatar);
            avatarIcon.Build();
            summonDescriptionText.text = objDataDefender.DefenderData.Description;
            descriptionText.text = string.Format("^cf00f{0} Coins ^cffffwill be used",
                                      objDataDefender.DefenderData.ListLevel[objDataDefender.Level].CoinNeeded);
            upgradeLabel.text = string.Format("Upgrade to Level ^cf00f{0}", (objDataDefender.Level + 1));
            LevelObject currentLevelData = objDataDefender.DefenderData.ListLevel[objDataDefender.Level - 1];
            LevelObject nextLevelData = objDataDefender.DefenderData.ListLevel[objDataDefender.Level];
            // Defenders always use the full seven-panel layout.
            ShowAllAttribute(currentLevelData, nextLevelData, false);
            upgradeLabelButton.text = "UPGRADE";
            iconUp.gameObject.SetActive(true);

        } else {
            // Unlike the hero info view, the defender status view keeps the naitopedia button
            // hidden.
            naitopediaButton.gameObject.SetActive(false);

            iconUp.gameObject.SetActive(false);
            cancelButton.gameObject.SetActive(false);
            upgradeButton.gameObject.SetActive(false);
            descriptionText.gameObject.SetActive(false);

            upgradeLabel.text = objDataDefender.Name.ToUpper() + " ^cf00f[LEVEL " + objDataDefender.Level + "]";
            summonDescriptionText.text = objDataDefender.DefenderData.Description;
            avatarIcon.SetSprite(defenderCollectionData, objDataDefender.Avatar);
            avatarIcon.Build();
            descriptionText.text = objDataDefender.DefenderData.Description;
            LevelObject currentLevelData = objDataDefender.DefenderData.ListLevel[objDataDefender.Level - 1];
            ShowAllAttribute(currentLevelData, currentLevelData, false);
        }
    }

    /// <summary>
    /// Hides every alert and opens the naitopedia alert for the hero's sprite reference. It asks
    /// that alert to send "CancelEvent" back to this object.
    /// </summary>
    private void GotoNaitopedia() {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
        ZenvirixNaitoManager.Instance.eventManager.NaitopediaAlert.ShowNaitopediaWindow(true, gameObject, "CancelEvent", objData.AttackerData.RefSprite);
    }

    /// <summary>
    /// Reached by message from the naitopedia alert. ShowMe is invoked by name 0.3 seconds after
    /// all alerts are hidden, so this alert reappears with its last content.
    /// </summary>
    private void CancelEvent() {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
        base.Invoke("ShowMe", 0.3f);
    }

    /// <summary>
    /// Rows 0 and 1 always get health and armor. For the castle, rows 2 to 6 are deactivated;
    /// otherwise they show attack, range, attack speed, move speed and hurt force.
    /// </summary>
    private void ShowAllAttribute(LevelObject currentLevelData, LevelObject nextLevelData, bool isCastle=false) {
        AttributeUpgrade attribute = upgradeAttributes[0];
        attribute.RefreshData(currentLevelData.HealthPoint, nextLevelData.HealthPoint, AttackAttribute_Type.HealthPoint);
        attribute = upgradeAttributes[1];
        attribute.RefreshData(currentLevelData.Armor, nextLevelData.Armor, AttackAttribute_Type.Armor);
        if (isCastle) {
            upgradeAttributes[2].gameObject.SetActive(false);
            upgradeAttributes[3].gameObject.SetActive(false);
            upgradeAttributes[4].gameObject.SetActive(false);
            upgradeAttributes[5].gameObject.SetActive(false);
            upgradeAttributes[6].gameObject.SetActive(false);
        } else {
            attribute = upgradeAttributes[2];
            attribute.RefreshData(currentLevelData.AttackPoint, nextLevelData.AttackPoint, AttackAttribute_Type.AttackPoint);
            attribute = upgradeAttributes[3];
            attribute.RefreshData(currentLevelData.RangeAttack, nextLevelData.RangeAttack, AttackAttribute_Type.AttackRange);
            attribute = upgradeAttributes[4];
            attribute.RefreshData(currentLevelData.AttackSpeed, nextLevelData.AttackSpeed, AttackAttribute_Type.AttackSpeed);
            attribute = upgradeAttributes[5];
            attribute.RefreshData(currentLevelData.MoveSpeedPoint, nextLevelData.MoveSpeedPoint, AttackAttribute_Type.MoveSpeed);
            attribute = upgradeAttributes[6];
            attribute.RefreshData(currentLevelData.HurtForce, nextLevelData.HurtForce, AttackAttribute_Type.HurtForce);
        }
    }

    /// <summary>
    /// Packs only the stats that increase into consecutive panels, starting at index 0. Each pass
    /// fills panel[counter] with the first unused stat that rises, in the order health, armor,
    /// attack, range, attack speed, move speed. When none remain, it hides panel[counter] without
    /// advancing. The second loop hides every panel from counter onward. For example, if only armor
    /// and range rise, panel 0 shows armor, panel 1 shows range, and the rest are hidden. Hurt
    /// force is not compared.
    /// </summary>
    private void ShowOnlyIncrement(LevelObject currentLevelData, LevelObject nextLevelData) {
        // One flag per stat, so each stat fills at most one panel.
        bool first = true, second = true, third = true, fourth = true, fifth = true, sixth = true;
        int counter = 0;
        int i = 0;
        for (i = 0; i < upgradeAttributes.Length; i++) {
            AttributeUpgrade attribute = upgradeAttributes[counter];
            if (first && currentLevelData.HealthPoint < nextLevelData.HealthPoint) {
                counter++;
                first = false;
                attribute.RefreshData(currentLevelData.HealthPoint, nextLevelData.HealthPoint, AttackAttribute_Type.HealthPoint);
            } else if (second && currentLevelData.Armor < nextLevelData.Armor) {
                counter++;
                second = false;
                attribute.RefreshData(currentLevelData.Armor, nextLevelData.Armor, AttackAttribute_Type.Armor);
            } else  if (third && currentLevelData.AttackPoint < nextLevelData.AttackPoint) {
                counter++;
                third = false;
                attribute.RefreshData(currentLevelData.AttackPoint, nextLevelData.AttackPoint, AttackAttribute_Type.AttackPoint);
            } else  if (fourth && currentLevelData.RangeAttack < nextLevelData.RangeAttack) {
                counter++;
                fourth = false;
                attribute.RefreshData(currentLevelData.RangeAttack, nextLevelData.RangeAttack, AttackAttribute_Type.AttackRange);
            } else  if (fifth && currentLevelData.AttackSpeed < nextLevelData.AttackSpeed) {
                counter++;
                fifth = false;
                attribute.RefreshData(currentLevelData.AttackSpeed, nextLevelData.AttackSpeed, AttackAttribute_Type.AttackSpeed);
            } else if (sixth && currentLevelData.MoveSpeedPoint < nextLevelData.MoveSpeedPoint) {
                counter++;
                sixth = false;
                attribute.RefreshData(currentLevelData.MoveSpeedPoint, nextLevelData.MoveSpeedPoint, AttackAttribute_Type.MoveSpeed);
            } else {
                attribute.HidePanel();
            }
        }
        for (i=counter; i < upgradeAttributes.Length; i++) {
            AttributeUpgrade attribute = upgradeAttributes[i];
            attribute.HidePanel();
        }
    }
}
