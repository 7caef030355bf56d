/*
 * Pairs a slot number with a percentage and orders by percentage ascending, so sorting a list of
 * these puts the lowest percentage first.
 */
using UnityEngine;

public class CheckTotalTile : System.IComparable<CheckTotalTile> {        			
	public int slotNum ;
	public float percentage;
	
	public CheckTotalTile(int slotNum,float percentage){
		this.slotNum = slotNum;
		this.percentage = percentage;
	}

	public int CompareTo(CheckTotalTile other)
	{
		return this.percentage.CompareTo(other.percentage);
	}

	public override string ToString ()
	{
		return string.Format ("[CheckTotalTile: slotNum={0}, percentage={1}]", slotNum, percentage);
	}
}
