/*
 * Shows a scrolling list of enabled heroes by recycling a fixed pool of row objects instead of
 * creating one row per entry. Init builds the pool once and then loads the data. LoadData is also
 * reached through the AttackerListLoadData notification; it rebuilds allItems from the hero
 * collection, keeps only heroes with an enabled current record, sorts them, and shows a fallback
 * label when none remain. UpdateListGraphics runs on every scroll and after each reload. It maps
 * the scroll position to a contiguous index window and moves rows between cachedContentItems and
 * unusedContentItems so that only that window is filled and active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AttackerNaitopediaData : AbstractListData
{
		public tk2dUILayout prefabItem;
		
		/// <summary>
		/// Height of one prefab row in its own units; rows placed by CustomizeListObject are spaced
		/// by this times scalaFactor.
		/// </summary>
		private float itemStride;
		private tk2dTextMesh naLabel;
	
		public tk2dUIScrollableArea scrollableArea;
	
		private int maxVisibleItems;
		private bool init = false;
		public float scalaFactor = 2.2f;
	
		private List<HeroBuyData> allItems = new List<HeroBuyData> ();
		/// <summary>
		/// Active rows in item-index order, covering indices firstCachedItem up to firstCachedItem
		/// plus Count; firstCachedItem is -1 whenever this list is empty.
		/// </summary>
		private List<Transform> cachedContentItems = new List<Transform> ();
		/// <summary>
		/// Inactive rows ready for reuse; rows only move between this list and the cached one, so
		/// with maxVisibleItems rows in total the window never needs more than the pool holds.
		/// </summary>
		private List<Transform> unusedContentItems = new List<Transform> ();
		private int firstCachedItem = -1;
	
		private void OnEnable ()
		{
				// Subscribed only while enabled and removed in OnDisable, so re-enabling never
				// adds a second handler.
				scrollableArea.OnScroll += OnScroll;
		}

		private void OnDisable ()
		{
				scrollableArea.OnScroll -= OnScroll;
		}

		private void Awake ()
		{
				// The notification name matches the private method below, which reloads the list.
				NotificationCenter.DefaultCenter ().AddObserver (gameObject, "AttackerListLoadData");
		}
	
		public void Init ()
		{
				if (!init) {
						init = true;
						itemStride = prefabItem.GetMaxBounds ().y - prefabItem.GetMinBounds ().y;
						// The extra row covers partly visible rows at the edges; e.g. visible
						// length 10, stride 1 and factor 2.2 give ceil(4.55) + 1 = 6 rows.
						maxVisibleItems = Mathf.CeilToInt (scrollableArea.VisibleAreaLength / (itemStride * scalaFactor)) + 1;
						// Requires a child named NALabel with a text mesh; LoadData shows it when
						// the filtered list is empty.
						naLabel = transform.FindChild ("NALabel").GetComponent<tk2dTextMesh> ();

						float itemOffset = 0f;
						for (var i = 0; i < maxVisibleItems; i++) {
								tk2dUILayout item = (tk2dUILayout)Instantiate (prefabItem);
								item.transform.parent = scrollableArea.contentContainer.transform;
								item.transform.localPosition = new Vector3 (0, -itemOffset, 0);

								// Placeholder data only lets Setup run; real content arrives
								// through ReloadData when a row enters the window.
								SlotAttackerData data = new SlotAttackerData (Slot_TilesType.None, false, -1, null);
								AttackerNaitopediaPanel panel = item.GetComponent<AttackerNaitopediaPanel> ();
								panel.Setup (data);

								DoSetActive (item.transform, false);
								unusedContentItems.Add (item.transform);
								itemOffset += itemStride;
						}
				}
				// Runs on every call, while the pool is built only the first time.
				LoadData ();
		}

		private void AttackerListLoadData ()
		{
				LoadData ();
		}

		private void CustomizeListObject (Transform contentRoot, int itemId)
		{
				AttackerNaitopediaPanel panel = contentRoot.GetComponent<AttackerNaitopediaPanel> ();
				panel.ReloadData (allItems [itemId]);
				// Rows sit one scaled stride apart, so item 3 with stride 1 and factor 2.2 lands
				// at y = -6.6.
				contentRoot.localPosition = new Vector3 (0, -(itemId * (itemStride * scalaFactor)), 0);
									
		}
	
		public void LoadData (string filter = "")
		{
		
				// Emptying the list and redrawing shrinks the content to zero, which returns every
				// active row to the pool before the new set is indexed.
				if ((allItems != null) && (allItems.Count > 0)) {
						allItems.Clear ();
						UpdateListGraphics ();
				}
		
				if (filter == string.Empty) {
						allItems.AddRange (DataBuyCollections.getInstance ().getListHerosByGroup ("ALL"));
				} else {
						allItems.AddRange (DataBuyCollections.getInstance ().getListHerosByGroup (filter));
				}

				// Replaces allItems with the new filtered list rather than filtering in place.
				allItems = filterItemBasedOnCurrentHero ();
				if (allItems.Count == 0) {
						naLabel.gameObject.SetActive (true);
				} else {
						naLabel.gameObject.SetActive (false);
						// Uses the default comparer of HeroBuyData, so that type must define its
						// own ordering.
						allItems.Sort ();
						UpdateListGraphics ();
				}
		}

		private List<HeroBuyData> filterItemBasedOnCurrentHero ()
		{
				List<HeroBuyData> querry = new List<HeroBuyData> ();
				foreach (HeroBuyData item in allItems) {
						// Heroes without a current record are dropped; for the rest the record is
						// attached to the shared item, a change any other holder of that object
						// also sees.
						CurrentDataHero currentData = SettingCollections.getInstance ().getCurrentHero (item.RefSprite);
						if (currentData != null) {
								item.currentData = currentData;
								if (item.CurrentHero.enableHero) {
										querry.Add (item);
								}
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
				// Value is the scroll fraction; multiplying it by the scrollable range gives the
				// offset in content units, and dividing by one scaled row gives the first index,
				// e.g. 5 / 2.2 floors to 2.
				float scrolled = scrollableArea.Value * (scrollableArea.ContentLength - scrollableArea.VisibleAreaLength);
				int newFirstItemToCache = Mathf.FloorToInt (scrolled / (itemStride * scalaFactor));
				float contentLength = allItems.Count * (itemStride * scalaFactor);
				// When the computed length differs from the area's, the length is replaced and
				// Value is recomputed from the old offset so the view keeps its position.
				if (!Mathf.Approximately (contentLength, scrollableArea.ContentLength)) {
						// Content shorter than the view cannot scroll, so the view returns to the
						// top and every row is released to be refilled from index 0.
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
								scrollableArea.Value = scrolled / (scrollableArea.ContentLength - scrollableArea.VisibleAreaLength);
						}
				}

				// Clamped to the item count so the window never indexes past the end of allItems.
				int newLastItemToCache = Mathf.Min (newFirstItemToCache + maxVisibleItems, allItems.Count);

				// Destroy all data below the new first item to cache.
				while (firstCachedItem >= 0 && firstCachedItem < newFirstItemToCache) {
						// Each removed front row advances the window start; the reset to -1 below
						// ends the loop once nothing is cached.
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
						// Example: with start 2, 6 pool rows and 5 items, indices 2 to 4 are
						// filled from the front of the pool.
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
								// The index is computed before Add, so it names the item just past
								// the current window end.
								CustomizeListObject (item, firstCachedItem + cachedContentItems.Count);
								cachedContentItems.Add (item);
								DoSetActive (item, true);
						}
				}
		}
}
