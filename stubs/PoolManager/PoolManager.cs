// Stand-in for PoolManager's PoolManager and SpawnPoolsDict (PathologicalGames), see README.
using System.Collections.Generic;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	// The pools by name: a SpawnPool adds itself under its GameObject's name when it wakes.
	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string key]
		{
			get
			{
				SpawnPool pool;
				if (pools.TryGetValue(key, out pool) && pool != null) return pool;
				throw new KeyNotFoundException("No SpawnPool named " + key);
			}
		}

		internal void Add(SpawnPool pool) { pools[pool.name] = pool; }
	}
}
