/*
 * Counts kills for a monster id and fixes when it was first seen; CompareTo orders records by
 * first-seen time, earliest first, so sorting gives discovery order.
 */
using System;

[System.Serializable]
public class CurrentDataMonster : CurrentData, IComparable
{
	private int kill;
	private DateTime firstSeen;
	
	public CurrentDataMonster(string monsterId, int kill, DateTime firstSeen) : base (monsterId)
	{
		this.kill = kill;
		this.firstSeen = firstSeen;
	}

	public int Kill {
		get {
			return kill;
		}
		set {
			kill = value;
		}
	}

	public DateTime FirstSeen {
		get {
			return firstSeen;
		}
	}

	#region IComparable implementation
	public int CompareTo (object obj)
	{
		// A non-null obj of any other type throws InvalidCastException here.
		CurrentDataMonster m = (CurrentDataMonster) obj;
		return this.FirstSeen.CompareTo(m.FirstSeen);
	}
	#endregion

	public override string ToString ()
	{
		return string.Format ("[CurrentDataMonster: monsterId={0}, kill={1}, firstSeen={2}]", Id, kill, firstSeen);
	}
}
