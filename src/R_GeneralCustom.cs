/*
 * Sets up the general customization room: on each entry it adjusts the HUD, builds the navigator
 * from the static buttons plus the HUD's buttons, and on the first entry only initialises the
 * general list and shows its five-step tutorial half a second later.
 */
using UnityEngine;
using Fungus;
using System.Collections.Generic;


public class R_GeneralCustom : Room
{
    public GeneralListData generalList;
    public GameObject[] staticNavigators;
    private List<string> dataTutor;
    /// <summary>
    /// Guards Setup, so the list is initialised and the tutorial scheduled only on the first entry.
    /// </summary>
    bool init = false;

    void OnEnter()
    {
        ZenvirixNaitoManager.Instance.admobManager.HideBannerALL();
        ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ShowALL();
        ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideNaitopediaButton();
        ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideFacebookLoginButton();

        Setup();
        RefreshNavigator();        
    }

    void RefreshNavigator()
    {
        List<GameObject> array = new List<GameObject>();
        array.AddRange(staticNavigators);
        // Static navigators come first, followed by the HUD's buttons.
        array.AddRange(ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ListButtonNavigator);

        ZenvirixNaitoManager.Instance.eventManager.NavigateSchedule(array.ToArray());
    }

    void Setup()
    {
        if (!init)
        {
            generalList.Init();
            init = true;
            // Invoke looks the method up by name, so the string must match ShowTutorialGeneral.
            Invoke("ShowTutorialGeneral", 0.5f);
        }
    }

    void ShowTutorialGeneral()
    {
        dataTutor = new List<string>();
        dataTutor.Add("Tutorial40");
        dataTutor.Add("Tutorial41");
        dataTutor.Add("Tutorial42");
        dataTutor.Add("Tutorial43");
        dataTutor.Add("Tutorial44");

        ShowTutorial(dataTutor.ToArray(), false);
    }

    void HelpButtonClick()
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        // Replays the list filled by ShowTutorialGeneral, this time with ignore set to true.
        ShowTutorial(dataTutor.ToArray(), true);
    }

    void ShowTutorial(string[] tutorial, bool ignore)
    {
        // Scrolls the general list back to the top before the tutorial window opens.
        generalList.scrollableArea.Value = 0;
        List<TutorialData> localDatas = new List<TutorialData>();
        foreach (string t in tutorial)
        {
            localDatas.Add(ZenvirixNaitoManager.Instance.dataManager.getTutorialData(t));
        }

        ZenvirixNaitoManager.Instance.eventManager.TutorialWindow.ShowTutorial(localDatas, ignore);
    }
}
