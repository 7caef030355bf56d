/*
 * Collects a voucher code, checks it through the event manager after a connection check, and then
 * shows the rewards or the error. ShowVoucherWindow binds the close button to the caller and
 * clears the form. OnSubmitClick starts the check and validateListener handles the result.
 * BackToSettingAlert returns to the caller by replaying the close button's binding.
 */
using UnityEngine;

public class RedeemVoucherAlert : AbstractAlertMessage
{
    private tk2dUITextInput voucherInput;
    private tk2dTextMesh validationText;

    private GameObject closeButton;


    public override Alert_MessageType MessageType
    {
        get { return Alert_MessageType.REDEEMVOUCHER; }
    }

    protected override void SetupAlert()
    {
        closeButton = transform.FindChild("CloseButton").gameObject;
        AddCloseEventToObject(closeButton.GetComponent<tk2dUIItem>());

        voucherInput = transform.FindChild("TextInput").GetComponent<tk2dUITextInput>();
        validationText = transform.FindChild("ValidationText").GetComponent<tk2dTextMesh>();

        
    }


    public void ShowVoucherWindow(GameObject target, string closeEvent)
    {
        // Only acts while hidden; the form is cleared here and nowhere else, so re-showing after
        // an error keeps the typed code.
        if (IsShow == false)
        {
            if (Fungus.Game.GetInstance() != null &&
                Fungus.Game.GetInstance().activeRoom.name == "R_LevelStage" &&
                Fungus.Game.GetInstance().commandQueue.CommandSize == 0)
            {
                Fungus.Game.GetInstance().commandQueue.CallCommandMethod(Fungus.Game.GetInstance().activeRoom.gameObject,
                    "DisableSwipe");
            }



            closeButton.SetActive(true);
            closeButton.GetComponent<tk2dUIItem>().sendMessageTarget = target;
            closeButton.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = closeEvent;

            voucherInput.Text = string.Empty;
            validationText.text = string.Empty;

            ShowMe();
        }
    }

    private void OnSubmitClick()
    {
        // Only an exactly empty string is rejected here; any other text goes on to CheckVoucher.
        if (voucherInput.Text == string.Empty)
        {
            ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.AUTH_FAILED);
            validationText.text = "You must input voucher number!";
        }
        else
        {
            ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
            ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();

            // The connection check is given validateVoucher to proceed and CancelEvent to come
            // back to this window.
            ZenvirixNaitoManager.Instance.eventManager.CheckConnectionAlert.ShowConnectionAlert(
                gameObject, "validateVoucher", "CancelEvent");
            
        }
    }


    void validateVoucher()
    {
        // The input is read when this runs, after the window was hidden, so it still holds the
        // code typed before submit.
        ZenvirixNaitoManager.Instance.eventManager.CheckVoucher(voucherInput.Text, new System.Action<bool, string, RewardData[]>(validateListener));
    }


    void validateListener(bool status, string errorMesage, RewardData[] rewards)
    {
        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
        if (status)
        {
            // The reward alert sends BackToSettingAlert to this object after its last reward.
            ZenvirixNaitoManager.Instance.eventManager.RewardAlert.ShowAlertReward(rewards, gameObject, "BackToSettingAlert");
        }
        else
        {
            ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.AUTH_FAILED);
            validationText.text = errorMesage;
            // ShowMe is called after a delay instead of ShowVoucherWindow, so the typed code and
            // the error text stay visible.
            Invoke("ShowMe", 0.3f);
        }
    }

    private void BackToSettingAlert()
    {
        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
        tk2dUIItem closeButtonItem = closeButton.GetComponent<tk2dUIItem>();
        // Sends the caller's closeEvent to its target, the same as pressing close.
        closeButtonItem.sendMessageTarget.SendMessage(closeButtonItem.SendMessageOnClickMethodName);
    }

    private void CancelEvent()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
        Invoke("ShowMe", 0.3f);
    }

    private void ChangeText()
    {
        print (":: ChangeText >> " + voucherInput.Text);
    }




}
