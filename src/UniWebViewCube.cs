using UnityEngine;

///<summary>
/// A demo script to show handle webview in different conditions. You can inspect the code to find out 
/// how to load the URL, show or hide a webview, etc.
///</summary>
public class UniWebViewCube : MonoBehaviour
{
    private float startTime;
    private bool  firstHit = true;
    public NaitoAnnouncement webViewDemo;

    void Start()
    {
        startTime = Time.time;
    }
    /// <summary>
    /// Each hit on an object named "Target" passes the seconds since Start. firstHit is true only
    /// for the first such hit.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.name == "Target")
        {
            webViewDemo.ShowAlertInWebview(Time.time - startTime, firstHit);
            firstHit = false;
        }
    }

}
