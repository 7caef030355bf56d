// Stand-in for the UniWebView web view component, see README.
using System.Collections;
using System.IO;
using UnityEngine;

public enum UniWebViewOrientation
{
}

// Loads the page text (http through WWW, else a local file) and raises the load events; shows nothing.
public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
	public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate(UniWebView webView, UniWebViewOrientation orientation);

	public event LoadCompleteDelegate OnLoadComplete;
	/// <summary>
	/// This stub never raises this event, the script-result event or the should-close event,
	/// because no page runs; UniWebView raises them from its native view.
	/// </summary>
	public event ReceivedMessageDelegate OnReceivedMessage;
	public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;
	public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;

	public bool toolBarShow;
	public string url { get; set; }
	public bool backButtonEnable { get; set; }
	public bool bouncesEnable { get; set; }
	public bool zoomEnable { get; set; }
	string page;

	public void Load()
	{
		StartCoroutine(LoadPage());
	}

	public void Reload()
	{
		Load();
	}

	IEnumerator LoadPage()
	{
		string error = null;
		if (url != null && url.StartsWith("http"))
		{
			WWW www = new WWW(url);
			yield return www;
			error = www.error;
			page = www.text;
		}
		else
		{
			// A file path or file:// URL; Android's packaged asset folder is the StreamingAssets folder.
			string path = (url ?? "").Replace("file://", "").Replace("/android_asset", Application.streamingAssetsPath);
			if (File.Exists(path))
				page = File.ReadAllText(path);
			else
				error = "File not found: " + path;
		}
		if (OnLoadComplete != null)
			OnLoadComplete(this, string.IsNullOrEmpty(error), error);
	}

	public void Show()
	{
		Debug.Log("UniWebView: " + url + " shown (" + (page ?? "").Length + " characters, nothing drawn)");
	}

	public void Hide()
	{
		Debug.Log("UniWebView: " + url + " hidden");
	}

	/// <summary>
	/// Empty here, like the toolbar and background calls, while UniWebView applies these settings
	/// to its view.
	/// </summary>
	public void SetShowSpinnerWhenLoading(bool show)
	{
	}

	public void ShowToolBar(bool animate)
	{
	}

	public void SetTransparentBackground(bool transparent)
	{
	}
}
