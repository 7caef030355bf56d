/*
 * Gives managers an enable/disable pair that runs the subclass hook first and then switches the
 * GameObject on or off.
 */
using UnityEngine;

public abstract class AbstractZenvirixManager : MonoBehaviour
{
    public void EnableMe()
    {
        OnEnableManager();
        gameObject.SetActive(true);
    }

    public void DisableMe()
    {
       OnDisableManager();
       gameObject.SetActive(false);
    }

    protected abstract void OnEnableManager();
    protected abstract void OnDisableManager();
}
