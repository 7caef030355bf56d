/*
 * Represents one slot in a menu, and slots sort by indexSlot through IComparable. Setup runs once:
 * it swaps the slot's current data for the matching stored entry, builds an avatar socket with a
 * locked or avatar icon, runs SpecificSetup, and wires events only for clickable, unlocked slots.
 * ReloadData replaces the data and calls Refresh, which updates the icon only after Setup and
 * always calls the subclass's UpdateGraphic. DisableItem and EnableItem switch the inherited click
 * item when there is one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Abstract slot menu.
/// </summary>
public abstract class AbstractSlotMenu : AbstractSlotMenuGUI, IComparable
{
    /// <summary>
    /// Flag the initialized.
    /// </summary>
    protected bool init = false;
    protected SlotData slotData;
    /// <summary>
    /// Scales for the socket, the avatar icon and the lock icon, each multiplied by scalaFactor in
    /// Setup.
    /// </summary>
    protected Vector3 fixPanelScale = new Vector3(1.5f,1.5f, 0.1f);
    protected Vector3 fixIconScale = new Vector3(0.3f,0.3f, 0.1f);
    protected Vector3 fixLockScale = new Vector3( 0.5f, 0.5f, 0.1f);
    public int indexSlot = -1;
    public float scalaFactor = 1.0f;
    public bool canClick;
    
    public SlotData Data
    {
        get
        {
            return slotData;
        }
    }

    /// <summary>
    /// Sorts by ascending indexSlot. An argument that is not an AbstractSlotMenu throws
    /// InvalidCastException, and null throws NullReferenceException.
    /// </summary>
    public int CompareTo(object obj)
    {
        AbstractSlotMenu a = (AbstractSlotMenu)obj;
        return indexSlot.CompareTo(a.indexSlot);
    }

    protected virtual void SpecificSetup()
    {
        Debug.Log("Specific Setup Not implemented");
    }

    /// <summary>
    /// Changes the passed object in place and returns the same reference. currentData is swapped
    /// for the first stored entry with the same Id, and only item and attacker slots are looked up.
    /// </summary>
    private SlotData ReloadDataAdded<T>(T data) where T : SlotData
    {
        if (data != null)
        {
            if (data.BuyData != null && data.BuyData.currentData != null)
            {
                if (data is SlotItemData)
                {                    
                    // If no entry matches, the loop ends and the existing currentData is kept.
                    List<CurrentDataItem> list = SettingCollections.getInstance().ListCurrentItem("%");
                    foreach (CurrentDataItem item in list)
                    {
                        if (item.Id == data.BuyData.currentData.Id)
                        {
                            data.BuyData.currentData = item;
                            break;
                        }
                    }
                }
                else if (data is SlotAttackerData)
                {                    
                    List<CurrentDataHero> list = SettingCollections.getInstance().ListCurrentHero("%");
                    foreach (CurrentDataHero item in list)
                    {
                        if (item.Id == data.BuyData.currentData.Id)
                        {
                            data.BuyData.currentData = item;
                            break;
                        }
                    }
                }
            }
        }
        return data; 
    }

    /// <summary>
    /// Generic setup of the slot
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="pData"></param>
    /// <param name="pIndex"></param>
    public void Setup<T>(T pData, int pIndex) where T : SlotData
    {
        if (!init)
        {
            init = true;
            indexSlot = pIndex;
            // The reload happens before anything reads slotData, so the icon and SpecificSetup see
            // the stored current data.
            slotData = ReloadDataAdded<T>(pData);
            gameObject.name = slotData.Avatar;
            tk2dUILayout lay = gameObject.AddComponent<tk2dUILayout>();            
            slotParent = AddComponentToSlot("Avatar", "avatar-socket", transform, Vector3.zero, scalaFactor*fixPanelScale, 0);
            // A locked slot gets the lock icon. An avatar containing "None", or a disabled slot,
            // gets no icon at all.
            if (slotData.SlotLocked)
            {
                icon = AddComponentToSlot("Icon", "SLOT_LOCKED", slotParent.transform, Vector3.zero, scalaFactor *fixLockScale, 1);
            }
            else if (slotData.Avatar.IndexOf("None") == -1 && slotData.Type != Slot_Type.DISABLE)
            {
                icon = AddComponentToSlot("Icon", slotData.Avatar, slotParent.transform, Vector3.zero, scalaFactor *fixIconScale, 1);                
            }
            slotParent.layer = LayerMask.NameToLayer("Menu");
            SpecificSetup();
            // Locked or non-clickable slots never get click events, even if they are unlocked
            // later.
            if (canClick && !slotData.SlotLocked)
            {
                SetupEvent();
            }
            lay.Refresh();
        }
    }    
   
    /// <summary>
    /// Reloads the data.
    /// Step
    /// - Assign new object data 
    /// - Setup the new object based on defined rules
    /// </summary>
    /// <param name="pData">P data.</param>
    public void ReloadData<T>(T pData) where T : SlotData
    {
        // Unlike Setup, this does not look up the stored current data again.
        slotData = (SlotData)pData;
        Refresh();
    }

    /// <summary>
    /// Refresh this instance.
    /// Step
    /// - Update data
    /// - Update the sprite
    /// - others component 
    /// </summary>
    public void Refresh()
    {
        // Before Setup, slotParent is not built yet, so only UpdateGraphic runs.
        if (init)
        {
            UpdateUI();
        }
        UpdateGraphic();
    }
    /// <summary>
    /// Update the the UI Component (Text, etc)
    /// </summary>
    protected void UpdateUI()
    {
        if (!slotData.SlotLocked && slotData.Avatar.IndexOf("None") == -1 && slotData.Type != Slot_Type.DISABLE)
        {
            // The icon is created here when Setup skipped it, for example when the slot started
            // locked. When the condition fails, an existing icon is left unchanged.
            if (icon == null)
            {
                icon = AddComponentToSlot("Icon", slotData.Avatar, slotParent.transform, Vector3.zero, scalaFactor *fixIconScale, 1);
            }
            else
            {
                icon.GetComponent<tk2dSprite>().SetSprite(slotData.Avatar);
            }
        }
    }

    
    /// <summary>
    /// Updates the graphic.
    /// Step Algoritm
    /// - Update place holder (Optional)
    /// - Update Object Graphic
    /// </summary>
    protected abstract void UpdateGraphic();

    public void DisableItem()
    {
        // The click item may be null when no events were set up, so both toggles check for it
        // first.
        if (slotUIItem != null)
        {
            slotUIItem.enabled = false;
        }
    }

    public void EnableItem()
    {
        if (slotUIItem != null)
        {
            slotUIItem.enabled = true;
        }
    }

    public override string ToString()
    {
        return string.Format("[SlotMenu: Data={0}]", Data);
    }
}
