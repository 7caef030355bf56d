/*
 * Lists the three Facebook missions and shows, for each one, either its go button or its finished
 * icon, based on values MissionFacebookAlert writes to PlayerPrefs on success. Each go button
 * hides all alerts and, half a second later, opens MissionFacebookAlert with this object as target
 * and CancelEvent as the return method. CancelEvent re-reads PlayerPrefs and shows the list again,
 * so a mission that was just completed appears finished. Share and Like stay finished once set;
 * Invite becomes available again one day after its stored time.
 */
using UnityEngine;

public class MissionFacebookListAlert : AbstractAlertMessage {

    
    GameObject closeButton;
    GameObject buttonFeedPage;
    GameObject finishFeedPage;
    GameObject buttonLikePage;
    GameObject finishLikePage;
    GameObject buttonInvitePage;
    GameObject finishInvitePage;

    #region Override Method

    public override Alert_MessageType MessageType
    {
        get
        {
            return Alert_MessageType.MISSIONFACEBOOOKLIST;
        }
    }

    protected override void SetupAlert()
    {
        closeButton = transform.FindChild("CloseButton").gameObject;
        AddCloseEventToObject(closeButton.GetComponent<tk2dUIItem>());

        Transform listPanel = transform.FindChild("ListButton");

        //button 
        Transform sharePanel = listPanel.FindChild("FeedPagePanel");
        buttonFeedPage = sharePanel.FindChild("ButtonNext").gameObject;
        finishFeedPage = sharePanel.FindChild("FinishIcon").gameObject;

        Transform likePanel = listPanel.FindChild("LikePanel");
        buttonLikePage = likePanel.FindChild("ButtonNext").gameObject;
        finishLikePage = likePanel.FindChild("FinishIcon").gameObject;

        Transform invitePanel = listPanel.FindChild("InvitePanel");
        buttonInvitePage = invitePanel.FindChild("ButtonNext").gameObject;
        finishInvitePage = invitePanel.FindChild("FinishIcon").gameObject;
    }

    public void ShowMissionFacebookList()
    {
        if (!IsShow)
        {
            // Swipe is disabled in the Fungus R_LevelStage room, and only when no commands are
            // queued.
            if (Fungus.Game.GetInstance() != null && Fungus.Game.GetInstance().activeRoom.name == "R_LevelStage" && Fungus.Game.GetInstance().commandQueue.CommandSize == 0)
            {
                Fungus.Game.GetInstance().commandQueue.CallCommandMethod(Fungus.Game.GetInstance().activeRoom.gameObject, "DisableSwipe");
            }
            
            //valididation mission facebook
            ValidateMissionFacebook();

            AddCloseEventToObject(closeButton.GetComponent<tk2dUIItem>());
            closeButton.SetActive(true);
            ShowMe();
        }
    }

    /// <summary>
    /// Each mission toggles its button and finish icon as a pair, so exactly one of the two is
    /// visible.
    /// </summary>
    void ValidateMissionFacebook()
    {
        //mission share
        if (PlayerPrefs.GetInt("1sx8s2sxd1", 0) == 0)
        {
            buttonFeedPage.SetActive(true);
            finishFeedPage.SetActive(false);
        }
        else
        {
            buttonFeedPage.SetActive(false);
            finishFeedPage.SetActive(true);
        }

        //mission invite friends
        string inviteTime = PlayerPrefs.GetString("19sj29s82", string.Empty);
        // An empty stored time means Invite has never been completed.
        if (inviteTime == string.Empty)
        {
            buttonInvitePage.SetActive(true);
            finishInvitePage.SetActive(false);
        }
        else
        {
            try
            {
                System.DateTime currentDate = System.DateTime.Now;
                System.DateTime pastDate = System.DateTime.Parse(inviteTime);
                // Example: stored at 10:00 yesterday with now at 09:00 today gives about 0.96
                // days, so Invite still shows finished; at 10:00 it opens again.
                double totalDayDiff = (currentDate - pastDate).TotalDays;

                if (totalDayDiff >= 1)
                {
                    buttonInvitePage.SetActive(true);
                    finishInvitePage.SetActive(false);
                }
                else
                {
                    buttonInvitePage.SetActive(false);
                    finishInvitePage.SetActive(true);
                }
            }
            catch
            {
                buttonInvitePage.SetActive(true);
                finishInvitePage.SetActive(false);
            }
        }

        //mission like
        if (PlayerPrefs.GetInt("20spejc922", 0) == 0)
        {
            buttonLikePage.SetActive(true);
            finishLikePage.SetActive(false);
        }
        else
        {
            buttonLikePage.SetActive(false);
            finishLikePage.SetActive(true);
        }
    }

    /// <summary>
    /// The return point for MissionFacebookAlert, which names this method as a string. Revalidation
    /// runs before the delayed ShowMe so the icons reflect any new reward.
    /// </summary>
    void CancelEvent()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
        ValidateMissionFacebook();
        Invoke("ShowMe", 0.3f);
    }

    /// <summary>
    /// Each click handler waits 0.5 s after HideAllAlert, then the matching Show method opens the
    /// mission dialog; these methods are found by name, so renaming breaks them.
    /// </summary>
    void OnFeedPageClick()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
        Invoke("ShowFeedPageWindow", 0.5f);
    }

    void OnLikeClick()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
        Invoke("ShowLikePageWindow", 0.5f);
    }

    void OnInviteFriendsClick()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
        Invoke("ShowInviteWindow", 0.5f);
    }

    void ShowFeedPageWindow()
    {
        ZenvirixNaitoManager.Instance.eventManager.MissionFacebookAlert.ShowMissionFacebookAlert(Facebook_Mission.Share, gameObject, "CancelEvent");
    }

    void ShowLikePageWindow()
    {
        ZenvirixNaitoManager.Instance.eventManager.MissionFacebookAlert.ShowMissionFacebookAlert(Facebook_Mission.Like, gameObject, "CancelEvent");
    }

    void ShowInviteWindow()
    {
        ZenvirixNaitoManager.Instance.eventManager.MissionFacebookAlert.ShowMissionFacebookAlert(Facebook_Mission.Invite, gameObject, "CancelEvent");
    }
    #endregion
}
