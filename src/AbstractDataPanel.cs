/*
 * Drives one data panel in a tk2d UI. Setup runs once: it finds fixed-named child objects, wires
 * the buy and equip buttons to click handlers, and lets the subclass prepare. Refresh then fills
 * the icon, title, description and unlock price from the slot's BuyData, resets the buttons
 * through showButton, and calls specificRefresh. A click plays a sound and passes the panel to the
 * subclass's OnBuyAction or OnEquipAction. Setup must run before Refresh, ReloadData or
 * showButton, because those read the fields it fills.
 */
using UnityEngine;

public abstract class AbstractDataPanel : MonoBehaviour
{
    protected SlotData slotData;
    public Slot_DataPanelType dataPanelType;
    
 // GUI UI Component
    protected tk2dUIItem buyButton;
    protected tk2dUIItem equipButton;
    protected tk2dSlicedSprite buyButtonSprite;
    protected tk2dSlicedSprite equipButtonSprite;
    protected tk2dSprite iconAvatar; 
    protected GameObject buyPricePanel;
    protected GameObject unlockPricePanel; 
    protected tk2dTextMesh titleText;
    protected tk2dTextMesh descriptionText;
    protected tk2dTextMesh buyValuePriceText;
    protected tk2dTextMesh unlockValuePriceText; 
    /// <summary>
    /// Local position of the buy button, and of the equip button when it is the only one shown.
    /// </summary>
    protected Vector3 positionLeft= new Vector3(-0.28f, 0.0f, 0.0f);
    /// <summary>
    /// Local position of the equip button when both buttons are shown.
    /// </summary>
    protected Vector3 positionRight = new Vector3(2.1f, 0.0f, 0.0f);
    /// <summary>
    /// Set on the first Setup call, so every later call is ignored, even one that passes different
    /// data.
    /// </summary>
    private bool init = false;
    public tk2dSpriteCollectionData spriteData;
    public tk2dFontData fontData;
    public AudioClip soundClick;
    protected tk2dTextMesh textBuy;
    protected tk2dTextMesh textEquip;
    protected abstract void SpecificSetup();
    protected abstract void specificRefresh();
    /// <summary>
    /// Each handler receives the panel that was clicked, so the subclass can read its data and
    /// sprite.
    /// </summary>
    protected abstract void OnBuyAction(AbstractDataPanel data);   
    protected abstract void OnEquipAction(AbstractDataPanel data);

    public tk2dSprite IconAvatar
    {
        get
        {
            return iconAvatar;
        }
    }
    
    public void Setup<T>(T pData) where T : SlotData
    {
        // Setup runs only once, so the found children and the button wiring are never redone.
        if (!init)
        {
            init = true;
            slotData = pData;            
            // Each named child must exist under this panel, or the GetComponent call that follows
            // throws a NullReferenceException.
            iconAvatar = transform.FindChild("Icon").GetComponent<tk2dSprite>() as tk2dSprite;
            buyButton = transform.FindChild("PanelButton").FindChild("Buy").GetComponent<tk2dUIItem>();           
            equipButton = transform.FindChild("PanelButton").FindChild("Equip").GetComponent<tk2dUIItem>();
            buyButtonSprite = buyButton.GetComponent<tk2dSlicedSprite>() as tk2dSlicedSprite;
            equipButtonSprite = equipButton.GetComponent<tk2dSlicedSprite>() as tk2dSlicedSprite;
            titleText = transform.FindChild("TitleItem").GetComponent<tk2dTextMesh>() as tk2dTextMesh;
            descriptionText = transform.FindChild("Description").GetComponent<tk2dTextMesh>() as tk2dTextMesh;
            // The method names given here must match buyAction and equipAction below, because
            // clicks reach them by name and not by reference.
            addEventButton(buyButton, "buyAction");
            addEventButton(equipButton, "equipAction");
            buyPricePanel = transform.FindChild("PricePanel").FindChild("BuyPrice").gameObject as GameObject;
            buyValuePriceText = buyPricePanel.transform.FindChild("Value").GetComponent<tk2dTextMesh>() ;
            unlockPricePanel = transform.FindChild("PricePanel").FindChild("LockPrice").gameObject as GameObject;
            unlockValuePriceText = unlockPricePanel.transform.FindChild("Value").GetComponent<tk2dTextMesh>() as tk2dTextMesh;
            textBuy = buyButton.transform.FindChild("txtBtn").GetComponent<tk2dTextMesh>() as tk2dTextMesh;
            textEquip = equipButton.transform.FindChild("txtBtn").GetComponent<tk2dTextMesh>() as tk2dTextMesh;
            // SpecificSetup runs before the first Refresh, so anything it prepares is ready for
            // specificRefresh.
            SpecificSetup();            
            // A slot without BuyData keeps its default visuals until ReloadData supplies some.
            if (slotData.BuyData != null)
            {
                Refresh();
            }
        }
    }
    /// <summary>
    /// Punch scale effect on the avatar icon
    /// </summary>
    protected void AvatarMarking()
    {
        LeanTween.scale(iconAvatar.gameObject, new Vector2(0.3f,0.3f), 1.0f).setEase(LeanTweenType.punch).setUseEstimatedTime(true);
    }   
    
    
    /// <summary>
    /// Needs non-null BuyData. Setup and ReloadData check this before they call it.
    /// </summary>
    public void Refresh()
    {
        // The object name comes from BuyData.Avatar, while the sprite below uses slotData.Avatar.
        gameObject.name = slotData.BuyData.Avatar;
        iconAvatar.SetSprite(spriteData, slotData.Avatar);        
        titleText.text = slotData.BuyData.Title;
        descriptionText.text = slotData.BuyData.Description;           
        unlockValuePriceText.text = slotData.BuyData.UnlockPrice.ToString();
        // Starts from both buttons shown (buy and equip). specificRefresh then picks the real
        // button layout.
        showButton(Buy_Type.BUTTON_BUY_PICK);
        specificRefresh();
    }
    
