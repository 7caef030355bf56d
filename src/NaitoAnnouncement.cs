/*
 * Shows an announcement page in a UniWebView that is created when shown and destroyed when hidden,
 * driven by the ShowAnnouncement and HideAnnouncement notifications. SetVisible records the
 * requested visibility in isVisible and switches the game object to match. When showing, it either
 * reloads an existing view or adds a new one and calls CheckConnections; a true status loads the
 * remote page, otherwise a bundled index.html. OnLoadComplete reads isVisible, so a load that
 * finishes after a hide leaves the view hidden. The inset callback sizes the view from the screen
 * height and the current level type.
 */
using UnityEngine;
using Naito;
using DBConstraints;
using Facebook.Unity;

public class NaitoAnnouncement : MonoBehaviour
{
    /// <summary>
    /// Null whenever no view is live; SetVisible(false) and OnWebViewShouldClose destroy the
    /// component and reset this field, so the next show builds a fresh view.
    /// </summary>
    private UniWebView _webView;
    /// <summary>
    /// Last visibility requested through SetVisible; OnLoadComplete reads it because loading is
    /// asynchronous and may finish after the request has changed.
    /// </summary>
    private bool isVisible = false;

    // Use this for initialization
    void Start()
    {
        // The notification names registered here match the handler methods ShowAnnouncement and
        // HideAnnouncement below.
        NotificationCenter.DefaultCenter().AddObserver(this.gameObject, "HideAnnouncement");
        NotificationCenter.DefaultCenter().AddObserver(this.gameObject, "ShowAnnouncement");

    }

    void ReloadWebview()
    {
        // If a component already exists, its handlers were attached when it was added, so it only
        // needs a reload; otherwise a new one is added and wired up exactly once.
        _webView = GetComponent<UniWebView>();
        if (_webView == null)
        {
            _webView = gameObject.AddComponent<UniWebView>();
            _webView.OnReceivedMessage += OnReceivedMessage;
            _webView.OnLoadComplete += OnLoadComplete;
            _webView.OnWebViewShouldClose += OnWebViewShouldClose;
            _webView.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
            _webView.InsetsForScreenOreitation += InsetsForScreenOreitation;

            // Captures the view created in this call so the callback can tell whether it is still
            // the current one.
            UniWebView createdView = _webView;
            ZenvirixNaitoManager.Instance.eventManager.CheckConnections("http://google.com", delegate (bool status)
            {
                // If the view was hidden and destroyed, or replaced, before the connection check
                // answered, returning here keeps the callback from configuring or loading the
                // current _webView.
                if (createdView != _webView)
                {
                    return;
                }
                if (status == true)
                {
                    _webView.url = "http://game-host.example/NaitoBattleClash/Announcement/Announcement.html";
                }
                else
                {

                    // Offline fallback: the bundled page path differs per platform, with Android
                    // reading it from the app's asset folder through a file URL and the other
                    // platforms reading it from streamingAssetsPath.
                    if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        _webView.url = Application.streamingAssetsPath + "/index.html";
                    }
                    else if (Application.platform == RuntimePlatform.Android)
                    {
                        _webView.url = "file:///android_asset/index.html";
                    }
                    else
                    {
                        _webView.url = Application.streamingAssetsPath + "/index.html";
                    }

                }

                // These options are set before Load, so the first page appears without a spinner,
                // toolbar or opaque background.
                _webView.SetShowSpinnerWhenLoading(false);
                _webView.ShowToolBar(false);
                _webView.SetTransparentBackground(true);

                _webView.backButtonEnable = false;
                _webView.bouncesEnable = false;
                _webView.toolBarShow = false;
                _webView.zoomEnable = false;

                // Load only starts the request; the view is shown or hidden later, in
                // OnLoadComplete.
                _webView.Load();
            });
        }
        else
        {
            // Reuses the existing view, which already got its settings and handlers when it was
            // created.
            _webView.Reload();
        }
    }

    void ShowAnnouncement()
    {
        SetVisible(true);
    }

    void HideAnnouncement()
    {
        SetVisible(false);
    }

    public void SetVisible(bool status)
    {
        // Stored before anything else so that a load finishing later sees the latest request.
        isVisible = status;
        if (status)
        {
            ReloadWebview();
        }
        else
        {

            // The view is destroyed rather than kept, so showing again creates a new one; the null
            // check covers a hide before any show or after the page closed itself.
            if (_webView != null)
            {
                _webView.Hide();
                Destroy(_webView);
                _webView = null;

            }

        }

        // Runs after the view work, for both show and hide.
        gameObject.SetActive(status);
    }

    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        if (success)
        {
            // A page that finishes loading after a hide stays hidden.
            if (isVisible == true)
            {
                webView.Show();
                // These settings are applied again on every successful load, including reloads of
                // a reused view.
                _webView.SetShowSpinnerWhenLoading(false);
                _webView.ShowToolBar(false);
                _webView.SetTransparentBackground(true);
                _webView.backButtonEnable = false;
                _webView.bouncesEnable = false;
                _webView.toolBarShow = false;
                _webView.zoomEnable = false;
            }
            else
            {
                webView.Hide();
            }
        }
        else
        {


            // On failure the view is hidden and the error is logged; no fallback page is tried
            // here.
            webView.Hide();
            Debug.Log("Something wrong in webview loading: " + errorMessage);
        }
    }

    void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
    }

    public void ShowAlertInWebview(float time, bool first)
    {

    }

    void OnEvalJavaScriptFinished(UniWebView webView, string result)
    {

    }

    bool OnWebViewShouldClose(UniWebView webView)
    {
        // Only the current view is destroyed and allowed to close; any other view gets false.
        if (webView == _webView)
        {
            Destroy(_webView);
            _webView = null;
            return true;
        }
        return false;

    }

    /// <summary>
    /// This method is called when UniWebView meet a screen orientation change and a adjustment for Insets is required.
    /// To use this method, please set UniWebView.Insets = yourInsetsValue at first, to make the insets property correctly
    /// defined. UniWebView will apply the margins respectively. A sample might be: 
    /// top: 100, left: 0, bottom: 80, right: 0 for portrait, and
    /// top: 50, left: 0, bottom: 40, right: 0 for landscape.
    /// </summary>
    /// <param name="webView">The UniWebView instance which calls this method.</param>
    /// <param name="orientation">The current screen orientation. Should be portait or landscape.</param>
    /// <returns>A UniWebViewEdgeInsets value representing the new Insets.</returns>
    UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation)
    {
        int topMargin;
        int bottomMargin;
        // With a screen height of 1000 in a WAR level, top is 100 and bottom is 400; otherwise top
        // is 150 and bottom is 350. Either way the two margins take half the height.
        if (SceneProperties.CurrentLevel.type == Sys_LevelType.WAR)
        {
            topMargin = (int)(UniWebViewHelper.screenHeight * .1f);
            bottomMargin = (int)(UniWebViewHelper.screenHeight * .4f);
        }
        else
        {
            topMargin = (int)(UniWebViewHelper.screenHeight * .15f);
            bottomMargin = (int)(UniWebViewHelper.screenHeight * .35f);
        }

        // The constructor takes top, left, bottom, right, so bottomMargin is passed as top and
        // topMargin as bottom; at height 1000 outside WAR the view gets top 350, bottom 150 and 5
        // on each side.
        return new UniWebViewEdgeInsets(bottomMargin, 5, topMargin, 5);

    }

}
