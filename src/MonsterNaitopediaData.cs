/*
 * Shows the current monster list in a scrolling area by recycling a fixed pool of rows instead of
 * creating one object per entry. Init builds the pool once, sized from the row height, scalaFactor
 * and the visible length. LoadData then refills allItems from SettingCollections, sorts it and
 * shows or hides the empty label. UpdateListGraphics runs after each load and on every scroll. It
 * finds the entry at the top of the view, returns rows that left the window to unusedContentItems
 * and fills gaps from that pool. naLabel, itemStride and the pool are set only in Init, and both
 * of the other methods rely on them.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MonsterNaitopediaData : AbstractListData 
{
	/// <summary>
	/// Template row: its layout bounds give itemStride, and Init clones it to build the pool.
	/// </summary>
	public tk2dUILayout prefabItem;
	/// <summary>
	/// Unscaled height of one row. Every spacing and length below uses itemStride * scalaFactor
	/// instead.
	/// </summary>
	private float itemStride;

	private tk2dTextMesh naLabel;

	public tk2dUIScrollableArea scrollableArea;
	/// <summary>
	/// Pool size, fixed after Init, so at most this many entries are shown at once.
	/// </summary>
	private int maxVisibleItems;
	private List<CurrentDataMonster> allItems = new List<CurrentDataMonster>();
	/// <summary>
	/// Active rows in list order, where index 0 shows entry firstCachedItem. Every pooled row is in
	/// exactly one of this list and unusedContentItems.
	/// </summary>
	private List <Transform> cachedContentItems = new List<Transform>();
	private List <Transform> unusedContentItems = new List<Transform>();
	/// <summary>
	/// -1 means nothing is cached; otherwise it is the allItems index of cachedContentItems[0].
	/// </summary>
	private int firstCachedItem = -1;

	private bool init;

	/// <summary>
	/// Row spacing multiplier: a stride of 40 places rows 88 units apart.
	/// </summary>
	public float scalaFactor = 2.2f;

	public MonsterNaitopediaData()
	{
	}

	#region Init for MonoBehaviour 

	void OnEnable()
	{
		scrollableArea.OnScroll += OnScroll;
	}

	void OnDisable()
	{
		scrollableArea.OnScroll -= OnScroll;
	}

	#endregion

	void Awake() 
	{
		// Subscribes to the notification named like the method below, which reloads the list.
		NotificationCenter.DefaultCenter().AddObserver(this.gameObject, "AttackerListLoadData");
	}

	public void Init()
	{ 	
		// Builds the pool only on the first call; later calls just reload the data.
		if (!init) 
		{
			init = true;
			itemStride = prefabItem.GetMaxBounds().y - prefabItem.GetMinBounds().y;
			// Pool size: scaled entries needed to cover the visible area, rounded up, plus one for
			// a partly shown row, e.g. 500 / 90 gives 6, plus one gives 7.
			maxVisibleItems = Mathf.CeilToInt(scrollableArea.VisibleAreaLength / (itemStride * scalaFactor)) + 1;

			naLabel = transform.FindChild("NALabel").GetComponent<tk2dTextMesh>();

			float y = 0;
			for (int i = 0; i < maxVisibleItems; ++i) 
			{
				tk2dUILayout item = Instantiate(prefabItem) as tk2dUILayout;
				item.transform.parent = scrollableArea.contentContainer.transform;
				item.transform.localPosition = new Vector3(0, -y, 0);

				MonsterNaitopediaPanel panelMonster = item.GetComponent<MonsterNaitopediaPanel>();
				// Setup caches the panel's children, which ReloadData needs.
				panelMonster.Setup();

				// Rows start hidden in the unused pool; UpdateListGraphics activates them and
				// CustomizeListObject moves them to their scaled place.
				this.DoSetActive(item.transform, false);
				unusedContentItems.Add(item.transform);
				y += itemStride;
			}
		}
		
		LoadData();
		
	}
	
	void AttackerListLoadData()
	{
		LoadData();
	}
	
	/// <summary>
	/// Loads entry itemId into the row and moves it to its scaled offset: entry 3 with stride 40
	/// lands at y = -264.
	/// </summary>
	void CustomizeListObject (Transform contentRoot, int itemId) 
	{
		MonsterNaitopediaPanel panelMonster = contentRoot.GetComponent<MonsterNaitopediaPanel>();
		
		panelMonster.ReloadData(allItems[itemId]);
		contentRoot.localPosition = new Vector3(0, -(itemId * (itemStride * scalaFactor)), 0);
	}

	public void LoadData(string filter = "")
	{
		// An update on the emptied list gives a content length of 0. That hands every cached row
		// back to the pool and resets the scroll to the top before the new data arrives.
		if(allItems != null && allItems.Count > 0) 
		{
			allItems.Clear();
			UpdateListGraphics();
		}
		
		// Appends into a list that is empty at this point.
		allItems.AddRange(SettingCollections.getInstance().ListCurrentMonster("%"));
		
		if(allItems.Count == 0) 
		{
			// An empty result only shows the label; earlier rows were already released above.
			naLabel.gameObject.SetActive(true);
		}
		else
		{
			naLabel.gameObject.SetActive(false);
		
			// Sort uses CurrentDataMonster's own comparison, and the sorted position is the index
			// passed to CustomizeListObject.
			allItems.Sort();
			
			UpdateListGraphics();
		}
	}

	#region Update and handle data

	void OnScroll(tk2dUIScrollableArea scrollableArea)
	{
		UpdateListGraphics();
	}

	// This function is actually the managing part
	void UpdateListGraphics()
	{
		// Scroll offset in content units: Value 0.5 with content 880 and visible 500 gives 190.
		float cachedEndY = scrollableArea.Value * (scrollableArea.ContentLength - scrollableArea.VisibleAreaLength);
		
		// Index of the top entry: 190 / 88 floors to 2.
		int listItem = Mathf.FloorToInt(cachedEndY / (itemStride * scalaFactor));

		// Required length, e.g. 10 entries gives 880.
		float contentLength = allItems.Count * (itemStride * scalaFactor);

		if (!Mathf.Approximately(contentLength, scrollableArea.ContentLength)) 
		{
			// When everything fits on screen, it scrolls to the top and drops every cached row so
			// the list is rebuilt from entry 0.
			if (contentLength < scrollableArea.VisibleAreaLength) 
			{
				scrollableArea.Value = 0;
				for (int i = 0; i < cachedContentItems.Count; ++i) 
				{
					this.DoSetActive(cachedContentItems[i], false);
					unusedContentItems.Add(cachedContentItems[i]);
				}
				cachedContentItems.Clear();
				firstCachedItem = -1;
				listItem = 0;
			}
			scrollableArea.ContentLength = contentLength;

			if (scrollableArea.ContentLength > 0) 
			{
				// Recomputes the normalised Value so the same offset stays in view after the
				// length changes.
				scrollableArea.Value = cachedEndY / (scrollableArea.ContentLength - scrollableArea.VisibleAreaLength);
			}
		}

		// One past the last entry to show, clamped to the count: 2 + 7 = 9 with 10 entries.
		int lastCachedItem = Mathf.Min(listItem + maxVisibleItems, allItems.Count);
		
		// Remove items scrolled off the top
		while (firstCachedItem >= 0 && firstCachedItem < listItem) 
		{
			// Advances the first index together with dropping the front row, so the two stay in
			// step.
			++firstCachedItem;
			this.DoSetActive(cachedContentItems[0], false);
			unusedContentItems.Add(cachedContentItems[0]);
			cachedContentItems.RemoveAt (0);

			if (cachedContentItems.Count == 0) 
			{
				// An empty cache goes back to -1, which sends the code into the rebuild branch
				// below.
				firstCachedItem = -1;
			}
		}
		
		// Remove items scrolled off the bottom
		while (firstCachedItem >= 0 && firstCachedItem + cachedContentItems.Count > lastCachedItem) 
		{
			// Drops rows from the end until the cached run stops at lastCachedItem.
			this.DoSetActive(cachedContentItems[cachedContentItems.Count - 1], false);
			unusedContentItems.Add(cachedContentItems[cachedContentItems.Count - 1]);
			cachedContentItems.RemoveAt (cachedContentItems.Count - 1);
			
			if (cachedContentItems.Count == 0) 
			{
				firstCachedItem = -1;
			}
		}
		
		// Runs on first display, after a full reset, or after a jump past the whole cached window.
		if (firstCachedItem < 0) 
		{
			// If we didn't have anything cached, just create items starting from the top (at cachedEndIdx)
			firstCachedItem = listItem;
			int item = Mathf.Min(firstCachedItem + maxVisibleItems, allItems.Count);
			for (int i = firstCachedItem; i < item; ++i) 
			{
				// The pool holds maxVisibleItems rows, which is enough for this range.
				Transform content = unusedContentItems[0];
				cachedContentItems.Add(content);
				unusedContentItems.RemoveAt (0);

				CustomizeListObject(content, i);
				this.DoSetActive(content, true);
			}
		} 
		else 
		{
			// If the scroll area was moved up
			while (firstCachedItem > listItem) 
			{
				// Prepends entries above the run and keeps the cache contiguous.
				--firstCachedItem;
				Transform content = unusedContentItems[0];
				unusedContentItems.RemoveAt (0);
				cachedContentItems.Insert (0, content);
				
				CustomizeListObject(content, firstCachedItem);
				this.DoSetActive(content, true);
			}
			
			// If the scroll area was moved down
			while (firstCachedItem + cachedContentItems.Count < lastCachedItem) 
			{
				Transform content = unusedContentItems[0];
				unusedContentItems.RemoveAt (0);
				// The index is taken before Add, so it is the entry right after the run.
				CustomizeListObject (content, firstCachedItem + cachedContentItems.Count);
				cachedContentItems.Add(content);
				this.DoSetActive(content, true);
			}
		}
	}

	#endregion
}