    /// <summary>
    /// Passing null clears BuyData and skips Refresh, so the panel goes on showing the previous
    /// content.
    /// </summary>
    public void ReloadData(BaseBuyData pData)
    {       
        slotData.BuyData = pData;
        if (slotData.BuyData != null)
        {
            Refresh();
        }
    }        

    private void addEventButton(tk2dUIItem item, string eventName)
    {        
        // Sets this panel's own GameObject as the receiver of the item's click message.
        item.sendMessageTarget = this.gameObject;
        item.SendMessageOnClickMethodName = eventName;
    }
    
    /// <summary>
    /// Private, but still reached through the method name set in addEventButton.
    /// </summary>
    void buyAction()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        OnBuyAction (this);
    }
    
    public void equipAction()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        OnEquipAction(this);
    }
    /// <summary>
    /// Show button and setup text, also enable/disable price  
    /// </summary>
    protected void showButton(Buy_Type typeButton, string buy = "", string pick="") 
    {
        // NONE hides both buttons and shows the buy price as "-". The button labels are left as
        // they were.
        if (typeButton == Buy_Type.NONE)
        {                                 
            buyButton.gameObject.SetActive(false);
            equipButton.gameObject.SetActive(false);
            unlockPricePanel.SetActive(false);
            buyPricePanel.SetActive(true);
            buyValuePriceText.text = "-";
        }
        else
        {
            // With the default empty labels, the buy button shows the panel type's name and the
            // equip button shows "Equip".
            textBuy.text = labelString(buy, dataPanelType.ToString());
            textEquip.text = labelString(pick, "Equip");
            // Example: BUTTON_UNLOCK shows only the buy button at positionLeft, hides the buy
            // price, and moves the unlock price panel to y = -2.0, keeping its x and z.
            if (typeButton == Buy_Type.BUTTON_BUY || typeButton == Buy_Type.BUTTON_UNLOCK)
            {
                if (typeButton == Buy_Type.BUTTON_UNLOCK)
                {
                    buyPricePanel.SetActive(false);
                    unlockPricePanel.SetActive(true);
                    unlockPricePanel.transform.localPosition = new Vector3(unlockPricePanel.transform.localPosition.x, -2.0f, unlockPricePanel.transform.localPosition.z);
                }
                else
                {
                    unlockPricePanel.SetActive(false);
                    buyPricePanel.SetActive(true);
                    buyPricePanel.transform.localPosition = new Vector3(buyPricePanel.transform.localPosition.x, -2.0f, buyPricePanel.transform.localPosition.z);
                }
                
                buyButton.gameObject.SetActive(true);
                buyButton.transform.localPosition = positionLeft;
                equipButton.gameObject.SetActive(false);
                
            }
            else if(typeButton == Buy_Type.BUTTON_PICK)
            {
                buyButton.gameObject.SetActive(false);
                equipButton.gameObject.SetActive(true);                                
                equipButton.transform.localPosition = positionLeft;
                unlockPricePanel.SetActive(false);
                buyPricePanel.SetActive(true);
                buyValuePriceText.text = "-";                
            }
            else
            {
                buyButton.gameObject.SetActive(true);
                buyButton.transform.localPosition = positionLeft;
                equipButton.gameObject.SetActive(true);
                equipButton.transform.localPosition = positionRight;
                if (typeButton == Buy_Type.BUTTON_UNLOCK_PICK)
                {
                    buyPricePanel.SetActive(false);
                    unlockPricePanel.SetActive(true);
                    unlockPricePanel.transform.localPosition = new Vector3(unlockPricePanel.transform.localPosition.x, -2.0f, unlockPricePanel.transform.localPosition.z);
                }
                else
                {
                    unlockPricePanel.SetActive(false);
                    buyPricePanel.SetActive(true);
                    buyPricePanel.transform.localPosition = new Vector3(buyPricePanel.transform.localPosition.x, -2.0f, buyPricePanel.transform.localPosition.z);
                }
                               
            }
         }
    }
    /// <summary>
    /// Only an exactly empty string falls back to the default. A null value is returned as null.
    /// </summary>
    private string labelString(string value, string defaultValue)
    {
        if (value == string.Empty)
        {
            return defaultValue;
        }
        return value;
    }
}
