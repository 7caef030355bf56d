/*
 * Shows the hero buy list as a recycled scroll view: a fixed pool of row panels is built once and
 * moved to whichever item indices are currently in view. LoadData rebuilds allItems from the buy
 * data, keeps only heroes with a stored, enabled record, sorts them and redraws.
 * UpdateListGraphics runs on every scroll and after each load; it frees rows that left the visible
 * range and fills rows for indices that entered it. The AttackerListLoadData notification, which
 * AttackerDataPanel posts after an evolve, triggers a reload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AttackerListData : AbstractListData
	{
		public tk2dUILayout prefabItem;

		private List<HeroBuyData> allItems = new List<HeroBuyData>();

		/// <summary>
		/// Row spacing before scaling; actual spacing in content units is itemStride × scalaFactor,
		/// 3.05 × 2.2 = 6.71.
		/// </summary>
		private float itemStride;

		/// <summary>
		/// Active rows for consecutive indices starting at firstCachedItem; -1 means none are
		/// active.
		/// </summary>
		private List<Transform> cachedContentItems = new List<Transform>();

		public tk2dUIScrollableArea scrollableArea;

		/// <summary>
		/// Pool size and the largest number of rows active at once.
		/// </summary>
		private int maxVisibleItems;

		private int firstCachedItem = -1;

		private List<Transform> unusedContentItems = new List<Transform>();

		private bool init;

		public float scalaFactor = 2.2f;

		/// <summary>
		/// Subscribing in OnEnable and removing in OnDisable keeps only one scroll handler attached
		/// while the list is active.
		/// </summary>
		private void OnEnable()
		{
			this.scrollableArea.OnScroll += new Action<tk2dUIScrollableArea>(this.OnScroll);
		}

		private void OnDisable()
		{
			this.scrollableArea.OnScroll -= new Action<tk2dUIScrollableArea>(this.OnScroll);
		}

		private void Awake()
		{
			NotificationCenter.DefaultCenter().AddObserver(base.gameObject, "AttackerListLoadData");
		}

		/// <summary>
		/// The pool is built only on the first call, but every call reloads the data. With a
		/// visible length of 20, ceil(20/3.05) + 1 = 8 rows are created, each starting inactive
		/// with an empty slot.
		/// </summary>
		public void Init()
		{
			if (!this.init)
			{
				this.init = true;
				this.itemStride = 3.05f;
				this.maxVisibleItems = Mathf.CeilToInt(this.scrollableArea.VisibleAreaLength / this.itemStride) + 1;
				float num = 0f;
				for (int i = 0; i < this.maxVisibleItems; i++)
				{
					tk2dUILayout tk2dUILayout = UnityEngine.Object.Instantiate<tk2dUILayout>(this.prefabItem);
					tk2dUILayout.transform.parent = this.scrollableArea.contentContainer.transform;
					tk2dUILayout.transform.localPosition = new Vector3(0f, -num, 0f);
					tk2dUILayout.transform.localScale = new Vector3(this.scalaFactor, this.scalaFactor, 0.1f);
					SlotAttackerData slotData = new SlotAttackerData(Slot_TilesType.None, false, -1, null);
					AttackerDataPanel component = tk2dUILayout.GetComponent<AttackerDataPanel>();
					component.Setup<SlotAttackerData>(slotData);
					this.DoSetActive(tk2dUILayout.transform, false);
					this.unusedContentItems.Add(tk2dUILayout.transform);
					num += this.itemStride;
				}
			}
			this.LoadData(string.Empty);
		}

		private void AttackerListLoadData()
		{
			this.LoadData(string.Empty);
		}

		/// <summary>
		/// Binds the pooled row to item itemId and places it at that item's scaled offset; index 3
		/// lands at y = -20.13.
		/// </summary>
		private void CustomizeListObject(Transform contentRoot, int itemId)
		{
			AttackerDataPanel component = contentRoot.GetComponent<AttackerDataPanel>();
			component.ReloadData(this.allItems[itemId]);
			contentRoot.localPosition = new Vector3(0f, -((float)itemId * (this.itemStride * this.scalaFactor)), 0f);
		}

		/// <summary>
		/// Clearing and redrawing before refilling sends every active row back to the pool, because
		/// the empty list's zero content length is below the visible length. An empty filter loads
		/// the "ALL" group.
		/// </summary>
		public void LoadData(string filter = "")
		{
			if (this.allItems != null && this.allItems.Count > 0)
			{
				this.allItems.Clear();
				this.UpdateListGraphics();
			}
			if (filter == string.Empty)
			{
				this.allItems.AddRange(DataBuyCollections.getInstance().getListHerosByGroup("ALL"));
			}
			else
			{
				this.allItems.AddRange(DataBuyCollections.getInstance().getListHerosByGroup(filter));
			}
			this.allItems = this.filterItemBasedOnCurrentHero();
			this.allItems.Sort();
			this.UpdateListGraphics();
		}

		/// <summary>
		/// Drops heroes with no stored record and disabled heroes, and attaches the stored record
		/// to each hero it keeps.
		/// </summary>
		private List<HeroBuyData> filterItemBasedOnCurrentHero()
		{
			List<HeroBuyData> list = new List<HeroBuyData>();
			foreach (HeroBuyData current in this.allItems)
			{
				CurrentDataHero currentHero = SettingCollections.getInstance().getCurrentHero(current.RefSprite);
				if (currentHero != null)
				{
					current.currentData = currentHero;
					if (current.CurrentHero.enableHero)
					{
						list.Add(current);
					}
				}
			}
			return list;
		}

		private void OnScroll(tk2dUIScrollableArea scrollableArea)
		{
			this.UpdateListGraphics();
		}

		private void UpdateListGraphics()
		{
			// f is the scroll offset in content units and num the first visible index. For
			// example, with 10 items (length 67.1), visible length 20 and Value 0.5, f = 23.55 and
			// num = floor(23.55/6.71) = 3.
			float f = this.scrollableArea.Value * (this.scrollableArea.ContentLength - this.scrollableArea.VisibleAreaLength);
			int num = Mathf.FloorToInt(f / (this.itemStride * this.scalaFactor));
			float num2 = (float)this.allItems.Count * (this.itemStride * this.scalaFactor);
			// When the item count changed, content shorter than the view resets to the top and
			// frees all rows. Otherwise Value is recomputed so the offset f stays the same under
			// the new length.
			if (!Mathf.Approximately(num2, this.scrollableArea.ContentLength))
			{
				if (num2 < this.scrollableArea.VisibleAreaLength)
				{
					this.scrollableArea.Value = 0f;
					for (int i = 0; i < this.cachedContentItems.Count; i++)
					{
						this.DoSetActive(this.cachedContentItems[i], false);
						this.unusedContentItems.Add(this.cachedContentItems[i]);
					}
					this.cachedContentItems.Clear();
					this.firstCachedItem = -1;
					num = 0;
				}
				this.scrollableArea.ContentLength = num2;
				if (this.scrollableArea.ContentLength > 0f)
				{
					this.scrollableArea.Value = f / (this.scrollableArea.ContentLength - this.scrollableArea.VisibleAreaLength);
				}
			}
			// num3 is one past the last index to show, capped at the item count.
			int num3 = Mathf.Min(num + this.maxVisibleItems, this.allItems.Count);
			// Frees rows that scrolled off the top, then rows past num3, keeping the cached
			// indices consecutive.
			while (this.firstCachedItem >= 0 && this.firstCachedItem < num)
			{
				this.firstCachedItem++;
				this.DoSetActive(this.cachedContentItems[0], false);
				this.unusedContentItems.Add(this.cachedContentItems[0]);
				this.cachedContentItems.RemoveAt(0);
				if (this.cachedContentItems.Count == 0)
				{
					this.firstCachedItem = -1;
				}
			}
			while (this.firstCachedItem >= 0 && this.firstCachedItem + this.cachedContentItems.Count > num3)
			{
				this.DoSetActive(this.cachedContentItems[this.cachedContentItems.Count - 1], false);
				this.unusedContentItems.Add(this.cachedContentItems[this.cachedContentItems.Count - 1]);
				this.cachedContentItems.RemoveAt(this.cachedContentItems.Count - 1);
				if (this.cachedContentItems.Count == 0)
				{
					this.firstCachedItem = -1;
				}
			}
			// With no rows cached, fill from num. Otherwise extend at the front down to num and at
			// the back up to num3, taking each row from the pool's head.
			if (this.firstCachedItem < 0)
			{
				this.firstCachedItem = num;
				int num4 = Mathf.Min(this.firstCachedItem + this.maxVisibleItems, this.allItems.Count);
				for (int j = this.firstCachedItem; j < num4; j++)
				{
					Transform transform = this.unusedContentItems[0];
					this.cachedContentItems.Add(transform);
					this.unusedContentItems.RemoveAt(0);
					this.CustomizeListObject(transform, j);
					this.DoSetActive(transform, true);
				}
			}
			else
			{
				while (this.firstCachedItem > num)
				{
					this.firstCachedItem--;
					Transform transform2 = this.unusedContentItems[0];
					this.unusedContentItems.RemoveAt(0);
					this.cachedContentItems.Insert(0, transform2);
					this.CustomizeListObject(transform2, this.firstCachedItem);
					this.DoSetActive(transform2, true);
				}
				while (this.firstCachedItem + this.cachedContentItems.Count < num3)
				{
					Transform transform3 = this.unusedContentItems[0];
					this.unusedContentItems.RemoveAt(0);
					this.CustomizeListObject(transform3, this.firstCachedItem + this.cachedContentItems.Count);
					this.cachedContentItems.Add(transform3);
					this.DoSetActive(transform3, true);
				}
			}
		}
	}
