/*
 * Shows a paged encyclopedia of heroes and monsters: a strip of slot objects in a sliding panel,
 * plus a detail panel for one entry. SetupAlert loads heroes and then monsters into naitopediaList
 * and creates maxSlot slots spaced marginPositionX apart. ShowNaitopediaWindow fills slot i with
 * entry i. Paging enables clicks only on the currentPage window of totalPerPage slots and tweens
 * the strip, and isRefresh blocks slides while a tween runs. Details arrive through the
 * notification registered in Awake, and SearchDetail can jump to an entry by id.
 */
using UnityEngine;
using System.Collections.Generic;

public class NaitopediaAlert : AbstractAlertMessage {

    Transform detailPanel;
    tk2dSpriteAnimator iconAnimation;

    tk2dTextMesh title;
    tk2dTextMesh description;
    tk2dTextMesh dislikes;
    tk2dTextMesh likes;
    tk2dTextMesh groundType;
    tk2dTextMesh attackType;

    Transform slotPanel;
    tk2dSprite nextButton;
    tk2dSprite prevButton;
    /// <summary>
    /// This prefab is cloned maxSlot times in SetupAlert.
    /// </summary>
    public SlotNaitopedia slotNaitopediaPrefab;

    List<NaitoObject> naitopediaList;
    List<SlotNaitopedia> slotList;
    /// <summary>
    /// Holds the slots in the current page window; ValidateSlot rebuilds it on each page change.
    /// </summary>
    List<SlotNaitopedia> slotListActive;

    /// <summary>
    /// Pages count from 1.
    /// </summary>
    int currentPage = 1;
    int totalPerPage = 5;
    /// <summary>
    /// This also sets the page count: at 5 per page, 50 slots give 10 pages. Entries beyond maxSlot
    /// get no slot.
    /// </summary>
    public int maxSlot = 50;
    /// <summary>
    /// True while a page slide tween runs; SlidePage ignores clicks until the tween's completion
    /// callback clears it.
    /// </summary>
    bool isRefresh;
    public float durationSlideTime = 0.5f;
    public float marginPositionX = 1.25f;
    GameObject closeButton;
    string searchId = string.Empty;

    #region Override Methods

    public override Alert_MessageType MessageType
    {
        get
        {
            return Alert_MessageType.NAITOPEDIA;
        }
    }

    void Awake()
    {
        //add observer to default center..
        NotificationCenter.DefaultCenter().AddObserver(gameObject, "LoadDescriptionNaitopedia");
    }

    protected override void SetupAlert()
    {
        slotList = new List<SlotNaitopedia>();
        slotListActive = new List<SlotNaitopedia>();

        naitopediaList = new List<NaitoObject>();
        closeButton = transform.FindChild("CloseButton").gameObject;
        AddCloseEventToObject(closeButton.GetComponent<tk2dUIItem>());

        //setting detail
        detailPanel = transform.FindChild("Panel").FindChild("TopPanel").FindChild("MainPanel").FindChild("DetailPanel");
        iconAnimation = detailPanel.FindChild("IconAvatar").GetComponent<tk2dSpriteAnimator>();
        title = detailPanel.FindChild("Title").GetComponent<tk2dTextMesh>();
        description = detailPanel.FindChild("Description").GetComponent<tk2dTextMesh>();
        Transform extra = detailPanel.FindChild("ExtraDetail");
        dislikes = extra.FindChild("Dislikes").GetComponent<tk2dTextMesh>();
        likes = extra.FindChild("Likes").GetComponent<tk2dTextMesh>();
        groundType = extra.FindChild("GroundType").GetComponent<tk2dTextMesh>();
        attackType = extra.FindChild("RangeType").GetComponent<tk2dTextMesh>();

        //setting slide naitopedia
        slotPanel = transform.FindChild("Panel").FindChild("BottomPanel").FindChild("SlidePanel");
        nextButton = transform.FindChild("Panel").FindChild("BottomPanel").FindChild("ButtonNext").GetComponent<tk2dSprite>();
        prevButton = transform.FindChild("Panel").FindChild("BottomPanel").FindChild("ButtonPrev").GetComponent<tk2dSprite>();
        

        //add data
        List<NaitoObject> listHero = ParseXMLCollections.getInstance(XML_Type.CREATURE).ALLHeros();
        List<NaitoObject> listEnemy = ParseXMLCollections.getInstance(XML_Type.CREATURE).ALLMonsters();

        // Heroes come first, then monsters, and each item's Type is overwritten to match its
        // source list; ShowNaitopediaWindow uses that Type to choose a hero or monster lookup.
        foreach (NaitoObject item in listHero)
        {
            item.Type = Char_PlayerType.Player;
            naitopediaList.Add(item);
        }

        foreach (NaitoObject item in listEnemy)
        {
            item.Type = Char_PlayerType.Enemy;
            naitopediaList.Add(item);
        }
        
        slotListActive.Clear();
        for (int i = 0; i < maxSlot; i++)
        {
            SlotNaitopedia slot = (SlotNaitopedia)Instantiate(slotNaitopediaPrefab);
            slot.transform.parent = slotPanel;
            // Slots sit in one row at x = i * marginPositionX, so with the default 1.25, slot 12
            // is at 15.
            slot.transform.localPosition = new Vector3(i * marginPositionX, 0.0f, 0.0f);
            slot.transform.localScale = Vector3.one;
            slot.Setup();
            slot.name = "@Panel" + (i + 1);
            // With currentPage 1 the window runs from 0 up to 5, so slots 0 to 4 are clickable.
            int minEnableItem = (currentPage - 1) * totalPerPage;
            int maxTotalItemEnable = minEnableItem + totalPerPage;
            ValidateSlot(slot, i, minEnableItem, maxTotalItemEnable);
            slotList.Add(slot);
        }
        ValidateNavigatorButton();
    }

