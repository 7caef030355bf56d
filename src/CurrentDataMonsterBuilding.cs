/*
 * Keeps a changeable kill count and a fixed first-seen time for an id; it implements no
 * IComparable, so unlike CurrentDataMonster it has no built-in sort order.
 */
using System;

[System.Serializable]
public class CurrentDataMonsterBuilding : CurrentData
{
	private int kill;
	private DateTime firstSeen;
	
	public CurrentDataMonsterBuilding(string monsterId, int kill, DateTime firstSeen) : base (monsterId)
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

	public override string ToString ()
	{
		return string.Format ("[CurrentDataMonsterBuilding: monsterId={0}, kill={1}, firstSeen={2}]", Id, kill, firstSeen);
	}
}
