/*
 * Steps through a list of rewards one alert at a time, skipping entries that are hidden or no
 * longer apply, then sends a caller-chosen message when done. ShowAlertReward stores the list, a
 * cursor and the callback. ShowNextData advances to the next entry flagged Show, and RefreshData
 * builds its icon and text, clearing hasItemToShow to skip it. A shown entry waits for
 * OnOkButtonClick, which applies it through the HUD camera and after one second shows the next
 * entry or sends the callback. OnPostShowAlert starts the looping background tweens if they aren't
 * already running.
 */
using UnityEngine;

public class RewardAlert : AbstractAlertMessage {

    private GameObject closeButton;
    private tk2dSprite itemIconAwards;
    private tk2dTextMesh message;
    private GameObject bgAward;

    private GameObject slotPanel;
    private tk2dTextMesh itemMessage;
    

    /// <summary>
    /// Sprite collections set in the inspector; RefreshData switches the icon to the one matching
    /// the reward type.
    /// </summary>
    public tk2dSpriteCollectionData slotItemData;
    public tk2dSpriteCollectionData slotGeneralData;
    public tk2dSpriteCollectionData slotDefenderData;
    public tk2dSpriteCollectionData slotHeroData;
    public tk2dSpriteCollectionData slotCurrencyData;

    /// <summary>
    /// Index of the next entry to read, not of the one on screen: after rewards[0] is shown, it is
    /// 1.
    /// </summary>
    private int cursorAward = 0;
    private RewardData[] rewards;
    /// <summary>
    /// True while the array has unread entries; these may all turn out hidden, in which case
    /// ShowNextData ends in EventNext.
    /// </summary>
    private bool hasMoreItem = false;
    private GameObject targetMessage;
    private string eventNext;

    /// <summary>
    /// Inline colour markup for the text mesh; colorValue marks amounts and names, and colorNormal
    /// switches back.
    /// </summary>
    private string colorNormal = "^cffff";
    private string colorValue = "^c0f0f";
    /// <summary>
    /// Thousands separator with no decimals: 12345 becomes 12,345 and 0 stays 0.
    /// </summary>
    private string formatString = "{0:#,##0}";

    /// <summary>
    /// The entry on screen; OnOkButtonClick hands it to the HUD camera, and the coin branch writes
    /// GotCoin into it.
    /// </summary>
    private RewardData dataReward;
    /// <summary>
    /// Unit icons are drawn at 8.5 and slot and currency icons at 10.
    /// </summary>
    private Vector3 fixScaleOther = new Vector3(8.5f, 8.5f, 0.1f);
    private Vector3 fixScaleSlot = new Vector3(10f, 10f, 0.1f);
    /// <summary>
    /// ShowNextData sets this true before RefreshData, which clears it to skip an entry;
    /// OnPostShowAlert clears it again after showing.
    /// </summary>
    private bool hasItemToShow = false;

    public override Alert_MessageType MessageType
    {
        get { return Alert_MessageType.REWARD; }
    }


    protected override void SetupAlert()
    {
        closeButton = transform.FindChild("CloseButton").gameObject;
        AddCloseEventToObject(closeButton.GetComponent<tk2dUIItem>());
        // The close button is hidden, so OK is the way forward through the rewards.
        closeButton.SetActive(false);


        itemIconAwards = transform.FindChild("ItemAwards").GetComponent<tk2dSprite>();
        message = transform.FindChild("Message").GetComponent<tk2dTextMesh>();
        bgAward = itemIconAwards.transform.FindChild("BgAward").gameObject;

        itemMessage = itemIconAwards.transform.FindChild("ItemMessage").GetComponent<tk2dTextMesh>();
        slotPanel = itemIconAwards.transform.FindChild("SlotPanel").gameObject;
        slotPanel.SetActive(false);
    }


