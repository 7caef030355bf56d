/*
 * Simple name-based messaging between GameObjects. Observers register a GameObject under a
 * notification name. Posting then calls SendMessage with that name on each registered object,
 * passing a Notification holding the sender, name and optional data. DefaultCenter makes sure one
 * center exists in the scene and returns it.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter : MonoBehaviour
{
    #region Atributes

	static NotificationCenter defaultCenter;

	/// <summary>
	/// Maps each notification name to its registered observers; each observer appears at most once
	/// per name.
	/// </summary>
	private Dictionary<string, List<GameObject>> notifications = new Dictionary<string, List<GameObject>>();

    #endregion

	#region Methods Implementation

    /// <summary>
    /// Searches the scene on every call. It keeps the first center found and destroys the extra
    /// components, and creates a new "~NotificationCenter" object only when none exists and no
    /// cached center remains.
    /// </summary>
    public static NotificationCenter DefaultCenter()
	{
		// check data
		NotificationCenter[] centers = FindObjectsOfType<NotificationCenter>();

		// exists
		if (centers != null && centers.Length > 0)
		{
			for(int i = 0; i < centers.Length; i++)
			{
				NotificationCenter center = centers[i];

				// first is default
				if (i == 0)
				{					
					defaultCenter = center;
				}
				// destroy older	
				else 
				{
					Destroy(center);
				}
			}
		}
		// create new
		else if (defaultCenter == null)
		{
			GameObject centerObject = new GameObject("~NotificationCenter");
			defaultCenter = centerObject.AddComponent<NotificationCenter>();
		}

		return defaultCenter;
	}

	public void AddObserver(GameObject observer, string name)
	{
		AddObserver(observer, name, null);
	}

	private void AddObserver(GameObject observer, string name, GameObject sender)
	{
		// Registrations with a null or empty name are logged and dropped.
		if (name == null || name == string.Empty)
		{
			Debug.Log("Null name specified for notification in AddObserver.");
			return;
		}
		
		if (!notifications.ContainsKey(name))
		{
			notifications.Add(name, new List<GameObject>());
		}
		
		List<GameObject> targets = notifications[name];	
		if (!targets.Contains(observer))
		{
			targets.Add(observer);			
			notifications[name] = targets;
		}
	}

	/// <summary>
	/// Deletes the name entry once its last observer is removed, so later posts to that name return
	/// early.
	/// </summary>
	public void RemoveObserver(GameObject observer, string name){

		if(! notifications.ContainsKey(name))
		return;

		List<GameObject> targets = notifications[name];
			
		if(targets != null){

			if(targets.Contains(observer))
				targets.Remove(observer);

			if(targets.Count == 0)
				notifications.Remove(name);
		}
	}

	public void PostNotification(GameObject aSender, string aName)
	{
		PostNotification(aSender, aName, null);
	}

	public void PostNotification(GameObject aSender, string aName, object aData)
	{
		PostNotification(new Notification(aSender, aName, aData));
	}

	/// <summary>
	/// Iterates over a copy so receivers can add or remove observers while being notified.
	/// Observers already destroyed compare equal to null and are removed from the list after
	/// delivery.
	/// </summary>
	private void PostNotification (Notification aNotification)
	{
		try{

			if (aNotification.name == null || aNotification.name == string.Empty)
				return;

			if (! notifications.ContainsKey(aNotification.name))
				return;
				
			List<GameObject> targets = notifications[aNotification.name];
			List<GameObject> removeTargets = new List<GameObject>();
			
			foreach(GameObject target in new List<GameObject>(targets))
			{
				// check for dead objects... missing objects because it was destroyed
				if(target == null)
				{
					removeTargets.Add(target);
					continue;
				}
				
				// Invokes the method with the notification's own name on every component of the
				// target; targets without one are skipped silently.
				target.SendMessage(aNotification.name,aNotification, SendMessageOptions.DontRequireReceiver);
			}
			
			foreach(GameObject removeTarget in removeTargets)
			{
				targets.Remove(removeTarget);
			}

		}
		catch{
		}
		
	}
    #endregion
}

#region Notification
/// <summary>
/// Data carrier passed to receivers, holding the sender, the notification name and optional
/// payload.
/// </summary>
public class Notification
{
    #region Atributes

	public GameObject sender;
	public string name;
    public object data;

    #endregion

	#region Initializers

    public Notification(GameObject aSender, string aName)
	{
		sender = aSender;
		name = aName;
		data = null;
	}
	
	public Notification(GameObject aSender, string aName, object aData)
	{
		sender = aSender;
		name = aName;
		data = aData; 
	}

    #endregion
}
#endregion