    /// <summary>
    /// Enables clicks and records the slot as active when index is in [min, max); for page 2 that
    /// means indices 5 to 9.
    /// </summary>
    void ValidateSlot(SlotNaitopedia slotNat, int index, int minTotalItemEnable, int maxTotalItemEnable)
    {
        //set data
        if (index >= minTotalItemEnable && index < maxTotalItemEnable)
        {
            slotNat.EnableClick();
            slotListActive.Add(slotNat);
        }
        else
        {
            slotNat.DisableClick();
        }
    }

    /// <summary>
    /// The page count is slotList.Count / totalPerPage in integer division. On the last page, only
    /// next is greyed and has its collider disabled; on page 1, only prev. Otherwise both buttons
    /// are white and clickable.
    /// </summary>
    void ValidateNavigatorButton()
    {
        //validate total page
        int totalPage = slotList.Count / totalPerPage;
        if (totalPage == currentPage)
        {
            nextButton.color = Color.gray;
            nextButton.Build();

            nextButton.GetComponent<Collider2D>().enabled = false;
            prevButton.GetComponent<Collider2D>().enabled = true;
        }
        else if (currentPage == 1)
        {
            prevButton.color = Color.gray;
            prevButton.Build();

            nextButton.GetComponent<Collider2D>().enabled = true;
            prevButton.GetComponent<Collider2D>().enabled = false;
        }
        else
        {
            nextButton.color = Color.white;
            nextButton.Build();
            prevButton.color = Color.white;
            prevButton.Build();

            nextButton.GetComponent<Collider2D>().enabled = true;
            prevButton.GetComponent<Collider2D>().enabled = true;
        }
    }

    #endregion
    
    public void ShowNaitopediaWindow(bool isClosable, GameObject target = null, string closeEvent = "", string pSearchId = "")
    {
        if (!IsShow)
        {
            searchId = pSearchId;
            //hide slot
            slotPanel.gameObject.SetActive(false);
            if (Fungus.Game.GetInstance() != null && Fungus.Game.GetInstance().activeRoom.name == "R_LevelStage" && Fungus.Game.GetInstance().commandQueue.CommandSize == 0)
            {
                Fungus.Game.GetInstance().commandQueue.CallCommandMethod(Fungus.Game.GetInstance().activeRoom.gameObject, "DisableSwipe");
            }
            detailPanel.gameObject.SetActive(false);

            //setup close
            closeButton.SetActive(isClosable);

            // A target with a close event turns the close button into a back button that sends
            // closeEvent to target; otherwise it closes normally and shows the cancel sprite.
            if (target != null && closeEvent != string.Empty)
            {
                closeButton.GetComponent<tk2dUIItem>().sendMessageTarget = target;
                closeButton.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = closeEvent;
                closeButton.GetComponent<tk2dSprite>().SetSprite("BTN_Back");
            }
            else
            {
                //add close event
                AddCloseEventToObject(closeButton.GetComponent<tk2dUIItem>());
                closeButton.GetComponent<tk2dSprite>().SetSprite("BTN_Cancel");
            }

            //LOAD DATA LIST
            slotListActive.Clear();
            
            // Fills slot i with entry i. The second RefreshData argument is true when
            // SettingCollections returns a record for the entry's id and false when it returns
            // null; slots past the end of the list get null data with true.
            int index = 0;
            foreach (SlotNaitopedia item in slotList)
            {
                if (index < naitopediaList.Count)
                {
                    if (naitopediaList[index].Type == Char_PlayerType.Enemy)
                    {
                        CurrentDataMonster monster = SettingCollections.getInstance().getCurrentMonster(string.Empty + naitopediaList[index].id);
                        if (monster == null)
                        {
                            item.RefreshData(naitopediaList[index], false);
                        }
                        else
                        {
                            item.RefreshData(naitopediaList[index], true);
                        }
                    }
                    else
                    {
                        CurrentDataHero hero = SettingCollections.getInstance().getCurrentHero(string.Empty + naitopediaList[index].id);
                        if (hero == null)
                        {
                            item.RefreshData(naitopediaList[index], false);
                        }
                        else
                        {
                            item.RefreshData(naitopediaList[index], true);
                        }
                    }
                }
                else
                {
                    item.RefreshData(null, true);
                }
                index++;
            }

            ShowMe();
            // SearchDetail runs one second after ShowMe.
            Invoke("SearchDetail", 1.0f);
        }
    }

