/*
 * Wraps the Facebook SDK as a lazily created singleton, and InitFacebook must run first. Its init
 * callback, or the later LoginFacebook callback, calls OnLoggedIn once the user is logged in.
 * OnLoggedIn requests the profile with up to 100 invitable friends and, separately, the user's
 * picture. The results are stored in SceneProperties and in the friends list. getFriendList draws
 * up to three random entries from that list and removes them, and InviteGame suggests exactly
 * those drawn ids. Picture downloads run as coroutines on the game's event manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using Fungus;

public class NaitoSocialFacebook
	{
	private static NaitoSocialFacebook instance;
	private 	Dictionary<string, Texture> friendImages = new Dictionary<string, Texture> ();
	private delegate void LoadPictureCallback (Texture texture);

	public NaitoSocialFacebook ()
	{
	}

	public static NaitoSocialFacebook getInstance ()
	{
		if (instance == null) {
			instance = new NaitoSocialFacebook ();
		}
		return instance;
	}

	public void InitFacebook ()
	{
		FB.Init (SetInit, OnHideUnity, null);
	}

	public void LoginFacebook ()
	{
		FB.Login ("public_profile,user_friends,email,publish_actions,user_likes", LoginCallback);
	}

	#region FB.Init() example

	private bool isInit;

	public	bool IsInit {
		get{ return isInit;}
	}

	private void SetInit ()
	{
		isInit = true;
		if (FB.IsLoggedIn) {
			OnLoggedIn ();
		}
	}

	/// <summary>
	/// Called by the SDK when its own UI hides or reveals the game; game events are paused while
	/// hidden and resumed when shown.
	/// </summary>
	private void OnHideUnity (bool isGameShown)
	{
		if (!isGameShown) {
			ZenvirixNaitoManager.Instance.eventManager.Pause ();
		} else {
			ZenvirixNaitoManager.Instance.eventManager.Resume ();
		}
	}
		
	/// <summary>
	/// When login fails or is cancelled, the login button is shown again only if the title-screen
	/// room is the active one.
	/// </summary>
	private void LoginCallback (FBResult result)
	{
		if (FB.IsLoggedIn) {
			OnLoggedIn ();
		} else if (Game.GetInstance () != null
		           && Game.GetInstance ().activeRoom.name == "R_TitleScreen") {
			ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ShowFacebookLoginButton ();
		}
	}

	/// <summary>
	/// A single query returns both the profile and up to 100 invitable friends, each with a 64 by
	/// 64 picture; APICallback parses both out of the same response text.
	/// </summary>
	string meQueryString = "/v2.0/me?fields=id,first_name,invitable_friends.limit(100).fields(first_name,id,picture.width(64).height(64))";

	private void OnLoggedIn ()
        {
		FB.API (meQueryString, HttpMethod.GET, APICallback);
		LoadPictureAPI(Util.GetPictureURL("me", 64, 64), MyPictureCallback);
	}
		
	Dictionary<string,string>	profile;
	List<object> friends;
	List<object> scores;
		

	/// <summary>
	/// On error the same query is sent again at once and parsing is skipped, so only a successful
	/// response reaches the profile and friends parsing below.
	/// </summary>
	private void APICallback (FBResult result)
	{
		if (result.Error != null) {
			FB.API (meQueryString, HttpMethod.GET, APICallback);
			// Sound playback is wrapped so that a missing or failing audio setup cannot stop the
			// resend or the parsing that follows.
			try {
				if (ZenvirixNaitoManager.Instance.eventManager != null
				    && ZenvirixNaitoManager.Instance.eventManager.AudioScript != null) {
					ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.AUTH_FAILED);
				}
			} catch {
			}
			return;
		} else {
			try {
				if (ZenvirixNaitoManager.Instance.eventManager != null
				    && ZenvirixNaitoManager.Instance.eventManager.AudioScript != null) {
					ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.AUTH_SUCCESS);
				}
			} catch {
			}
		}
		profile = Util.DeserializeJSONProfile (result.Text);
		SceneProperties.userIdFacebook = profile ["first_name"];
		
		friends = Util.DeserializeJSONFriends(result.Text);
		checkIfUserDataReady();
	}
		
	/// <summary>
	/// If the 64-pixel picture comes back null, it is requested again at 128 by 128. On success the
	/// texture is stored, the picture is marked available and ChangeAvatar is posted so the avatar
	/// can refresh.
	/// </summary>
	private void MyPictureCallback (Texture texture)
	{
		if (texture == null) {
			LoadPictureAPI (Util.GetPictureURL ("me", 128, 128), MyPictureCallback);
		} else {
			SceneProperties.imageAvatarFacebook = texture;
			SceneProperties.haveUserPicture=true;
			checkIfUserDataReady ();
			NotificationCenter.DefaultCenter ().PostNotification (
				ZenvirixNaitoManager.Instance.eventManager.gameObject, "ChangeAvatar");								
		}
	}


	/// <summary>
	/// Casts the entry to a string-keyed map and converts its score value; Convert.ToInt32 throws
	/// if the value is not numeric.
	/// </summary>
	private int getScoreFromEntry (object obj)
	{
		Dictionary<string,object>	entry = (Dictionary<string,object>)obj;
		return System.Convert.ToInt32 (entry ["score"]);
	}

	private void checkIfUserDataReady ()
	{
	}

	public static void FriendPictureCallback (Texture texture)
	{
     
	}

	/// <summary>
	/// Waits for the WWW download to finish, then hands the callback whatever texture the request
	/// produced.
	/// </summary>
	private IEnumerator LoadPictureEnumerator (string url, LoadPictureCallback callback )        
	{
		WWW www = new WWW (url);
		yield return www;
		callback (www.texture);
	}

	/// <summary>
	/// Loads in two steps: the graph call returns JSON holding the real image URL, which is saved
	/// in SceneProperties and then downloaded by the coroutine. On a graph error it only logs, and
	/// the callback is never called.
	/// </summary>
	private void LoadPictureAPI (string url, LoadPictureCallback callback)        
	{
		FB.API (url, HttpMethod.GET, result => {
			if (result.Error != null) {
				Util.LogError (result.Error);
				return;
			}
			string pictureUrl = Util.DeserializePictureURLString (result.Text);
			SceneProperties.imageURLFacebook = pictureUrl;
			ZenvirixNaitoManager.Instance.eventManager.StartCoroutine (LoadPictureEnumerator(pictureUrl, callback));
		}); 
	}
        
	private void LoadPictureURL (string url, LoadPictureCallback callback)
	{
		ZenvirixNaitoManager.Instance.eventManager.StartCoroutine (LoadPictureEnumerator (url, callback));
	}

	public void LikeGame (FacebookDelegate likeCallback)
	{
		FB.API ("/v2.2/me/likes/YOUR_FACEBOOK_PAGE_ID", HttpMethod.GET, likeCallback);
	}
		
	public void FeedGame (FacebookDelegate likeCallback)
	{
		FB.Feed (
			string.Empty,
			"https://play.google.com/store/apps/details?id=com.example.naitobattleclash",
			"Join us! Save Naito Land",
			"Collect, summon and attack!",
			"Collect, summon and attack! Join forces with Princess Luna and her faithful warrior of Naito Clans to defend their kingdom from bUbA attack",
			"http://studio.example/NaitoBattleClash/images/logo_large.jpg",
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			null,
			likeCallback);
	}
	
	/// <summary>
	/// Holds the friends last drawn by getFriendList; InviteGame suggests only these, so it is
	/// empty until getFriendList has run.
	/// </summary>
	List<object> randomFriendList = new List<object>();
	public void InviteGame (FacebookDelegate likeCallback)
	{
		List<string> suggestedFriends = new List<string>();
		foreach( Dictionary<string,string> friend in randomFriendList){
			suggestedFriends.Add(friend["id"]);
		}
		FB.AppRequest(
			"Join us to play Naito Battle Clash for free!",
			suggestedFriends.ToArray(),
			null,
			null,
			null,
			"Match, Summon, Attack!",
			"Naito Invitation",
			likeCallback);
	}

	/// <summary>
	/// Draws up to three distinct friends at random. Each pick is copied into an id, first_name and
	/// image_url map and removed from friends, so repeated calls shrink the pool. Example: with 5
	/// friends the first call returns 3 and leaves 2, the second returns 2 and leaves 0, and later
	/// calls return an empty list. friends is assigned only in APICallback, so that callback must
	/// have succeeded first.
	/// </summary>
	public	List<object>	getFriendList ()
	{
		randomFriendList.Clear();
		if(friends.Count >0){
			for( int i=0;i<3;i++){
				// The integer overload of Random.Range excludes the upper bound, so rand is always
				// a valid index.
				int rand = Random.Range(0, friends.Count);
					
				Dictionary<string,object>	friend = (Dictionary<string,object>)friends[rand];
				Dictionary<string,string> friendMap = new Dictionary<string, string>();
				friendMap["id"] = (string)friend["id"];
				friendMap["first_name"] =(string) friend["first_name"];
				Dictionary<string,object>	picture = (Dictionary<string,object>)friend["picture"];
				Dictionary<string,object>	data = (Dictionary<string,object>)picture["data"];
				friendMap["image_url"] =(string) data["url"];
				randomFriendList.Add(friendMap);
				friends.RemoveAt(rand);
				if(friends.Count <=0){
					break;
				}
			}
		}
		return randomFriendList;
	}
	#endregion
}
