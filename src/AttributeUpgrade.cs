/*
 * Shows one stat row comparing a current value with a proposed one. Init caches the child labels
 * and icons by name and must run before RefreshData, which shows, recolours or hides the row.
 */
using UnityEngine;

public class AttributeUpgrade : MonoBehaviour 
{
	private tk2dTextMesh fromValue;
	private tk2dTextMesh toValue;
	private tk2dSprite icon;
	private tk2dSprite arrowIcon;
	
	public void Init()
	{
		fromValue = transform.FindChild ("LabelFromText").GetComponent<tk2dTextMesh> ();
		toValue = transform.FindChild ("LabelToText").GetComponent<tk2dTextMesh> ();
		icon = transform.FindChild ("Icon").GetComponent<tk2dSprite> ();
		arrowIcon = transform.FindChild ("IconTo").GetComponent<tk2dSprite> ();
	}

	public void RefreshData(float pFromVal,float pToVal, AttackAttribute_Type pType)
	{
		// When both values are zero, the whole row is hidden.
		if (pFromVal == 0 && pToVal == 0) {

			gameObject.SetActive (false);
		}
		else {
			gameObject.SetActive (true);
			// The arrow and the target value appear only when the two values differ, and tk2d
			// inline colour codes give a rise one colour and a fall another.
			if (pFromVal != pToVal) {
				toValue.gameObject.SetActive (true);
				arrowIcon.gameObject.SetActive(true);
				if (pFromVal < pToVal) {
					toValue.text = "^c0F0F"+pToVal;
				}
				else {
					toValue.text = "^cF00F"+pToVal;
				}
			}
			else {
				toValue.gameObject.SetActive (false);
				arrowIcon.gameObject.SetActive(false);
			}
			fromValue.text = string.Empty+pFromVal;
			// The sprite name is built from the enum name, so a type X uses ICON_Stat_X; Build
			// then refreshes the sprite.
			icon.SetSprite("ICON_Stat_"+pType.ToString());
			icon.Build();
		}

	}

	public void HidePanel()
	{
		gameObject.SetActive (false);
	}
}
