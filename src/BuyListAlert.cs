/*
 * Shop alert listing coin or gem packs. SetupAlert counts the BuyList children, binds each to a
 * child named BuyList1, BuyList2 and so on, and wires the close button. ShowBuyList sets the
 * title, loads the pack data for the chosen currency into those rows in order and shows the alert.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuyListAlert : AbstractAlertMessage {
	GameObject closeButton;

	CurrencyBuyData buyData;
	private tk2dTextMesh titleImage;
	
	public override Alert_MessageType MessageType {
		get {
			return Alert_MessageType.BUYLIST;
		}
	}

	private BuyList[] buyCurrencyList;


	protected override void SetupAlert() {

		closeButton = transform.FindChild ("CloseButton").gameObject;

		AddCloseEventToObject (closeButton.GetComponent<tk2dUIItem> ());

		titleImage = transform.FindChild ("TitleImage").GetComponent<tk2dTextMesh> ();

		// The array size is the count of BuyList components anywhere under this object, so the
		// child names must run from BuyList1 with no gaps.
		buyCurrencyList = new BuyList[transform.GetComponentsInChildren<BuyList> ().Length];
		for ( int i=0; i< buyCurrencyList.Length; i++) {
			buyCurrencyList [i] = transform.FindChild ("BuyList"+(i+1)).GetComponent<BuyList> ();
			buyCurrencyList [i].Init (this);
		}
	}

	/** Show Buy List and fill the data form **/
	public void ShowBuyList(BuyList_Type pType, GameObject target = null, string closeEvent = "")
	{
		if (!IsShow) {
			CurrencyBuyData[] datas;
			
			// Any type other than BUYCOINS is treated as the gem shop.
			if(pType == BuyList_Type.BUYCOINS) {
				titleImage.text = "COIN SHOP";
				datas = DataBuyCollections.getInstance().ALLCoins().ToArray();
			}
			else {
				titleImage.text = "GEM SHOP";
				datas = DataBuyCollections.getInstance().ALLGems().ToArray();
			}

			// Without a target, the close button is reset to the default hide, replacing any
			// custom routing set by an earlier call.
			if(!target) {
				AddCloseEventToObject (closeButton.GetComponent<tk2dUIItem> ());
			}
			else {
				closeButton.GetComponent<tk2dUIItem>().sendMessageTarget = target;
				closeButton.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = closeEvent;
			}

			// Row i receives data entry i and the 1-based index i + 1, so the data list needs at
			// least as many entries as there are rows.
			for ( int i=0; i< buyCurrencyList.Length; i++) {
				buyCurrencyList [i].ReloadData (datas[i], i+1);
			}
			ShowMe ();
		}
	}
}