    private void OnOkButtonClick()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.STAR);
        HideMe();
        // Posts ChangeSpirit with a random shout line and a happy emotion.
        NotificationCenter.DefaultCenter().PostNotification(
            this.gameObject,
            "ChangeSpirit",
            new AvatarSpiritData(ZenvirixTools.ShoutRandom(NaitoGlobalSettings.SHOUT_GET_GetReward), SpeakEmotion_Type.Happy));

        // The reward is applied only on confirm, using dataReward as RefreshData left it, so coins
        // carry GotCoin.
        ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ProcessRewardSpecific(dataReward, false);

        // Both paths wait one second after hiding; hasMoreItem was set when this entry was read.
        if (hasMoreItem)
        {
            Invoke("ShowNextData", 1f);
        }
        else
        {
            Invoke("EventNext", 1f);
        }
    }

    public void ShowAlertReward(RewardData[] pRewards, GameObject pTarget, string pEventNext)
    {
        // pRewards must be non-null; the cursor restarts at 0, so each call walks the whole array.
        rewards = pRewards;
        cursorAward = 0;
        targetMessage = pTarget;
        eventNext = pEventNext;

        ShowNextData();
    }

    private void ShowNextData()
    {
        // Scans forward from the cursor, and each read advances it, so entries with Show false are
        // passed over. Example: for Show flags [false, true, false] the first call reads index 0,
        // stops at 1 and leaves the cursor at 2.
        bool findData = true;
        do
        {
            if (cursorAward < rewards.Length)
            {
                dataReward = rewards[cursorAward++];
                if (dataReward.Show)
                {
                    break;
                }
            }
            else
            {
                // Reaching the end without a Show entry means nothing is left to display.
                findData = false;
                break;
            }
        } while (true);

        // Continuing the example, cursor 2 is below length 3, so hasMoreItem is true even though
        // index 2 will be skipped.
        if (cursorAward < rewards.Length)
        {
            hasMoreItem = true;
        }
        else
        {
            hasMoreItem = false;
        }

        if (findData)
        {
            // RefreshData may clear this when the entry no longer applies: already owned, slot
            // already unlocked, mini goal missed or zero amount.
            hasItemToShow = true;
            RefreshData(dataReward);

            if (hasItemToShow)
            {
                ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.FIREWORKS_1);
                ShowMe();
            }
            else
            {
                // Recursion moves to the next entry; its depth is bounded by the array length
                // because the cursor only advances.
                ShowNextData();
            }
        }
        else
        {
            EventNext();
        }
    }

    private void EventNext()
    {
        // targetMessage must be set; SendMessage calls the eventNext method on that object's
        // components.
        targetMessage.SendMessage(eventNext);
    }

    private void RefreshData(RewardData data)
    {
        // for processing the item if validation exist
        if (data.Validate != 0)
        {
            // Validate 1 to 3 ties the reward to the matching mini goal of the current level
            // result; other non-zero values pass through.
            if (data.Validate == 1 && SceneProperties.currentLevelResult.MiniGoal1Success == false)
            {
                hasItemToShow = false;
                return;
            }
            else if (data.Validate == 2 && SceneProperties.currentLevelResult.MiniGoal2Success == false)
            {
                hasItemToShow = false;
                return;
            }
            else if (data.Validate == 3 && SceneProperties.currentLevelResult.MiniGoal3Success == false)
            {
                hasItemToShow = false;
                return;
            }
        }


        string messReward = string.Empty;

        if (data.Type == General_Type.ITEM)
        {
            int totalRewardItem = 0;
            // With no level result, the uncompleted amount is used.
            if (SceneProperties.currentLevelResult != null && SceneProperties.currentLevelResult.HasCompleted)
            {
                totalRewardItem = data.ValuePerfectComplete;
            }
            else
            {
                totalRewardItem = data.ValuePerfectUncomplete;
            }

            ItemBuyData item = DataBuyCollections.getInstance().getItemBuyDataById(data.Id.ToString());
            // A zero amount means the item itself is unlocked, and it is shown only if the player
            // doesn't own it yet.
            if (totalRewardItem == 0)
            {
                CurrentDataItem itemData = SettingCollections.getInstance().getCurrentItem(item.Id);
                if (itemData == null)
                {
                    messReward = colorValue + item.Title + colorNormal + " has been unlocked for you."; 
                }
                else
                {
                    hasItemToShow = false;
                }
            }
            else
            {
                // Example: 3 of an item titled Bomb gives "You got 3 bomb " and then the
                // lower-cased type name, with colour markup around the count and title.
                messReward = "You got " + colorValue + totalRewardItem + " " + item.Title.ToLower() + " " + colorNormal + ZenvirixTools.GetName(data.Type).ToLower();
            }

            if (hasItemToShow)
            {
                itemIconAwards.Collection = slotItemData;
                itemIconAwards.SetSprite("SLOT_ITEM_" + item.Avatar);
                itemIconAwards.scale = fixScaleOther;
                slotPanel.SetActive(false);
                itemMessage.text = string.Empty;
            }
        }
        else if (data.Type == General_Type.HERO)
        {
            HeroBuyData item = DataBuyCollections.getInstance().getHeroBuyDataByRefId(data.Id.ToString());
            CurrentDataHero itemData = SettingCollections.getInstance().getCurrentHero(item.RefSprite);
            // A hero is announced only when not owned and when its evolve value is 1.
            if (itemData == null && item.evolve == 1)
            {
                messReward = colorValue + item.Title + "[Level " + data.Value1 + "] " + colorNormal + "has been unlocked for you.";
                itemIconAwards.Collection = slotHeroData;
                itemIconAwards.SetSprite("SLOT_ATTACKER_" + item.Avatar);
                itemIconAwards.scale = fixScaleOther;
                slotPanel.SetActive(false);
                itemMessage.text = string.Empty;
            }
            else
            {
                hasItemToShow = false;
            }
        }
        else if (data.Type == General_Type.DEFENDER)
        {
            DefenderBuyData item = DataBuyCollections.getInstance().getDefenderBuyDataByRefId(data.Id.ToString());
            CurrentDataDefender itemData = SettingCollections.getInstance().getCurrentDefender(item.RefSprite);
            if (itemData == null)
            {
                messReward = colorValue + item.Title + "[Level " + data.Value1 + "] " + colorNormal + "has been unlocked for you.";
                itemIconAwards.Collection = slotDefenderData;
                itemIconAwards.SetSprite("SLOT_DEFENDER_" + item.Avatar);
                itemIconAwards.scale = fixScaleOther;
                slotPanel.SetActive(false);
                itemMessage.text = string.Empty;
            }
            else
            {
                hasItemToShow = false;
            }
        }

        else if (data.Type == General_Type.GENERAL)
        {
            GeneralBuyData item = DataBuyCollections.getInstance().getGeneralBuyDataById(data.Id.ToString());
            CurrentDataGeneral itemData = SettingCollections.getInstance().getCurrentGeneral(item.Id);
            if (itemData == null)
            {
                messReward =  item.Title + "(Lvl " + data.Value1 + ") has been unlocked for you.";
                // This overload sets the collection and the sprite in one call.
                itemIconAwards.SetSprite(slotGeneralData, "SLOT_GENERAL_" + item.Avatar);
                itemIconAwards.scale = fixScaleOther;
                slotPanel.SetActive(false);
                itemMessage.text = string.Empty;
            }
            else
            {
                hasItemToShow = false;
            }
        }
        else if (data.Type == General_Type.SLOT_HERO)
        {

            // The icon comes from a fixed general entry; data.Id is 1-based, so Id 1 reads element
            // 0 of the attacker slot settings.
            GeneralBuyData item = DataBuyCollections.getInstance().getGeneralBuyDataById("12");
            SlotAttackerData SlotRewardData = ZenvirixNaitoManager.Instance.dataManager.AllAttackerDataSettings[data.Id - 1];
            // Shown only while the slot is still locked.
            if (SlotRewardData.SlotLocked)
            {
                itemIconAwards.SetSprite(slotGeneralData, "SLOT_GENERAL_" + item.Avatar);
                itemIconAwards.scale = fixScaleSlot;
                messReward = colorValue + "Slot Hero " + colorNormal + "has been unlocked for you.";
                itemMessage.text = "+1";
            }
            else
            {
                hasItemToShow = false;
            }

        }
        else if (data.Type == General_Type.SLOT_DEFENDER)
        {
            GeneralBuyData item = DataBuyCollections.getInstance().getGeneralBuyDataById("99");
            SlotDefenderData SlotRewardData = ZenvirixNaitoManager.Instance.dataManager.AllDefenderDataSettings[data.Id - 1];
            if (SlotRewardData.SlotLocked)
            {
                itemIconAwards.SetSprite(slotGeneralData, "SLOT_GENERAL_" + item.Avatar);
                itemIconAwards.scale = fixScaleSlot;
                messReward = colorValue + "Slot Defender " + colorNormal + "has been unlocked for you.";
                itemMessage.text = "+1";
            }
            else
            {
                hasItemToShow = false;
            }
        }
        else if (data.Type == General_Type.SLOT_ITEM)
        {
            GeneralBuyData item = DataBuyCollections.getInstance().getGeneralBuyDataById("11");
            SlotItemData SlotRewardData = ZenvirixNaitoManager.Instance.dataManager.AllItemDataSettings[data.Id - 1];
            if (SlotRewardData.SlotLocked)
            {
                messReward = colorValue + "Slot Item " + colorNormal + "has been unlocked for you.";
                itemIconAwards.SetSprite(slotGeneralData, "SLOT_GENERAL_" + item.Avatar);
                itemIconAwards.scale = fixScaleSlot;
                itemMessage.text = "+1";
            }
            else
            {
                hasItemToShow = false;
            }
        }
        else if (data.Type == General_Type.COINS)
        {
            // The computed amount is stored in dataReward, so OnOkButtonClick applies the same
            // number the text shows.
            int coinRewards = ZenvirixTools.CalculateCoinRewards(data);
            dataReward.GotCoin = coinRewards;

            messReward = "You got " + colorValue + string.Format(formatString, coinRewards) + " " + colorNormal + ZenvirixTools.GetName(data.Type).ToLower() + ".";
            // With coin fever on, a second line adds SceneProperties.CoinFeverAdded.
            if (SceneProperties.isCoinFeverToggle)
            {
                messReward += "\n" + "And " + colorValue + SceneProperties.CoinFeverAdded + colorNormal + " bonus coins.";
            }
            itemIconAwards.Collection = slotCurrencyData;
            itemIconAwards.SetSprite("ICON_CURRENCY_Coins5");
            itemIconAwards.scale = fixScaleSlot;
            slotPanel.SetActive(false);
            itemMessage.text = string.Empty;

            // A zero amount skips the entry even though its sprite and text were already set.
            if (coinRewards == 0)
            {
                hasItemToShow = false;
            }
        }
        else if (data.Type == General_Type.GEMS)
        {
            messReward = "You got " + colorValue + string.Format(formatString, ZenvirixTools.CalculateGemRewards(data)) + " " + colorNormal + ZenvirixTools.GetName(data.Type).ToLower();
            itemIconAwards.Collection = slotCurrencyData;
            itemIconAwards.SetSprite("ICON_CURRENCY_Gems1");
            itemIconAwards.scale = fixScaleSlot;
            slotPanel.SetActive(false);
            itemMessage.text = string.Empty;

            // The gem amount is computed a second time for the zero check.
            if (ZenvirixTools.CalculateGemRewards(data) == 0)
            {
                hasItemToShow = false;
            }
        }
        else
        {
            // Any other reward type is skipped.
            hasItemToShow = false;
        }

        // Runs on every path that doesn't return early, including skipped entries, whose text is
        // replaced by the next entry or never shown.
        itemIconAwards.Build();
        message.text = messReward;
    }


    protected override void OnPostShowAlert()
    {
        // The tweens loop ping-pong, so they are started only when none is already running on the
        // background.
        if (!LeanTween.isTweening(bgAward))
        {
            LeanTween.rotateZ(bgAward, 180f, 3f).setLoopPingPong();
            LeanTween.scale(bgAward, new Vector3(0.8f, 0.8f, 0.1f), 0.5f).setLoopPingPong();
        }

        // Reset after showing; ShowNextData sets it true again before the next entry.
        hasItemToShow = false;
    }
}
