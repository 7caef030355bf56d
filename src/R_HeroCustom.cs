/*
 * Drives a filtered list screen with three filter buttons. Each entry runs Setup, hides the banner
 * ads and two HUD buttons, initializes the menu panel and the list, and passes a combined
 * navigator array to the event manager. The filter handlers reload the list with an empty, NORMAL
 * or RARE key, turn the chosen button red and turn the other two green. A nine-step tutorial is
 * scheduled once, half a second after the first entry, and the help handler replays the same step
 * codes.
 */
using System.Collections.Generic;
using UnityEngine;

using Fungus;

public class R_HeroCustom : Room
{
	/// <summary>
	/// These three sprites are found by child path in Setup on the first entry, so they are null
	/// until then.
	/// </summary>
	private tk2dSlicedSprite allButton;
	private tk2dSlicedSprite normalButton;
	private tk2dSlicedSprite rareButton;
	
	public AttackerMenuPanel    menuPanel;
	public AttackerListData     itemList;
	
	public GameObject[]         staticNavigators;
	
	/// <summary>
	/// Holds the tutorial step codes. Only ShowTutorialHero fills it, and HelpButtonClick reads it
	/// back.
	/// </summary>
	private List<string> dataTutor;
	
	private bool init = false;
	
	void OnEnter()
	{	
		Setup();
		
		//*START ADS
		ZenvirixNaitoManager.Instance.admobManager.HideBannerALL();
		
		//*START HUD
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ShowALL();
		
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideNaitopediaButton();
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideFacebookLoginButton();
		
		//*START MENU
		menuPanel.Init();
		
		itemList.Init();
		
		//*START Setup Navigator
		RefreshNavigator();
	}
	
	private void RefreshNavigator()
	{
		// The static navigators go first, then the HUD's button navigators. The array is rebuilt
		// on every entry.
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
			normalButton = transform.FindChild("TopAnchor").FindChild("PanelButtonGroup").FindChild("NormalButton").GetComponent<tk2dSlicedSprite>();
			rareButton = transform.FindChild("TopAnchor").FindChild("PanelButtonGroup").FindChild("RareButton").GetComponent<tk2dSlicedSprite>();
			
			init = true;

			// Invoke finds the method by its name, so renaming ShowTutorialHero stops the
			// first-entry tutorial. Because of the 0.5 s delay, dataTutor stays unset until the
			// call fires.
			Invoke("ShowTutorialHero", 0.5f);
		}
		allButton.SetSprite("btn_circle_red");
		normalButton.SetSprite("btn_circle_green");
		rareButton.SetSprite("btn_circle_green");
	}
	
	private void ShowTutorialHero()
	{
		dataTutor = new List<string>();
		dataTutor.Add("Tutorial22");
		dataTutor.Add("Tutorial23");
		dataTutor.Add("Tutorial24");
		dataTutor.Add("Tutorial25");
		dataTutor.Add("Tutorial26");
		dataTutor.Add("Tutorial27");
		dataTutor.Add("Tutorial28");
		dataTutor.Add("Tutorial29");
		dataTutor.Add("Tutorial30");
		
		// The automatic first showing passes false, and the help handler passes true.
		ShowTutorial(dataTutor.ToArray(), false);
	}

	private void GroupALLButtonClick()
	{		
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		
		// An empty key means the ALL filter. The sprites set below must match the key passed here,
		// with red marking the active filter.
		itemList.LoadData(string.Empty);
		
		allButton.SetSprite("btn_circle_red");
		normalButton.SetSprite("btn_circle_green");
		rareButton.SetSprite("btn_circle_green");
	}
	
	private void GroupNormalButtonClick()
	{		
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		
		itemList.LoadData("NORMAL");
		
		allButton.SetSprite("btn_circle_green");
		normalButton.SetSprite("btn_circle_red");
		rareButton.SetSprite("btn_circle_green");
	}
	
	private void GroupRareButtonClick()
	{		
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		
		itemList.LoadData("RARE");
		
		allButton.SetSprite("btn_circle_green");
		normalButton.SetSprite("btn_circle_green");
		rareButton.SetSprite("btn_circle_red");
	}
	
	private void HelpButtonClick()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);

		// Replays the codes stored by ShowTutorialHero, so help shows the same nine steps.
		ShowTutorial(dataTutor.ToArray(), true);
	}
	
	private void ShowTutorial(string[] tutorial, bool ignore)
	{
		// Sets the list's scroll value back to 0 before the tutorial window opens.
		itemList.scrollableArea.Value = 0;
		
		List<TutorialData> data = new List<TutorialData>();

		// Each code is looked up in order, so nine codes give nine TutorialData entries in the
		// same sequence.
		foreach (string code in tutorial)
		{
			data.Add(ZenvirixNaitoManager.Instance.dataManager.getTutorialData(code));
		}
		
		ZenvirixNaitoManager.Instance.eventManager.TutorialWindow.ShowTutorial(data, ignore);
	}
}
