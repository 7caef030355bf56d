/*
 * Shows one Facebook mission dialog for share, invite or like, runs the matching Facebook request
 * and pays a coin reward when the response passes its check. ShowMissionFacebookAlert stores the
 * mission in missionType, and RefreshData, OnSubmitClick, APICallback, SuccessEvent and the show
 * and hide hooks all branch on it, so it must be set before ShowMe. The flow runs from the submit
 * click to a NaitoSocialFacebook call, then APICallback, then SuccessEvent. SuccessEvent writes a
 * PlayerPrefs completion value and opens the reward alert. Closing that reward alert calls
 * CancelEvent, which hands control back to whatever target the close button was pointed at.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionFacebookAlert : AbstractAlertMessage {

    tk2dSprite iconMission;
    tk2dTextMesh titleText;
    tk2dTextMesh messageText;
    tk2dTextMesh buttonText;
    tk2dTextMesh errorMessage;
    GameObject closeButton;
    Facebook_Mission missionType;
    GameObject buttonSubmit;
    Transform invitePanel;
    GameObject likePanel;
    NaitoLike likeView;
    /// <summary>
    /// Icon position for the Invite mission; the other missions use fixOtherPosition, which differs
    /// only in x (-2 versus 0).
    /// </summary>
    Vector3 fixInvitePosition = new Vector3(-2f, 1.0f, 0.0f);
    Vector3 fixOtherPosition = new Vector3(0.0f, 1.0f, 0.0f);

    #region Override Method

    public override Alert_MessageType MessageType
    {
        get
        {
            return Alert_MessageType.MISSIONFACEBOOOK;
        }
    }

    protected override void SetupAlert()
    {
        // Children are looked up by their names in the prefab hierarchy; if a child is renamed,
        // FindChild returns null and the chained calls throw.
        closeButton = transform.FindChild("CloseButton").gameObject;
        AddCloseEventToObject(closeButton.GetComponent<tk2dUIItem>());
        iconMission = transform.FindChild("FacebookIcon").GetComponent<tk2dSprite>();
        titleText = transform.FindChild("TitleImage").GetComponent<tk2dTextMesh>();
        messageText = transform.FindChild("Message").GetComponent<tk2dTextMesh>();
        buttonText = transform.FindChild("ConnectImage").FindChild("Text").GetComponent<tk2dTextMesh>();
        buttonSubmit = transform.FindChild("ConnectImage").gameObject;
        invitePanel = transform.FindChild("InviteFriendsPanel");
        errorMessage = transform.FindChild("ErrorMessage").GetComponent<tk2dTextMesh>();

        //like panel
        likePanel = transform.FindChild("LikeViewPage").gameObject;
        likeView = likePanel.transform.FindChild("NaitoLikeView").GetComponent<NaitoLike>();
    }

    public void ShowMissionFacebookAlert(Facebook_Mission pMissionType, GameObject target, string eventCancel = null)
    {
        // Calls are ignored while the dialog is showing, so a second call cannot overwrite
        // missionType in the middle of a flow.
        if (!IsShow)
        {
            missionType = pMissionType;
            // The error text and invite panel are hidden up front; for Invite, LoadAvatarImages
            // turns them back on.
            errorMessage.gameObject.SetActive(false);
            invitePanel.gameObject.SetActive(false);

            //set icon
            iconMission.SetSprite("BTN_Facebook_Missions_" + ZenvirixTools.GetName(missionType));
            iconMission.Build();

            //set button text
            buttonText.text = ZenvirixTools.GetName(missionType).ToUpper();

            // With a cancel event, the close button sends that method to target instead of closing
            // normally; ShowMissionList later reuses the same target and method.
            if (eventCancel != null && eventCancel != string.Empty)
            {
                closeButton.GetComponent<tk2dUIItem>().sendMessageTarget = target;
                closeButton.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = eventCancel;
            }
            else
            {
                AddCloseEventToObject(closeButton.GetComponent<tk2dUIItem>());
            }

            closeButton.gameObject.SetActive(true);

            //refresh data
            RefreshData();
            ShowMe();
        }
    }

    /// <summary>
    /// Sets the texts, icon position and submit button for each mission. Invite keeps the button
    /// hidden and starts the avatar download, which shows the button again after the avatars load.
    /// </summary>
    void RefreshData()
    {
        if (missionType == Facebook_Mission.Share)
        {
            titleText.text = "Share Naito";
            messageText.text = "Get ^cf00f500 Coins ^cffff \nby sharing naito facebook page";
            iconMission.transform.localPosition = fixOtherPosition;
            buttonSubmit.gameObject.SetActive(true);
        }
        else if (missionType == Facebook_Mission.Invite)
        {
            titleText.text = "Invite Friends";
            messageText.text = "Get ^cf00f100 Coins ^cffff every day \nby inviting your facebook friends";
            iconMission.transform.localPosition = fixInvitePosition;
            buttonSubmit.gameObject.SetActive(false);
            StartCoroutine(LoadAvatarImages());
        }
        else if (missionType == Facebook_Mission.Like)
        {
            titleText.text = "Invite Friends";
            messageText.text = "Get ^cf00f200 Coins ^cffff \nby like naito game";
            buttonText.text = "Claim";
            iconMission.transform.localPosition = fixOtherPosition;
            buttonSubmit.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the invite panel from the friend list. Only a list of exactly three entries is loaded;
    /// any other count shows a not-enough-friends message and leaves submit hidden. Each entry is
    /// read as a string dictionary with image_url and first_name keys. One dot is added to the
    /// waiting text per friend, and entry N goes to the child named FriendN.
    /// </summary>
    IEnumerator LoadAvatarImages()
    {
        List<object> listFriend = NaitoSocialFacebook.getInstance().getFriendList();
        int indexImage = 1;
        invitePanel.gameObject.SetActive(true);
        errorMessage.gameObject.SetActive(true);

        if (listFriend.Count == 3)
        {
            errorMessage.text = "Waiting";
            foreach (Dictionary<string, string> friend in listFriend)
            {
                //set progress
                errorMessage.text += ".";

                // Each download is awaited in turn, so the images load one after another.
                WWW wwwImage = new WWW(WWW.UnEscapeURL(friend["image_url"]));
                yield return wwwImage;

                // On a download error the loop stops, but the steps after the loop still run and
                // show the submit button.
                if (!string.IsNullOrEmpty(wwwImage.error))
                {
                    break;
                }
                //Avatar
                Transform friendPanel = invitePanel.FindChild("Friend" + (indexImage++));
                tk2dSpriteFromTexture friendAvatar = friendPanel.FindChild("Picture").GetComponent<tk2dSpriteFromTexture>();
                friendAvatar.texture = wwwImage.texture;
                friendAvatar.GetComponent<tk2dSprite>().scale = new Vector3(1.25f, 1.25f, 0.1f);
                friendAvatar.GetComponent<tk2dSprite>().Build();
                friendAvatar.ForceBuild();
                //friend name
                tk2dTextMesh friendName = friendPanel.FindChild("Name").GetComponent<tk2dTextMesh>();
                friendName.text = friend["first_name"];
		    }

            // A half-second pause comes before the submit button appears.
            errorMessage.text = "Load data..";
            yield return new WaitForSeconds(0.5f);
            errorMessage.gameObject.SetActive(false);
            buttonSubmit.gameObject.SetActive(true);
        }
        else
        {
            errorMessage.text = "You don't have enough friends";
            buttonSubmit.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the button while the request is pending so it cannot be sent twice. The catch only
    /// covers exceptions thrown while starting the call, and it restores the button.
    /// </summary>
    void OnSubmitClick()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        errorMessage.gameObject.SetActive(true);
        errorMessage.text = "PROCESS...";
        buttonSubmit.gameObject.SetActive(false);

        //call facebook api
        try
        {
            if (missionType == Facebook_Mission.Share)
            {
                NaitoSocialFacebook.getInstance().FeedGame(APICallback);
            }
            else if (missionType == Facebook_Mission.Invite)
            {
                NaitoSocialFacebook.getInstance().InviteGame(APICallback);
            }
            else if(missionType == Facebook_Mission.Like)
            {
                NaitoSocialFacebook.getInstance().LikeGame(APICallback);
            }
        }
        catch
        {
            ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.AUTH_FAILED);
            buttonSubmit.gameObject.SetActive(true);
            errorMessage.gameObject.SetActive(false);
        }
        
    }

    /// <summary>
    /// Called when the Facebook request finishes. An error leaves the submit button hidden and
    /// shows the error text; a response that fails its check restores the button for another try.
    /// </summary>
    void APICallback(FBResult result)
    {
        if (result.Error != null)
        {
            buttonSubmit.gameObject.SetActive(false);
            errorMessage.gameObject.SetActive(true);
            errorMessage.text = result.Error;
        }
        else
        {
            bool isSuccess = false;

            if (missionType == Facebook_Mission.Like)
            {
                isSuccess = Util.hasLikedNaito(result.Text);
            }
            else if (missionType == Facebook_Mission.Share)
            {
                isSuccess = Util.isFeedSuccess(result.Text, "id");
            }
            else
            {
                // Any mission other than Like and Share, here Invite, is checked with the request
                // field name.
                isSuccess = Util.isFeedSuccess(result.Text, "request");
            }

            if (!isSuccess)
            {
                buttonSubmit.gameObject.SetActive(true);
                errorMessage.gameObject.SetActive(false);
                ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.AUTH_FAILED);
            }
            else
            {
                //success
                SuccessEvent();
            }
        }
    }

    /// <summary>
    /// Rewards 500 coins for Share, 100 for Invite and 200 for Like through ValuePerfectUncomplete,
    /// which is then copied into GotCoin. Share and Like store 1 under their keys. Invite stores
    /// the current time as text, which MissionFacebookListAlert parses to reopen the mission a day
    /// later. Save flushes these values before the reward alert opens.
    /// </summary>
    void SuccessEvent()
    {
        errorMessage.gameObject.SetActive(true);
        errorMessage.text = "SUCCESS";
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.AUTH_SUCCESS);

        RewardData data = new RewardData(General_Type.COINS, 0, 0.25f, 0.25f, 0.25f, 0.25f, 0, 0, 0.1f, true, 0);
        if (missionType == Facebook_Mission.Share)
        {
            data.ValuePerfectUncomplete = 500;
            PlayerPrefs.SetInt("1sx8s2sxd1", 1);
        }
        else if (missionType == Facebook_Mission.Invite)
        {
            data.ValuePerfectUncomplete = 100;
            PlayerPrefs.SetString("19sj29s82", System.DateTime.Now.ToString());
        }
        else if (missionType == Facebook_Mission.Like)
        {
            data.ValuePerfectUncomplete = 200;
            PlayerPrefs.SetInt("20spejc922", 1);
        }

        PlayerPrefs.Save();
        
        data.GotCoin = data.ValuePerfectUncomplete;
        RewardData[] array = new RewardData[1] { data };
            
        // All alerts are hidden first; the reward alert is told to call CancelEvent on this
        // object.
        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
        ZenvirixNaitoManager.Instance.eventManager.RewardAlert.ShowAlertReward(array, gameObject, "CancelEvent");
    }

    /// <summary>
    /// Its name is passed as a string to ShowAlertReward, and Invoke finds ShowMissionList by name,
    /// so renaming either method breaks the return flow.
    /// </summary>
    void CancelEvent()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
        Invoke("ShowMissionList", 0.3f);
    }

    /// <summary>
    /// Sends the close button's current method to its target, for example CancelEvent on
    /// MissionFacebookListAlert when this dialog was opened from that list.
    /// </summary>
    void ShowMissionList()
    {
        //back to mission page
        closeButton.GetComponent<tk2dUIItem>().sendMessageTarget.SendMessage(closeButton.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName);
    }

    /// <summary>
    /// Keeps the like panel hidden during the show transition; OnPostShowAlert turns it on
    /// afterwards, and only for Like.
    /// </summary>
    protected override void OnPreShowAlert()
    {
        if (likePanel.gameObject.activeSelf)
        {
            likePanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// LoadView runs once per show, guarded by the panel being inactive.
    /// </summary>
    protected override void OnPostShowAlert()
    {
        if (missionType == Facebook_Mission.Like && !likePanel.gameObject.activeSelf)
        {
            likePanel.gameObject.SetActive(true);
            likeView.LoadView();
        }
    }

    /// <summary>
    /// HideView is called only for Like; the second check deactivates the panel for any mission.
    /// </summary>
    protected override void OnPreHideAlert()
    {
        if (missionType == Facebook_Mission.Like && likePanel.gameObject.activeSelf)
        {
            likeView.HideView();
            likePanel.gameObject.SetActive(false);
        }

        if (likePanel.gameObject.activeSelf)
        {
            likePanel.gameObject.SetActive(false);
        }
    }
    #endregion
}