    /// <summary>
    /// Finds the position of the entry whose id text equals searchId, selects that slot and slides
    /// to its page. Example: position 12 gives page 12 / 5 + 1 = 3. When no id matches, number
    /// equals the list count and the method returns without change, as it also does when that
    /// position has no slot.
    /// </summary>
    void SearchDetail()
    {
        if (searchId != string.Empty)
        {
            //searching page
            int number = 0;
            foreach (NaitoObject data in naitopediaList)
            {
                if (data.id.ToString() == searchId)
                {
                    break;
                }
                number++;
            }

            int page = number / totalPerPage;
            page++;

            if (number >= naitopediaList.Count || number >= slotList.Count)
            {
                return;
            }

            //search data index
            slotList[number].OnAvatarClick();

            //goto page
            GotoPage(page);
        }
    }

    /// <summary>
    /// Fills the detail panel from the notification's data, cast to NaitoObject; null data leaves
    /// the panel as it was. The animation is reset before the entry's clip plays.
    /// </summary>
    void LoadDescriptionNaitopedia(Notification data)
    {
        NaitoObject naitopedia = (NaitoObject)data.data;
        if (naitopedia != null)
        {
            detailPanel.gameObject.SetActive(true);
            iconAnimation.StopAndResetFrame();
            iconAnimation.Play(naitopedia.NaitopediaAnimation);
            title.text = naitopedia.Name;
            description.text = naitopedia.Naitopedia;
            dislikes.text = naitopedia.Dislikes;
            likes.text = naitopedia.Likes;
            groundType.text = "^c00ffType : ^c080f" + naitopedia.GroundTypeObject.ToString();
            attackType.text = "^c00ffClass : ^c080f" + naitopedia.CharacterAttackType.ToString();
        }
    }
    
    #region Additional Action Method
    void OnNextClick()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        SlidePage(true);
    }

    void OnPrevClick()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        SlidePage(false);
    }

    /// <summary>
    /// Returns while a slide is running, and clamps so that next stops at the last page and prev
    /// stops at page 1.
    /// </summary>
    void SlidePage(bool isNext)
    {
        if (isRefresh)
        {
            return;
        }
        
        int totalPage = slotList.Count / totalPerPage;
        if (isNext)
        {
            if (currentPage >= totalPage)
            {
                return;
            }
            GotoPage(currentPage + 1);
        }
        else if (!isNext)
        {
            if (currentPage <= 1)
            {
                return;
            }
            GotoPage(currentPage - 1);
        }
    }

    /// <summary>
    /// Moves the strip from its current x by the page difference times totalPerPage times
    /// marginPositionX. Example: going from page 1 to 3 shifts x by -2 * 5 * 1.25 = -12.5.
    /// currentPage changes before the tween starts, and the clickable window and the buttons are
    /// recomputed at once rather than when the slide ends.
    /// </summary>
    void GotoPage(int page)
    {
        //slide action
        isRefresh = true;
        int offsetPage = page - currentPage;
        currentPage = page;
        float currentX = slotPanel.transform.localPosition.x - (offsetPage * totalPerPage * marginPositionX);
        LeanTween.moveLocalX(slotPanel.gameObject, currentX, durationSlideTime).setUseEstimatedTime(true).setOnComplete(() =>
        {
            isRefresh = false;
        });

        int index = 0;
        slotListActive.Clear();
        int minEnableItem = (currentPage - 1) * totalPerPage;
        int maxTotalItemEnable = minEnableItem + totalPerPage;
        foreach (SlotNaitopedia item in slotList)
        {
            ValidateSlot(item, index++, minEnableItem, maxTotalItemEnable);
        }
        ValidateNavigatorButton();
    }
    #endregion

    #region Override function

    /// <summary>
    /// The slot strip, hidden when the window opens, becomes visible only after the show
    /// transition.
    /// </summary>
    protected override void OnPostShowAlert()
    {
        slotPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// The strip is hidden again before the window hides.
    /// </summary>
    protected override void OnPreHideAlert()
    {
        slotPanel.gameObject.SetActive(false);
    }
    #endregion
}
