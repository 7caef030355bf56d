/*
 * Shows the generals the player already holds in a scrolling list that reuses a small pool of
 * GeneralDataPanel rows. Init builds the pool once and then calls LoadData, which fetches every
 * general, keeps those with a stored record and sorts them. UpdateListGraphics runs on load and on
 * each scroll event. It works out which item indices are in view, returns rows that left the view
 * to the unused pool, and fills rows that came into view through CustomizeListObject.
 * cachedContentItems holds the active rows in index order, starting at firstCachedItem, which is
 * -1 when no row is active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GeneralListData : AbstractListData{
	public tk2dUILayout prefabItem;
	/// <summary>
	/// Unscaled row spacing set in Init; row positions and scroll maths multiply it by scalaFactor.
	/// </summary>
	private float itemStride;
	public tk2dUIScrollableArea scrollableArea;
	private int maxVisibleItems;
	private bool init = false;

	public float scalaFactor = 2.2f;

	// Data
	private List<GeneralBuyData> allItems = new List<GeneralBuyData>();

	// Info about cached things    
	private List<Transform> cachedContentItems = new List<Transform>();
	private List<Transform> unusedContentItems = new List<Transform>();
	private int firstCachedItem = -1;

	/// <summary>
	/// Subscribed only while enabled, so a disabled list ignores scroll events.
	/// </summary>
	private void OnEnable() {
		scrollableArea.OnScroll += OnScroll;
	}
	
	private void OnDisable() {
		scrollableArea.OnScroll -= OnScroll;
	}

	/// <summary>
	/// The pool size is VisibleAreaLength divided by the unscaled stride, rounded up, plus one: a
	/// visible length of 30 gives ceil(9.84) + 1 = 11 rows. The init guard makes later calls skip
	/// pool building and only reload data.
	/// </summary>
	public void Init(){
		if (!init) {
			init = true;
			itemStride = 3.05f;
			maxVisibleItems = Mathf.CeilToInt (scrollableArea.VisibleAreaLength / itemStride) + 1;

			//added from ListDataContinueMode
			float currentPos = 0;
			for (int count = 0; count < maxVisibleItems; ++count) {
				tk2dUILayout item = GameObject.Instantiate (prefabItem) as tk2dUILayout;
				item.transform.parent = scrollableArea.contentContainer.transform;
				// This spacing is temporary; CustomizeListObject sets the final position before a
				// row is shown.
				item.transform.localPosition = new Vector3 (0, -currentPos, 0);
				item.transform.localScale = new Vector3(scalaFactor, scalaFactor, 0.1f);

				// Each row gets an empty SlotGeneralData so Setup can run; ReloadData later
				// supplies the real general.
				SlotGeneralData data = new SlotGeneralData();
				GeneralDataPanel panel = item.gameObject.GetComponent<GeneralDataPanel>();
				panel.Setup<SlotGeneralData>(data);

				DoSetActive(item.transform, false);
				unusedContentItems.Add(item.transform);
				currentPos += itemStride;

			}
		}

		LoadData();
	}
	/// <summary>
	/// Loads the general at itemId and places the row at itemId times the scaled stride: with 3.05
	/// × 2.2 = 6.71, item 4 sits at y = -26.84.
	/// </summary>
	private void CustomizeListObject(Transform contentRoot, int itemId) {
		GeneralDataPanel panel = contentRoot.GetComponent<GeneralDataPanel>();
		panel.ReloadData(allItems[itemId]);
		contentRoot.localPosition = new Vector3(0, -(itemId * (itemStride*scalaFactor)), 0);
	}

	public void LoadData(){
		// When data is already present, the list is emptied and redrawn first, so every active row
		// goes back to the pool before the indices change.
		if (allItems != null && allItems.Count > 0) {
			//refresh new data
			allItems.Clear ();
			UpdateListGraphics ();
		}

		allItems.AddRange (DataBuyCollections.getInstance ().ALLGeneralItems ());

		//filter items, only show some items 
		allItems = filterItemBasedOnCurrentGeneral ();
		// Sorting uses the default comparer of GeneralBuyData and runs after filtering.
		allItems.Sort();
	
		UpdateListGraphics ();
	}

	/// <summary>
	/// This will filter the item based on current item in database
	/// If you finished the game the data on result will
	/// added one by one according to slot level/upgrade specific tower/items upgrade
	/// </summary>
	/// <returns>The item and remove from allItems variable.</returns>
	private List<GeneralBuyData> filterItemBasedOnCurrentGeneral(){
		// Keeps only generals that have a stored CurrentDataGeneral and attaches that record as
		// currentData; an empty store gives an empty list.
		List<GeneralBuyData> dataBuy = new List<GeneralBuyData> ();
		foreach(GeneralBuyData sb in allItems){
			// get current item that has been upgrade
			CurrentDataGeneral cdg = SettingCollections.getInstance ().getCurrentGeneral (sb.Id);
			if (cdg != null) {
				sb.currentData = cdg;
				//add only upgrade item
				dataBuy.Add (sb);
			}
				
		}
		return dataBuy;
	}

	private void OnScroll(tk2dUIScrollableArea scrollableArea)
	{
		UpdateListGraphics();
	}
	
	private void UpdateListGraphics() {
		// Converts the normalised scroll Value into a distance; with a scaled stride of 6.71, a
		// distance of 20 makes item 2 the first visible one.
		float scrollPixels = scrollableArea.Value * (scrollableArea.ContentLength - scrollableArea.VisibleAreaLength);
		int firstVisibleItem = Mathf.FloorToInt(scrollPixels / (itemStride * scalaFactor));
		
		float contentLength = allItems.Count * (itemStride * scalaFactor);
		// The content length changes only when the item count changed. If every item fits in view,
		// scrolling resets to the top and all rows return to the pool.
		if (!Mathf.Approximately(contentLength, scrollableArea.ContentLength)) {
			if (contentLength < scrollableArea.VisibleAreaLength) {
				// If we have less items than will fit on the screen, we need to move everything up
				// so that it isn't off the bottom
				scrollableArea.Value = 0;
				
				for (int i = 0; i < cachedContentItems.Count; ++i) {
					DoSetActive(cachedContentItems[i], false);
					unusedContentItems.Add(cachedContentItems[i]);
				}
				cachedContentItems.Clear();
				firstCachedItem = -1;
				firstVisibleItem = 0;
			}
			
			scrollableArea.ContentLength = contentLength;
			if (scrollableArea.ContentLength > 0) {
				// Restores the same distance as a fraction of the new scroll range.
				scrollableArea.Value = scrollPixels / (scrollableArea.ContentLength - scrollableArea.VisibleAreaLength);
			}
		}
		
		int lastVisibleItem = Mathf.Min(firstVisibleItem + maxVisibleItems, allItems.Count);
		
		// Rows scrolled off the top leave from the front, and the next loop drops rows past the
		// last visible index from the back.
		while (firstCachedItem >= 0 && firstCachedItem < firstVisibleItem) {
			firstCachedItem++;
			DoSetActive(cachedContentItems[0], false);
			unusedContentItems.Add(cachedContentItems[0]);
			cachedContentItems.RemoveAt(0);
			if (cachedContentItems.Count == 0) {
				firstCachedItem = -1;
			}
		}
		
		while (firstCachedItem >= 0 && firstCachedItem + cachedContentItems.Count > lastVisibleItem) {
			DoSetActive(cachedContentItems[cachedContentItems.Count - 1], false);
			unusedContentItems.Add(cachedContentItems[cachedContentItems.Count - 1]);
			cachedContentItems.RemoveAt(cachedContentItems.Count - 1);
			if (cachedContentItems.Count == 0) {
				firstCachedItem = -1;
			}
		}
		
		// With no active rows, the cache is filled from the first visible index. Otherwise the
		// cache grows at the front and then at the back, taking rows from the pool. At most
		// maxVisibleItems indices are in view, so the pool holds enough rows.
		if (firstCachedItem < 0) {
			firstCachedItem = firstVisibleItem;
			int stop = Mathf.Min(firstCachedItem + maxVisibleItems, allItems.Count);
			for (int i = firstCachedItem; i < stop; ++i) {
				Transform contentRoot = unusedContentItems[0];
				cachedContentItems.Add(contentRoot);
				unusedContentItems.RemoveAt(0);
				CustomizeListObject(contentRoot, i);
				
				DoSetActive(contentRoot, true);
			}
		} else {
			while (firstCachedItem > firstVisibleItem) {
				firstCachedItem--;
				Transform contentRoot = unusedContentItems[0];
				unusedContentItems.RemoveAt(0);
				cachedContentItems.Insert(0, contentRoot);
				CustomizeListObject(contentRoot, firstCachedItem);
				DoSetActive(contentRoot, true);
			}
			
			while (firstCachedItem + cachedContentItems.Count < lastVisibleItem) {
				Transform contentRoot = unusedContentItems[0];
				unusedContentItems.RemoveAt(0);
				CustomizeListObject(contentRoot, firstCachedItem + cachedContentItems.Count);
				cachedContentItems.Add(contentRoot);
				DoSetActive(contentRoot, true);
			}
		}
	}
}
