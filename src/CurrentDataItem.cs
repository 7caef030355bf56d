/*
 * Records how many of an item id are owned; the constructor clamps negative input to zero (-3 is
 * stored as 0), and nothing changes it later.
 */
using UnityEngine;
[System.Serializable]
public class CurrentDataItem : CurrentData
{
	private int quantity;
	
	public CurrentDataItem(string itemId, int quantity) : base (itemId)
	{
		this.quantity = Mathf.Max(0, quantity);
	}
	
	public int Quantity {
		get {
			return quantity;
		}
	}
	
	public override string ToString ()
	{
		return string.Format ("[CurrentDataItem: itemId={0}, quantity={1}]", Id, quantity);
	}
}
