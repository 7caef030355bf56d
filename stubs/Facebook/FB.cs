// Stand-in for the Facebook SDK 6.x (FB, FBResult, Facebook.HttpMethod), see README.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod
	{
		GET
	}
}

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }

	internal FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}
}

// The local player (GAME_PLAYER_NAME, GAME_PLAYER_ID) with the friends in GAME_FRIENDS ("name:id,...") and the
// pages liked in GAME_FB_LIKES. Nothing is fetched from outside: queries are answered from these, callbacks run at once.
public sealed class FB
{
	static int posts;

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }

	public static string UserId
	{
		get { return IsLoggedIn ? PlayerId : ""; }
	}

	static string PlayerName
	{
		get { return Setting("GAME_PLAYER_NAME", "Player"); }
	}

	static string PlayerId
	{
		get { return Setting("GAME_PLAYER_ID", "100001"); }
	}

	static string Setting(string name, string fallback)
	{
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? fallback : value;
	}

	/// <summary>
	/// Init ignores onHideUnity and authResponse and calls onInitComplete at once; the SDK calls it
	/// only after its own loading finishes.
	/// </summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
	{
		IsInitialized = true;
		if (onInitComplete != null)
			onInitComplete();
	}

	/// <summary>
	/// No dialog is shown and the scope is ignored, so login always succeeds here; the SDK asks the
	/// user, who may cancel.
	/// </summary>
	public static void Login(string scope, FacebookDelegate callback)
	{
		IsLoggedIn = true;
		Debug.Log("Facebook: logged in as " + PlayerName);
		Answer(callback, new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", PlayerId } });
	}

	// "/v2.0/me?fields=...", "/me/picture?...", "/v2.2/me/likes/PAGE".
	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback)
	{
		List<string> path = new List<string>(query.Split('?')[0].Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
		if (path.Count > 0 && path[0].StartsWith("v") && path[0].Length > 1 && char.IsDigit(path[0][1]))
			path.RemoveAt(0);
		if (!IsLoggedIn)
			callback(new FBResult(null, "User is not logged in"));
		else if (path.Count == 2 && path[1] == "picture")
			Answer(callback, new Dictionary<string, object> { { "data", Picture(path[0] == "me" ? PlayerId : path[0]) } });
		else if (path.Count >= 2 && path[0] == "me" && path[1] == "likes")
			Answer(callback, new Dictionary<string, object> { { "data", Likes(path.Count > 2 ? path[2] : null) } });
		else if (path.Count == 1 && path[0] == "me")
			Answer(callback, Me());
		else
			callback(new FBResult(null, "Unsupported query: " + query));
	}

	/// <summary>
	/// Nothing is posted; a new id is always returned, where the SDK opens a share dialog that the
	/// user may cancel.
	/// </summary>
	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		Debug.Log("Facebook: " + PlayerName + " shares \"" + linkName + "\" " + link);
		Answer(callback, new Dictionary<string, object> { { "id", PlayerId + "_" + (++posts) } });
	}

	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		Debug.Log("Facebook: " + PlayerName + " invites " + string.Join(", ", to ?? new string[0]) + ": " + message);
		Answer(callback, new Dictionary<string, object> { { "request", "" + (++posts) }, { "to", to ?? new string[0] } });
	}

	static void Answer(FacebookDelegate callback, Dictionary<string, object> reply)
	{
		if (callback != null)
			callback(new FBResult(JsonSerializer.Serialize(reply), null));
	}

	static Dictionary<string, object> Picture(string id)
	{
		return new Dictionary<string, object> { { "url", "https://graph.facebook.com/" + id + "/picture" }, { "is_silhouette", true } };
	}

	// The pages the player likes (GAME_FB_LIKES, page ids), or only the page asked for when it is one of them.
	static List<object> Likes(string page)
	{
		List<object> likes = new List<object>();
		foreach (string id in Setting("GAME_FB_LIKES", "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			if (page == null || id.Trim() == page)
				likes.Add(new Dictionary<string, object> { { "id", id.Trim() } });
		return likes;
	}

	static Dictionary<string, object> Me()
	{
		List<object> friends = new List<object>();
		foreach (string entry in Setting("GAME_FRIENDS", "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] friend = entry.Split(':');
			string id = friend.Length > 1 ? friend[1].Trim() : friend[0].Trim();
			friends.Add(new Dictionary<string, object> {
				{ "first_name", friend[0].Trim().Split(' ')[0] },
				{ "id", id },
				{ "picture", new Dictionary<string, object> { { "data", Picture(id) } } }
			});
		}
		return new Dictionary<string, object> {
			{ "id", PlayerId },
			{ "first_name", PlayerName.Split(' ')[0] },
			{ "name", PlayerName },
			{ "invitable_friends", new Dictionary<string, object> { { "data", friends } } }
		};
	}
}
