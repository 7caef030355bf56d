/*
 * Shows one row of the monster list. Setup caches the icon and title children. ReloadData looks up
 * the creature definition by the row's Id and shows its avatar sprite and lower-cased name. A
 * click posts that definition under "LoadDescriptionNaitopedia".
 */
using UnityEngine;

public class MonsterNaitopediaPanel : MonoBehaviour {

	CurrentDataMonster currentMonster;
	NaitoObject currentObject;

	private tk2dSprite icon;
	private tk2dTextMesh titleItem;

	public void Setup()
	{
		icon = transform.FindChild("Icon").GetComponent<tk2dSprite>();
		titleItem = transform.FindChild("TitleItem").GetComponent<tk2dTextMesh>();
		transform.localScale = Vector3.one;
	}
	
	public void ReloadData(CurrentDataMonster pData)
	{
		currentMonster = pData;
		// Id is a string, so int.Parse throws unless it holds an integer.
		currentObject = ParseXMLCollections.getInstance(XML_Type.CREATURE).getMonsterObjectById(int.Parse(currentMonster.Id), Char_ObjectCharacterType.Creature);
		icon.SetSprite("SLOT_MONSTER_" + currentObject.Avatar);
		icon.Build();
		titleItem.text = currentObject.Avatar.ToLower();
	}
	
	private void OnClickPanel()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		NaitoObject pData = currentObject;
		NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "LoadDescriptionNaitopedia", pData);
	}
}
