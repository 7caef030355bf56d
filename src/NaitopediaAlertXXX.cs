/*
 * Shows an encyclopedia window with a hero list, a monster list and a detail panel. SetupAlert
 * looks up the child widgets once and initialises both lists. ShowNaitopediaWindow then reloads
 * the lists, hides the detail panel and sets how the close button behaves. Picking an entry
 * arrives as a LoadDescriptionNaitopedia notification, whose NaitoObject fills the detail panel,
 * and two tab handlers switch which list is visible. SetupAlert must have run before a show or a
 * notification uses the cached fields.
 */
using UnityEngine;

public class NaitopediaAlertXXX : AbstractAlertMessage {

    public AttackerNaitopediaData itemHeroList;
    public MonsterNaitopediaData itemMonsterList;



    private Transform detailPanel;

    private tk2dSpriteAnimator iconAnimation;
    private tk2dTextMesh title;
    private tk2dTextMesh description;
    private tk2dTextMesh dislikes;
    private tk2dTextMesh likes;
    private tk2dTextMesh groundType;
    private tk2dTextMesh attackType;

    private GameObject closeButton;

    public override Alert_MessageType MessageType{
        get { return Alert_MessageType.NAITOPEDIA;}
    }


    void Awake()
    {
        // Registered in Awake, before any show, so entry notifications can reach the private
        // handler of the same name below.
        NotificationCenter.DefaultCenter().AddObserver(gameObject, "LoadDescriptionNaitopedia");
    }

	protected override void SetupAlert () {
        closeButton = transform.FindChild("CloseButton").gameObject;
        AddCloseEventToObject(closeButton.GetComponent<tk2dUIItem>());

        // The path follows the prefab hierarchy; if any child is renamed, FindChild returns null
        // and the chained call throws.
        detailPanel = transform.FindChild("Panel").FindChild("TopPanel").FindChild("MainPanel").FindChild("DetailPanel").transform;
        iconAnimation = detailPanel.FindChild("IconAvatar").GetComponent<tk2dSpriteAnimator>();
        title = detailPanel.FindChild("Title").GetComponent<tk2dTextMesh>();
        description = detailPanel.FindChild("Description").GetComponent<tk2dTextMesh>();
        dislikes = detailPanel.FindChild("Dislikes").GetComponent<tk2dTextMesh>();
        likes = detailPanel.FindChild("Likes").GetComponent<tk2dTextMesh>();
        groundType = detailPanel.FindChild("GroundType").GetComponent<tk2dTextMesh>();
        attackType = detailPanel.FindChild("RangeType").GetComponent<tk2dTextMesh>();

        // Init runs before the lists are toggled; the hero list starts as the visible tab and the
        // monster list hidden.
        itemHeroList.Init();
        itemMonsterList.Init();
        itemHeroList.gameObject.SetActive(true);
        itemMonsterList.gameObject.SetActive(false);
       
	}

    public void ShowNaitopediaWindow(bool isClosable, GameObject target = null, string closeEvent = "")
    {

        // Does nothing while the window is already up, so a second call can't reset the lists or
        // rebind the close button.
        if (IsShow == false)
        {
            // Swipe is disabled only when the active room is R_LevelStage and the command queue
            // holds no commands; otherwise the queue is left untouched.
            if (Fungus.Game.GetInstance() != null &&
                Fungus.Game.GetInstance().activeRoom.name == "R_LevelStage" &&
                Fungus.Game.GetInstance().commandQueue.CommandSize == 0)
            {
                Fungus.Game.GetInstance().commandQueue.CallCommandMethod(Fungus.Game.GetInstance().activeRoom.gameObject,
                    "DisableSwipe");
            }


            // Both lists reload with an empty string, and the detail panel stays hidden until an
            // entry is picked.
            itemHeroList.LoadData(string.Empty);
            itemMonsterList.LoadData(string.Empty);
            detailPanel.gameObject.SetActive(false);
            closeButton.SetActive(isClosable);

            // A target plus a non-empty closeEvent turns the close button into a back button that
            // sends closeEvent to target; if either is missing, the default close handler and
            // cancel sprite are used.
            if (target != null && closeEvent != string.Empty)
            {
                closeButton.GetComponent<tk2dUIItem>().sendMessageTarget = target;
                closeButton.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = closeEvent;
                closeButton.GetComponent<tk2dSprite>().SetSprite("BTN_Back");

            }
            else
            {
                AddCloseEventToObject(closeButton.GetComponent<tk2dUIItem>());
                closeButton.GetComponent<tk2dSprite>().SetSprite("BTN_Cancel");
            }
            
            ShowMe();
        }


        
    }

    private void LoadDescriptionNaitopedia(Notification data)
    {
        // The cast throws if the notification carries another type; null data skips the update and
        // leaves the panel as it was.
        NaitoObject NaitoClick = (NaitoObject)data.data;
        if (NaitoClick != null)
        {
            detailPanel.gameObject.SetActive(true);
            iconAnimation.StopAndResetFrame();
            iconAnimation.Play(NaitoClick.NaitopediaAnimation);
            title.text = NaitoClick.Name;
            description.text = NaitoClick.Naitopedia;
            dislikes.text = NaitoClick.Dislikes;
            likes.text = NaitoClick.Likes;
            // The ^c prefixes are inline colour markup for the text mesh, so the label and the
            // value take different colours.
            groundType.text = "^c00ffType : ^c080f" + NaitoClick.GroundTypeObject;
            attackType.text = "^c00ffClass : ^c080f" + NaitoClick.CharacterAttackType;
        }
    }

    private void OnBubAGroupButtonClick()
    {
        // After either tab handler exactly one of the two lists is active.
        itemHeroList.gameObject.SetActive(false);
        itemMonsterList.gameObject.SetActive(true);
    }
    private void OnHeroGroupButtonClick()
    {
        itemHeroList.gameObject.SetActive(true);
        itemMonsterList.gameObject.SetActive(false);
    }




}
