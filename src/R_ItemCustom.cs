/*
 * Drives a second filtered list screen that follows the same entry sequence: Setup, hiding the ads
 * and two HUD buttons, initializing the menu and list, then handing navigators to the event
 * manager. Its filter handlers pass an empty, BATTLE or MATCH key to the list and mark the chosen
 * button red and the other two green. A nine-step tutorial is scheduled half a second after the
 * first entry, and the help handler replays those codes with the flag set to true.
 */
using System.Collections.Generic;
using UnityEngine;

using Fungus;

public class R_ItemCustom : Room
{
	/// <summary>
	/// These are looked up by child path on the first Setup, so they stay null before the first
	/// entry.
	/// </summary>
	private tk2dSlicedSprite allButton;
	private tk2dSlicedSprite battleButton;
	private tk2dSlicedSprite matchButton;
	
	public ItemMenuPanel          menuPanel;
	public ItemListData           itemList;
	
	public Transform topPanel;
	public Transform bottomPanel;
	
	/// <summary>
	/// Filled only by ShowTutorialItem. OnHelpButtonClick turns it back into an array for the
	/// replay.
	/// </summary>
	private List<string> dataTutor;
	
	public GameObject[] staticNavigators;
	
	private bool init = false;
	
	private void OnEnter()
	{	
		Setup();
		
		//*START ADS
		ZenvirixNaitoManager.Instance.admobManager.HideBannerALL();
		
		//*START HUD
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ShowALL();
		
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideNaitopediaButton();
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideFacebookLoginButton();
		
		//*START MENU TOP
		menuPanel.Init();
		
		itemList.Init();
		
		//*START Setup Navigator
		RefreshNavigator();
	}
	
	private void RefreshNavigator()
	{
		// The scene's static navigators come first, followed by the HUD's navigator buttons. The
		// list is rebuilt on each entry.
		List<GameObject> navigators = new List<GameObject>();

		navigators.AddRange(staticNavigators);
		navigators.AddRange(ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ListButtonNavigator);

		ZenvirixNaitoManager.Instance.eventManager.NavigateSchedule(navigators.ToArray());
	}
	
	private void Setup()
	{
		// The child lookups and the tutorial run only on the first entry. Every entry reloads the
		// list with the ALL filter, so ALL is lit again.
		if (!init)
		{
			allButton = transform.FindChild("TopAnchor").FindChild("PanelButtonGroup").FindChild("ALLButton").GetComponent<tk2dSlicedSprite>();
			battleButton = transform.FindChild("TopAnchor").FindChild("PanelButtonGroup").FindChild("BattleButton").GetComponent<tk2dSlicedSprite>();
			matchButton = transform.FindChild("TopAnchor").FindChild("PanelButtonGroup").FindChild("MatchButton").GetComponent<tk2dSlicedSprite>();
			
			init = true;

			// The method is found by its name string, so renaming ShowTutorialItem stops the first
			// tutorial. dataTutor is assigned only when this delayed call runs.
			Invoke("ShowTutorialItem", 0.5f);
		}
		allButton.SetSprite("btn_circle_red");
		battleButton.SetSprite("btn_circle_green");
		matchButton.SetSprite("btn_circle_green");
	}
	
	private void ShowTutorialItem()
	{
		dataTutor = new List<string>();
		dataTutor.Add("Tutorial13");
		dataTutor.Add("Tutorial14");
		dataTutor.Add("Tutorial15");
		dataTutor.Add("Tutorial16");
		dataTutor.Add("Tutorial17");
		dataTutor.Add("Tutorial18");
		dataTutor.Add("Tutorial19");
		dataTutor.Add("Tutorial20");
		dataTutor.Add("Tutorial21");
		
		// false marks the automatic first showing; the help replay passes true.
		ShowTutorial(dataTutor.ToArray(), false);
	}
	
	private void GroupALLButtonClick()
	{		
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		
		// The empty key selects the ALL filter. Each handler's red/green sprite pattern has to
		// agree with the key it loads.
		itemList.LoadData(string.Empty);
		
		allButton.SetSprite("btn_circle_red");
		battleButton.SetSprite("btn_circle_green");
		matchButton.SetSprite("btn_circle_green");
	}
	
	private void GroupMatchButtonClick()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		
		// The MATCH key lights matchButton, the third of the three sprites.
		itemList.LoadData("MATCH");
		
		allButton.SetSprite("btn_circle_green");
		battleButton.SetSprite("btn_circle_green");
		matchButton.SetSprite("btn_circle_red");
	}
	
	private void GroupBattleButtonClick()
	{		
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		
		itemList.LoadData("BATTLE");
		
		allButton.SetSprite("btn_circle_green");
		battleButton.SetSprite("btn_circle_red");
		matchButton.SetSprite("btn_circle_green");
	}
	
	void OnHelpButtonClick()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);

		// Reuses the codes from ShowTutorialItem, so help shows the same nine steps.
		ShowTutorial(dataTutor.ToArray(), true);
	}

	private void ShowTutorial(string[] tutorial, bool ignore)
	{
		// The list's scroll value is reset to 0 before the window opens.
		itemList.scrollableArea.Value = 0;

		List<TutorialData> data = new List<TutorialData>();
		
		// Codes are resolved in order, so Tutorial13 through Tutorial21 yield nine TutorialData
		// entries in that order.
		foreach (string code in tutorial)
		{
			data.Add(ZenvirixNaitoManager.Instance.dataManager.getTutorialData(code));
		}

		ZenvirixNaitoManager.Instance.eventManager.TutorialWindow.ShowTutorial(data, ignore);
	}
}
