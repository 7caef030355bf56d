/*
 * Shows one daily reward slot and grants it. Setup must run first: it finds the child text and
 * sprites by name, stores the DailyObject, shows the "_bw" icon variant and hides the check mark.
 * EnableReward switches to the icon name without "_bw" and shows the check mark. GetReward plays a
 * sound and pays out. Coins and gems go out as a TransactionPurchase notification, and items are
 * added to the stored quantity in SettingCollections. It then calls EnableReward and punches the
 * check mark.
 */
using UnityEngine;

public class DailyPanel : MonoBehaviour
{
	private tk2dTextMesh txtDay;
	private tk2dSprite checkList;
	private tk2dSprite rewardIcon;
	private tk2dTextMesh txtDescription;
	
	public tk2dSpriteCollectionData slotCurrencyData;
	public tk2dSpriteCollectionData slotItemData;
	
	private DailyObject valueDaily;
	
	public Vector2 tweenScale = new Vector2 ( 0.3f, 0.3f);
	public  float tweenTime = 1f;
	public LeanTweenType tweenType = LeanTweenType.punch;
	
	/// <summary>
	/// Currency icons are drawn at scale 6 and item icons at scale 3; the scale is reapplied after
	/// every SetSprite.
	/// </summary>
	Vector3 fixScaleCoinGems = new Vector3(6f,6f,0.1f);
	Vector3 fixScaleItem = new Vector3(3f,3f,0.1f);
	
	public void Setup(DailyObject pParam){
		txtDay = this.transform.FindChild("txtDay").gameObject.GetComponent<tk2dTextMesh>();
		checkList = this.transform.FindChild("CheckList").gameObject.GetComponent<tk2dSprite>();
		rewardIcon = this.transform.FindChild("RewardIcon").gameObject.GetComponent<tk2dSprite>();
		txtDescription = this.transform.FindChild("TxtDesc").gameObject.GetComponent<tk2dTextMesh>();
		valueDaily = pParam;
		// Reward types other than COINS, GEMS and ITEM leave the icon's collection and sprite
		// unchanged.
		if(valueDaily.AttributeReward == General_Type.COINS){
			rewardIcon.Collection = slotCurrencyData;
			rewardIcon.SetSprite("ICON_CURRENCY_Coins1_bw");
			rewardIcon.scale = fixScaleCoinGems;
		}else if(valueDaily.AttributeReward == General_Type.GEMS){
			rewardIcon.Collection = slotCurrencyData;
			rewardIcon.SetSprite("ICON_CURRENCY_Gems1_bw");
			rewardIcon.scale = fixScaleCoinGems;
		}else if(valueDaily.AttributeReward == General_Type.ITEM){
			rewardIcon.Collection = slotItemData;
			ItemBuyData itemBuyData = DataBuyCollections.getInstance().getItemBuyDataById(valueDaily.IdItem);
			// Item icons are named from the item's Avatar; an Avatar of "Bomb" gives
			// "SLOT_ITEM_Bomb_bw".
			rewardIcon.SetSprite("SLOT_ITEM_"+itemBuyData.Avatar+"_bw");
			rewardIcon.scale = fixScaleItem;
		}
		txtDay.text = pParam.Key;

		checkList.gameObject.SetActive(false);
		txtDescription.text = "Get "+valueDaily.ValueReward;
	}
	
	public void EnableReward(){
		checkList.gameObject.SetActive(true);
		if(valueDaily.AttributeReward == General_Type.COINS){
			rewardIcon.SetSprite("ICON_CURRENCY_Coins1");
			rewardIcon.scale = fixScaleCoinGems;
		}else if(valueDaily.AttributeReward == General_Type.GEMS){
			rewardIcon.SetSprite("ICON_CURRENCY_Gems1");
			rewardIcon.scale = fixScaleCoinGems;
		}else if(valueDaily.AttributeReward == General_Type.ITEM){
			ItemBuyData itemBuyData = DataBuyCollections.getInstance().getItemBuyDataById(valueDaily.IdItem);
			rewardIcon.SetSprite("SLOT_ITEM_"+itemBuyData.Avatar);
			rewardIcon.scale = fixScaleItem;
		}
		txtDay.text = valueDaily.Key;
		txtDescription.text = "Get "+valueDaily.ValueReward;	
	}
	
	public void GetReward(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.BUY_SUCCESS);	
		if(valueDaily.AttributeReward == General_Type.COINS){
			NotificationCenter.DefaultCenter().PostNotification(this.gameObject,"TransactionPurchase",new CurrentDataTransactions(Currency.Coins,false,valueDaily.ValueReward,System.DateTime.Now));
		}else if(valueDaily.AttributeReward == General_Type.GEMS){
			NotificationCenter.DefaultCenter().PostNotification(this.gameObject,"TransactionPurchase",new CurrentDataTransactions(Currency.Gems,false,valueDaily.ValueReward,System.DateTime.Now));
		}else if(valueDaily.AttributeReward == General_Type.ITEM){
			CurrentDataItem tmp = SettingCollections.getInstance().getCurrentItem(valueDaily.IdItem) ;
			int newValue = valueDaily.ValueReward;
			// An owned item is replaced by a record holding the old quantity plus the reward, so 3
			// owned plus 2 gives 5. Otherwise a new record holds just the reward. Both are saved
			// under "Item_" plus the id.
			if(tmp != null){
				tmp = new CurrentDataItem(valueDaily.IdItem,tmp.Quantity+(newValue));
				SettingCollections.getInstance().AddResultData("Item_"+valueDaily.IdItem,tmp ,null);
			}else{
				tmp = new CurrentDataItem(valueDaily.IdItem,newValue);
				SettingCollections.getInstance().AddResultData("Item_"+valueDaily.IdItem,tmp , null);
			}
		}
		this.EnableReward();
		
		// setUseEstimatedTime runs the tween on real time, so it still plays while Time.timeScale
		// is zero.
		LeanTween.scale(checkList.gameObject,tweenScale, tweenTime).setEase(tweenType).setUseEstimatedTime(true);
	}
}
