using UnityEngine;

/// <summary>
/// Shows the "like" page in a web view with the toolbar, back button, bounce, zoom and loading
/// spinner enabled.
/// </summary>
public class NaitoLike : MonoBehaviour
{
   private UniWebView _webView;

   public void LoadView()
    {

        // The GameObject is activated before the UniWebView is looked up or added.
        gameObject.SetActive(true);

        // An attached view is only reloaded. Only a newly added one gets the handlers, URL and
        // settings.
        _webView = GetComponent<UniWebView>();
        if (_webView == null)
        {
            _webView = gameObject.AddComponent<UniWebView>();
            _webView.OnLoadComplete += OnLoadComplete;
            _webView.OnWebViewShouldClose += OnWebViewShouldClose;
            _webView.InsetsForScreenOreitation += InsetsForScreenOreitation;

            _webView.url = "http://game-host.example/NaitoBattleClash/NaitoLike.php";
            _webView.SetShowSpinnerWhenLoading(true);
            _webView.ShowToolBar(true);
            _webView.SetTransparentBackground(true);
            _webView.backButtonEnable = true;
            _webView.bouncesEnable = true;
            _webView.toolBarShow = true;
            _webView.zoomEnable = true;

            _webView.Load();
        }
        else
        {
            _webView.Reload();
        }

        // Show is called right away and again from OnLoadComplete when the load succeeds.
        _webView.Show();       

   }

    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        if (success)
        {
            _webView.Show();
        }
        else
        {
            webView.Hide();
            Debug.Log("Something wrong in webview loading: " + errorMessage);
        }
    }

    /// <summary>
    /// Closes whichever view asks. The component is destroyed, so the next LoadView builds a new
    /// one.
    /// </summary>
    bool OnWebViewShouldClose(UniWebView webView)
    {
        Destroy(_webView);
        _webView = null;
        return true;
    }

    /// <summary>
    /// Hides the view without destroying it, so a later LoadView reloads the same view.
    /// </summary>
    public void HideView()
    {
        if (_webView != null)
        {
            _webView.Hide();
        }    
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
        int topMargin = (int)(UniWebViewHelper.screenHeight * .01f);
        int bottomMargin = (int)(UniWebViewHelper.screenHeight * .64f);
        // Sides are 50 px. At height 1000, topMargin is 10 and bottomMargin 640, passed so the top
        // inset is 640 and the bottom inset 10.
        return new UniWebViewEdgeInsets(bottomMargin, 50, topMargin, 50);

    }

}
