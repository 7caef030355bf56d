/*
 * Shows one entry of the encyclopedia grid. Setup caches the avatar, tag text and click item once.
 * RefreshData shows a definition or a placeholder. A click plays the entry's sound and posts the
 * definition under "LoadDescriptionNaitopedia".
 */
using UnityEngine;

public class SlotNaitopedia : MonoBehaviour {

	private tk2dSprite slotAvatar;
	public tk2dSprite SlotAvatar
	{
		get{return slotAvatar;}
	}
	
	private tk2dUIItem uiItem;
	private tk2dTextMesh TagText;
	
	NaitoObject data;
	
	bool init;
	
	public void Setup() 
	{
		if (!init) {
				slotAvatar = this.transform.FindChild ("Avatar").GetComponent<tk2dSprite> ();
				TagText = this.transform.FindChild ("Tag").GetComponent<tk2dTextMesh> ();
				uiItem = this.transform.GetComponent<tk2dUIItem> ();
				init = true;
		}
	}
	
	public void EnableClick()
	{
	    this.GetComponent<Collider2D>().enabled = true;
	}
	
	public void DisableClick()
	{
	    this.GetComponent<Collider2D>().enabled = false;
	}

	public void RefreshData(NaitoObject pParam, bool active) 
	{	
		data = pParam;
		// With null it shows the unknown avatar and disables clicking, and the tag text keeps its
		// last value.
		if (pParam == null) {
			slotAvatar.SetSprite ("SLOT_UNKNOWN_AVATAR");
			slotAvatar.color = Color.white;
			uiItem.enabled = false;
		} else {
				if (data.Type == Char_PlayerType.Enemy) {
						slotAvatar.SetSprite ("SLOT_MONSTER_" + pParam.Avatar);
				} else {
						slotAvatar.SetSprite ("SLOT_ATTACKER_" + pParam.Avatar);
				}
				// Entries that are not active are drawn black and cannot be clicked.
				if (active) {
						slotAvatar.color = Color.white;
				} else {
						slotAvatar.color = Color.black;
				}
				uiItem.enabled = active;

				if(pParam.NaitopediaTag != null && pParam.NaitopediaTag != string.Empty) {
					TagText.text = pParam.NaitopediaTag;
				} else { TagText.text = string.Empty; }
		}
		
		slotAvatar.Build ();
	}
	
	public void OnAvatarClick() 
	{
		PlayFx pFX;
		if (data.Type == Char_PlayerType.Enemy) {
				// The sound name is built from the upper-cased avatar, with "ATTACK_MONSTER_" for
				// enemies and "ATTACK_HERO_" otherwise.
				pFX = ZenvirixTools.ConvertStringToPlayFx ("ATTACK_MONSTER_" + data.Avatar.ToUpper ());
		} else {
				pFX = ZenvirixTools.ConvertStringToPlayFx ("ATTACK_HERO_" + data.Avatar.ToUpper ());
		}
		
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(pFX);
		NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "LoadDescriptionNaitopedia", data);
	}
}
