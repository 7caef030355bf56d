// Stand-in for PoolManager's SpawnPool (PathologicalGames), see README.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	// Spawn gives an active copy of a prefab under the pool (a despawned copy of it again when there is one) and sends it
	// OnSpawned; Despawn sends OnDespawned and deactivates it. The prefabs that Spawn(name) finds are the scene's
	// pool list, registered by the host with AddPrefab; a prefab passed in directly needs no registration.
	public sealed class SpawnPool : MonoBehaviour
	{
		sealed class Copy { public Transform instance, prefab; public bool despawned; }

		readonly List<Transform> prefabs = new List<Transform>();
		readonly List<Copy> copies = new List<Copy>();

		void Awake() { PoolManager.Pools.Add(this); }

		// Host hook: makes prefab spawnable by its name.
		public void AddPrefab(Transform prefab)
		{
			if (prefab != null && !prefabs.Contains(prefab)) prefabs.Add(prefab);
		}

		public Transform Spawn(string prefabName)
		{
			foreach (Transform p in prefabs)
				if (p != null && p.name == prefabName) return Spawn(p, p.position, p.rotation);
			Debug.LogError("SpawnPool " + name + ": no prefab named " + prefabName);
			return null;
		}

		public Transform Spawn(GameObject prefab)
		{
			if (prefab == null) return Spawn((Transform)null, Vector3.zero, Quaternion.identity);
			return Spawn(prefab.transform, prefab.transform.position, prefab.transform.rotation);
		}

		public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) { return Spawn(prefab == null ? null : prefab.transform, pos, rot); }

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			if (prefab == null)
			{
				Debug.LogError("SpawnPool " + name + ": no prefab given");
				return null;
			}
			copies.RemoveAll(c => c.instance == null);
			Copy copy = copies.Find(c => c.despawned && c.prefab == prefab);
			if (copy == null)
			{
				copy = new Copy { instance = ((GameObject)Instantiate(prefab.gameObject, pos, rot)).transform, prefab = prefab };
				copies.Add(copy);
			}
			copy.despawned = false;
			Transform t = copy.instance;
			t.parent = transform;
			t.position = pos;
			t.rotation = rot;
			t.gameObject.SetActive(true);
			t.gameObject.SendMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return t;
		}

		// A copy that is already despawned is left alone.
		public void Despawn(Transform instance)
		{
			Copy copy = copies.Find(c => c.instance == instance && instance != null);
			if (copy == null)
			{
				Debug.LogError("SpawnPool " + name + ": " + (instance == null ? "null" : instance.name) + " was not spawned by this pool");
				return;
			}
			if (copy.despawned) return;
			copy.despawned = true;
			instance.gameObject.SendMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
		}

		// After seconds of scaled time.
		public void Despawn(Transform instance, float seconds) { StartCoroutine(DespawnLater(instance, seconds)); }

		IEnumerator DespawnLater(Transform instance, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			if (instance != null) Despawn(instance);
		}
	}
}
