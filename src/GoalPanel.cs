/*
 * Shows one goal row. Init runs once: it takes the row's index from its object name, caches its
 * child sprites and text, and hides both result markers. ReloadData calls Init first, then sets a
 * colour or greyscale base icon, the mode icon and the description. Main goals show a checkmark or
 * cross, other goals show a full or empty star, and the unused marker is hidden.
 */
using UnityEngine;

public class GoalPanel : MonoBehaviour {

	private tk2dSprite avatarIcon;
	private tk2dSprite panelIcon;
	private tk2dTextMesh description;
	private tk2dSprite checklistScore;
	private tk2dSprite starScore;

	private int index;
	private bool init;

	public int Index {
		get {
			return index;
		}
	}
	
	public void Init() {
		if(!init) {
			if(gameObject.name == "MainGoal") {
				index = 0;
			} else {
				// "MiniGoal3" gives 3; any other name that leaves non-digits makes int.Parse throw
				// a FormatException.
				index = int.Parse(gameObject.name.Replace("MiniGoal", string.Empty));
			}
			
			panelIcon = transform.FindChild("PanelIcon").GetComponent<tk2dSprite>();
			avatarIcon = transform.FindChild("PanelIcon").FindChild("AvatarIcon").GetComponent<tk2dSprite>();
			description = transform.FindChild("TextMessage").GetComponent<tk2dTextMesh>();
			checklistScore = transform.FindChild("PanelIcon").FindChild("Checklist").GetComponent<tk2dSprite>();
			checklistScore.gameObject.SetActive(false);
			starScore = transform.FindChild("Star").GetComponent<tk2dSprite>();
			starScore.gameObject.SetActive(false);
			init = true;
		}
	}
	
	public void ReloadData(PuzzleRule rule, bool isSuccess) {
		Init();
		if(isSuccess) {
			panelIcon.SetSprite("ICON_Goals_BASE-color");
		} else {
			panelIcon.SetSprite("ICON_Goals_BASE-bw");
		}
		
		// The sprite name comes from the enum member's name, so each mode needs a sprite named
		// after it.
		avatarIcon.SetSprite("ICON_Goals_" + rule.mode.ToString());
		description.text = rule.description;
		
		if(rule.isMainGoals) {
			checklistScore.gameObject.SetActive(true);
			if(isSuccess) {
				checklistScore.SetSprite("ICON_Goals_Result_Checkmark");
			} else {
				checklistScore.SetSprite("ICON_Goals_Result_Cross");
			}
			starScore.gameObject.SetActive(false);
		} else {
			starScore.gameObject.SetActive(true);
			if(isSuccess) {
				starScore.SetSprite("ICON_Goals_Result_star-full");
			} else {
				starScore.SetSprite("ICON_Goals_Result_star-empty");
			}
			checklistScore.gameObject.SetActive(false);
		}
	}
}
