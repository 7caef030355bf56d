/*
 * Fills one attacker row: Setup caches its icon and title children, ReloadData shows a hero's
 * sprite and lowercased title, and a click looks up that hero's creature entry and posts it for
 * the description view.
 */
using UnityEngine;

public class AttackerNaitopediaPanel : MonoBehaviour
{
		HeroBuyData slotData;
		tk2dSprite icon;
		tk2dTextMesh titleItem;

		public void Setup (SlotAttackerData pData)
		{
				icon = transform.FindChild ("Icon").GetComponent<tk2dSprite> ();
				titleItem = transform.FindChild ("TitleItem").GetComponent<tk2dTextMesh> ();

				transform.localScale = Vector3.one;
		}

		public void ReloadData (HeroBuyData pData)
		{
				// Setup must run first, since the icon and title fields are only set there.
				slotData = pData;
				icon.SetSprite ("SLOT_ATTACKER_" + slotData.Avatar);
				icon.Build ();

				titleItem.text = slotData.Title.ToLower ();
		}

		private void OnClickPanel ()
		{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.CLICK);
				// RefSprite must be numeric text, or int.Parse throws.
				NaitoObject heroNaito = ParseXMLCollections.getInstance (XML_Type.CREATURE).getHeroObjectById (int.Parse (slotData.RefSprite), Char_ObjectCharacterType.Creature);
				NotificationCenter.DefaultCenter ().PostNotification (gameObject, "LoadDescriptionNaitopedia", heroNaito);
		}
}
