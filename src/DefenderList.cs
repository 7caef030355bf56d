/*
 * Shows defenders in a recycled scrolling list and handles unlocking and upgrading one of them.
 * DefenderDataPanel handles a buy press by unlocking a locked defender for gems or upgrading an
 * unlocked one for coins, each after a balance check and a confirmation alert. The callback name
 * passed to that alert matches UnlockDefender or UpgradeDefender, which store a new defender
 * record, refresh the row and post achievement processing. DefenderListData lists every defender
 * that has a current record, sorted, and moves a fixed pool of rows through an index window as the
 * list scrolls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DefenderDataPanel : AbstractDataPanel
{
		private void ShowHelp ()
		{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.CLICK);
				ZenvirixNaitoManager.Instance.eventManager.UpgradeAlert.ShowStatusWindowDefender (SlotDefender);
		}

		public SlotDefenderData SlotDefender {
				// Casts the base slot data, so the panel must have been set up with a
				// SlotDefenderData.
				get{ return (SlotDefenderData)slotData;}
		}

		protected override void OnBuyAction (AbstractDataPanel data)
		{
				// Locked defenders cost gems to unlock; unlocked ones cost coins to level up.
				if (slotData.AttributeLocked) {
						if (ZenvirixNaitoManager.Instance.dataManager.CurrentGems < slotData.BuyData.UnlockPrice) {
								ZenvirixNaitoManager.Instance.eventManager.NotEnoughAlert.ShowAlertNotEnough (Attribute_Type.GEMS);
						} else {

								string pDescription = "Unlock \"" + SlotDefender.DefenderData.Title + "\"";
								// The last argument names UnlockDefender, the method a confirmed
								// unlock runs.
								ZenvirixNaitoManager.Instance.eventManager.BuyWarningAlert.ShowBuyWarning (SlotDefender.DefenderData, Currency.Gems, pDescription, gameObject, "UnlockDefender");
						}
				} else {
						if (ZenvirixNaitoManager.Instance.dataManager.CurrentCoins < ((DefenderBuyData)slotData.BuyData).UpgradePrice) {
								ZenvirixNaitoManager.Instance.eventManager.NotEnoughAlert.ShowAlertNotEnough (Attribute_Type.COINS);
						} else {
								// Passes the name of UpgradeDefender as the callback for a
								// confirmed upgrade.
								ZenvirixNaitoManager.Instance.eventManager.UpgradeAlert.ShowUpgradeWindow (false, SlotDefender, gameObject, "UpgradeDefender", string.Empty);
						}
				}
		}

		/// <summary>
		/// Left empty: defender rows have no equip step.
		/// </summary>
		protected override void OnEquipAction (AbstractDataPanel data)
		{
		}

		private void UnlockDefender ()
		{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.BUY_SUCCESS);

				// The unlock price is posted as a gem transaction before the record is written.
				NotificationCenter.DefaultCenter ().PostNotification (gameObject, "TransactionPurchase", new CurrentDataTransactions (Currency.Gems, true, ((DefenderBuyData)slotData.BuyData).UnlockPrice, System.DateTime.Now));		
		
				// A newly unlocked defender starts at level 1.
				CurrentDataDefender data = new CurrentDataDefender (SlotDefender.DefenderData.RefSprite, 1);
				data.IsLocked = false;
				// Stored under "Defender_" plus RefSprite, the same key that UpgradeDefender later
				// overwrites.
				SettingCollections.getInstance ().AddResultData<CurrentDataDefender> ("Defender_" + SlotDefender.DefenderData.RefSprite, data);
				SlotDefender.DefenderData.CurrentDefender = data;
				Refresh ();
				AvatarMarking ();
				// Posted only after the record is stored and the row refreshed.
				NotificationCenter.DefaultCenter ().PostNotification (gameObject, "ProcessAchievement");
				ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();
		}

		private void UpgradeDefender ()
		{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.BUY_SUCCESS);

				NotificationCenter.DefaultCenter ().PostNotification (gameObject, "TransactionPurchase", new CurrentDataTransactions (Currency.Coins, true, ((DefenderBuyData)slotData.BuyData).UpgradePrice, System.DateTime.Now));
				// Requires an existing record, which the unlock step creates.
				CurrentDataDefender data = SettingCollections.getInstance ().getCurrentDefender (SlotDefender.DefenderData.RefSprite);
				// Builds a new record one level higher, e.g. level 3 becomes 4, instead of
				// changing the stored one.
				data = new CurrentDataDefender (data.Id, data.CurrentLevel + 1);
				data.IsLocked = false;
				SettingCollections.getInstance ().AddResultData<CurrentDataDefender> ("Defender_" + SlotDefender.DefenderData.RefSprite, data);

				// Also set on the shared buy data, so later reads of this defender see the new
				// level.
				SlotDefender.DefenderData.CurrentDefender = data;
				Refresh ();
				AvatarMarking ();
				NotificationCenter.DefaultCenter ().PostNotification (gameObject, "ProcessAchievement");
				ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();
		}

		protected override void specificRefresh ()
		{
				// Level 10 and above counts as the cap: no button is shown and the price reads as
				// a dash.
				if (SlotDefender.Level >= 10) {
						showButton (Buy_Type.NONE, string.Empty, string.Empty);
						buyValuePriceText.text = "-";
				} else if (slotData.AttributeLocked) {
						showButton (Buy_Type.BUTTON_UNLOCK, "Unlock", string.Empty);
						unlockValuePriceText.text = SlotDefender.DefenderData.UnlockPrice.ToString ();
				} else {
						showButton (Buy_Type.BUTTON_BUY, string.Empty, string.Empty);
						buyValuePriceText.text = SlotDefender.DefenderData.UpgradePrice.ToString ();
				}

				// The caret code before the level is an inline formatting tag, like those in the
				// shop rows.
				titleText.text = SlotDefender.DefenderData.Title + " ^cf00f[LVL " + SlotDefender.Level + "]";
		}

		protected override void SpecificSetup ()
		{			
		}
}

public class DefenderListData : AbstractListData
{
		public tk2dUILayout prefabItem;
		/// <summary>
		/// Row spacing before scaling; Init sets it to a fixed value instead of measuring the
		/// prefab.
		/// </summary>
		private float itemStride;
	
		public tk2dUIScrollableArea scrollableArea;
	
		private int maxVisibleItems;
		private bool init = false;
		public float scalaFactor = 2.2f;
	
		private List<DefenderBuyData> allItems = new List<DefenderBuyData> ();
		/// <summary>
		/// Active rows in item-index order, starting at firstCachedItem; -1 marks an empty cache.
		/// </summary>
		private List<Transform> cachedContentItems = new List<Transform> ();
		/// <summary>
		/// Inactive pool rows; rows only move between the two lists, so the window never needs more
		/// rows than the pool holds.
		/// </summary>
		private List<Transform> unusedContentItems = new List<Transform> ();
		private int firstCachedItem = -1;
	
		private void OnEnable ()
		{
				// Paired with OnDisable, so the handler is attached only once while the list is
				// enabled.
				scrollableArea.OnScroll += OnScroll;
		}
	
		private void OnDisable ()
		{
				scrollableArea.OnScroll -= OnScroll;
		}

		private void Awake ()
		{
				// The notification name matches the private reload method below.
				NotificationCenter.DefaultCenter ().AddObserver (gameObject, "DefenderListLoadData");
		}
	
		public void Init ()
		{
				if (!init) {
						init = true;

						itemStride = 3.05f;
						// scalaFactor is not part of this count, e.g. visible length 10 gives
						// ceil(3.28) + 1 = 5 rows.
						maxVisibleItems = Mathf.CeilToInt (scrollableArea.VisibleAreaLength / itemStride) + 1;

						float itemOffset = 0f;

						for (var i = 0; i < maxVisibleItems; i++) {
								tk2dUILayout item = (tk2dUILayout)Instantiate (prefabItem);
								item.transform.parent = scrollableArea.contentContainer.transform;
								item.transform.localPosition = new Vector3 (0, -itemOffset, 0);
								// Rows are scaled here, while CustomizeListObject spaces them by
								// stride times scalaFactor.
								item.transform.localScale = new Vector3 (scalaFactor, scalaFactor, 0.1f);

								// Placeholder data only lets Setup run; ReloadData fills real
								// content later.
								SlotDefenderData data = new SlotDefenderData (false, null);
								DefenderDataPanel panel = item.GetComponent<DefenderDataPanel> ();
								panel.Setup (data);

								DoSetActive (item.transform, false);
								unusedContentItems.Add (item.transform);
								itemOffset += itemStride;
						}
				}
				// Reloads on every call, while the pool is built only once.
				LoadData ();
		}

		private void DefenderListLoadData ()
		{
				LoadData ();
		}
	
		private void CustomizeListObject (Transform contentRoot, int itemId)
		{
				DefenderDataPanel panel = contentRoot.GetComponent<DefenderDataPanel> ();
				panel.ReloadData (allItems [itemId]);
				// Example: item 2 sits at -(2 * 3.05 * 2.2) = -13.42.
				contentRoot.localPosition = new Vector3 (0, -(itemId * (itemStride * scalaFactor)), 0);
		}
	
		public void LoadData (string filter = "")
		{
				// Clearing and redrawing first returns every active row to the pool before the
				// list is rebuilt.
				if ((allItems != null) && (allItems.Count > 0)) {
						allItems.Clear ();
						UpdateListGraphics ();
				}

				if (filter == string.Empty) {
						allItems.AddRange (DataBuyCollections.getInstance ().getListDefendersByGroup ("ALL"));
				} else {
						allItems.AddRange (DataBuyCollections.getInstance ().getListDefendersByGroup (filter));
				}

				allItems = filterItemBasedOnCurrentDefender ();
				// Uses the default comparer of DefenderBuyData; an empty result just leaves all
				// rows released, with no fallback label.
				allItems.Sort ();
				UpdateListGraphics ();
		}

		private List<DefenderBuyData> filterItemBasedOnCurrentDefender ()
		{
				List<DefenderBuyData> querry = new List<DefenderBuyData> ();
				foreach (DefenderBuyData item in allItems) {
						// Only defenders with a current record are kept, and that record is
						// attached to the shared item.
						CurrentDataDefender currentData = SettingCollections.getInstance ().getCurrentDefender (item.RefSprite);
						if (currentData != null) {
								item.currentData = currentData;
								querry.Add (item);
						}
				}

				return querry;
		}

		private void OnScroll (tk2dUIScrollableArea scrollableArea)
		{
				UpdateListGraphics ();
		}
	
		private void UpdateListGraphics ()
		{
				// Converts the scroll fraction into an offset in content units; dividing by one
				// scaled row gives the first index, e.g. 10 / 6.71 floors to 1.
				float scrolled = scrollableArea.Value * (scrollableArea.ContentLength - scrollableArea.VisibleAreaLength);
				int newFirstItemToCache = Mathf.FloorToInt (scrolled / (itemStride * scalaFactor));
				float contentLength = allItems.Count * (itemStride * scalaFactor);
				if (!Mathf.Approximately (contentLength, scrollableArea.ContentLength)) {
						// Content shorter than the view cannot scroll, so the view returns to the
						// top and every row is released.
						if (contentLength < scrollableArea.VisibleAreaLength) {
								scrollableArea.Value = 0;
								for (int i = 0; i < cachedContentItems.Count; ++i) {
										DoSetActive (cachedContentItems [i], false);
										unusedContentItems.Add (cachedContentItems [i]);
								}
								cachedContentItems.Clear ();
								firstCachedItem = -1;
								newFirstItemToCache = 0;
						}

						scrollableArea.ContentLength = contentLength;
						if (scrollableArea.ContentLength > 0) {
								// Rescales Value so that the old offset is kept under the new
								// content length.
								scrollableArea.Value = scrolled / (scrollableArea.ContentLength - scrollableArea.VisibleAreaLength);
						}
				}

				// Clamped so the window never reaches past the last item.
				int newLastItemToCache = Mathf.Min (newFirstItemToCache + maxVisibleItems, allItems.Count);
			
				// Destroy all data below the new first item to cache.
				while (firstCachedItem >= 0 && firstCachedItem < newFirstItemToCache) {
						++firstCachedItem;
						DoSetActive (cachedContentItems [0], false);
						unusedContentItems.Add (cachedContentItems [0]);
						cachedContentItems.RemoveAt (0);
						if (cachedContentItems.Count == 0) {
								firstCachedItem = -1;
						}
				}

				// Destroy all data past the last new item to cache.
				while (firstCachedItem >= 0 && firstCachedItem + cachedContentItems.Count > newLastItemToCache) {
						DoSetActive (cachedContentItems [cachedContentItems.Count - 1], false);
						unusedContentItems.Add (cachedContentItems [cachedContentItems.Count - 1]);
						cachedContentItems.RemoveAt (cachedContentItems.Count - 1);
						if (cachedContentItems.Count == 0) {
								firstCachedItem = -1;
						}
				}

				// The cache might now be empty, so just add everything in the new range.
				if (firstCachedItem < 0) {
						// Example: start 4 with 5 pool rows and 20 items fills indices 4 to 8 from
						// the front of the pool.
						firstCachedItem = newFirstItemToCache;
						for (int i = firstCachedItem, end = Mathf.Min (firstCachedItem + maxVisibleItems, allItems.Count); i < end; ++i) {
								Transform item = unusedContentItems [0];
								cachedContentItems.Add (item);
								unusedContentItems.RemoveAt (0);
								CustomizeListObject (item, i);
								DoSetActive (item, true);
						}
				} else {
						// Insert cached items below the first cached item.
						while (firstCachedItem > newFirstItemToCache) {
								--firstCachedItem;
								Transform item = unusedContentItems [0];
								unusedContentItems.RemoveAt (0);
								// Inserting at the front keeps the cached list in item-index
								// order.
								cachedContentItems.Insert (0, item);
								CustomizeListObject (item, firstCachedItem);
								DoSetActive (item, true);
						}

						// Insert cached items past the last cached item.
						while (firstCachedItem + cachedContentItems.Count < newLastItemToCache) {
								Transform item = unusedContentItems [0];
								unusedContentItems.RemoveAt (0);
								// The index is taken before Add, so it is the item just past the
								// current window end.
								CustomizeListObject (item, firstCachedItem + cachedContentItems.Count);
								cachedContentItems.Add (item);
								DoSetActive (item, true);
						}
				}
		}
}
