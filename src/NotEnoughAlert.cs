/*
 * Shows a shortage alert for coins, gems or lives and routes its buy button to a purchase flow.
 * ShowAlertNotEnough sets the texts and icon for the type and binds the buy and close buttons to
 * the caller's target or to this object's own handlers. It then plays a sound and shows the alert.
 * The coin and gem handlers open a connection check that is given BuyCoins or SetupPayment to
 * proceed and eventCancel to replay the close button's binding. The lives handler opens a gem
 * purchase warning instead. When payment isn't ready, the gem path sets it up before opening the
 * gem list.
 */
using UnityEngine;

public class NotEnoughAlert : AbstractAlertMessage {

    private GameObject closeButton;
    private tk2dTextMesh buyImageText;
    private tk2dUIItem buyButton;
    private tk2dSprite avatarIcon;
    private tk2dTextMesh titleImage;


    /// <summary>
    /// Set on each ShowAlertNotEnough call; selects the texts, icon and default buy handler.
    /// </summary>
    private Attribute_Type notEnoughType;

    public override Alert_MessageType MessageType
    {
        get { return Alert_MessageType.NOTENOUGH; }
    }


    protected override void SetupAlert()
    {
        closeButton = transform.FindChild("CloseButton").gameObject;
        AddCloseEventToObject(closeButton.GetComponent<tk2dUIItem>());


        buyImageText = transform.FindChild("GetMoreButton").FindChild("GetMore").GetComponent<tk2dTextMesh>();
        buyButton = transform.FindChild("GetMoreButton").GetComponent<tk2dUIItem>();
        avatarIcon = transform.FindChild("AvatarIcon").GetComponent<tk2dSprite>();
        titleImage = transform.FindChild("TitleImage").GetComponent<tk2dTextMesh>();
    }

    public void ShowAlertNotEnough(Attribute_Type type, GameObject target = null, string closeEvent = "", string eventName = "")
    {
        
        notEnoughType = type;
        // Any type other than these three leaves the texts and icon as the previous call set them.
        if(notEnoughType == Attribute_Type.COINS)
        {
            buyImageText.text = "Get More Coins";
            titleImage.text = "NOT ENOUGH COINS";
            avatarIcon.SetSprite("LUNA_Confused");
        }
        else if(notEnoughType == Attribute_Type.GEMS)
        {
            buyImageText.text = "Get More Gems";
            titleImage.text = "NOT ENOUGH GEMS";
            avatarIcon.SetSprite("LUNA_Confused");
            
        }
        else if(notEnoughType == Attribute_Type.LIVES)
        {
            buyImageText.text = "Get More Lives";
            titleImage.text = "OUT OF LIVES";
            avatarIcon.SetSprite("ICON_heart_broken");
        }


        // The caller's target is used only with a non-empty eventName; otherwise the buy button is
        // bound by type to one of this object's private handlers by method name.
        if (target != null && eventName != string.Empty)
        {
            buyButton.sendMessageTarget = target;
            buyButton.SendMessageOnClickMethodName = eventName;
        }
        else
        {
            // For a type outside the three cases, the buy button keeps its previous binding.
            if(notEnoughType == Attribute_Type.COINS)
            {
                buyButton.sendMessageTarget = this.gameObject;
                buyButton.SendMessageOnClickMethodName = "EventNotEnoughCoins";
            }
            else if(notEnoughType == Attribute_Type.GEMS)
            {
                buyButton.sendMessageTarget = this.gameObject;
                buyButton.SendMessageOnClickMethodName = "EventNotEnoughGems";
            }
            else if (notEnoughType == Attribute_Type.LIVES)
            {
                buyButton.sendMessageTarget = this.gameObject;
                buyButton.SendMessageOnClickMethodName = "OutOfLivesEventClick";
            }
                
        }
        

        // Close follows the same rule: both a target and a non-empty closeEvent are needed to
        // override the default close handler.
        if (target != null && closeEvent != string.Empty)
        {
            closeButton.GetComponent<tk2dUIItem>().sendMessageTarget = target;
            closeButton.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = closeEvent;
        }
        else
        {
            AddCloseEventToObject(closeButton.GetComponent<tk2dUIItem>());
        }
        



        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.NOT_ENOUGH_MONEY);

        ShowMe();
    }

    private void EventNotEnoughCoins()
    {
        // All alerts are hidden first; the connection check gets this object with BuyCoins to
        // proceed and eventCancel to back out.
        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
        ZenvirixNaitoManager.Instance.eventManager.CheckConnectionAlert.ShowConnectionAlert(gameObject, "BuyCoins", "eventCancel");
    }

    private void eventCancel()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        // Replays whatever the close button was bound to in ShowAlertNotEnough, so backing out of
        // the connection check ends the same way as pressing close.
        this.closeButton.GetComponent<tk2dUIItem>().sendMessageTarget.SendMessage(this.closeButton.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName);
    }


    private void EventNotEnoughGems()
    {
        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
        ZenvirixNaitoManager.Instance.eventManager.CheckConnectionAlert.ShowConnectionAlert(gameObject, "SetupPayment", "eventCancel");
    }


    /// <summary>
    /// Lives are not sold here: the alert is replaced by a purchase warning in gems, with no target
    /// or callbacks.
    /// </summary>
    private void OutOfLivesEventClick()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
        ZenvirixNaitoManager.Instance.eventManager.BuyWarningAlert.ShowBuyWarning(
            null, Currency.Gems,
            string.Empty, null, string.Empty);
    


    }

    
    /// <summary>
    /// Reached through the connection check; opens the coin list with no target to return to.
    /// </summary>
    private void BuyCoins()
    {
        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
        ZenvirixNaitoManager.Instance.eventManager.BuyListAlert.ShowBuyList(BuyList_Type.BUYCOINS, null, string.Empty);
    }


    /// <summary>
    /// Reached through the connection check for gems.
    /// </summary>
    private void SetupPayment()
    {
        // Payment must be initialised and free of errors; otherwise it is set up first and
        // BuyGems opens the list or shows the payment error.
        if (SceneProperties.isInitPayment && !SceneProperties.isErrorPayment )
        {
            ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
            ZenvirixNaitoManager.Instance.eventManager.BuyListAlert.ShowBuyList(BuyList_Type.BUYGEMS, null, string.Empty);
        }
        else
        {
            // The coroutine gets BuyGems as its callback, which checks the payment flags again
            // once setup ends.
            StartCoroutine(ZenvirixNaitoManager.Instance.paymentManager.SetupPayment(BuyGems));
        }

    }

    private void BuyGems()
    {
        // Both flags are checked again because setup may have ended with an error; in that case a
        // connection error is shown instead of the gem list.
        if (SceneProperties.isInitPayment && !SceneProperties.isErrorPayment)
        {
            ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
            ZenvirixNaitoManager.Instance.eventManager.BuyListAlert.ShowBuyList(BuyList_Type.BUYGEMS, null, string.Empty);
        }
        else
        {
            ZenvirixNaitoManager.Instance.eventManager.CheckConnectionAlert.ShowErrorConnection("Error Connecting to Payment Google Play");
        }
    }


}
