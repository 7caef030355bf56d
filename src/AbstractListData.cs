using UnityEngine;

/// <summary>
/// Base of the scrollable list panels.
/// </summary>
public abstract class AbstractListData : MonoBehaviour
{
	protected void DoSetActive(Transform t, bool active)
	{
		t.gameObject.SetActive(active);
	}
}
