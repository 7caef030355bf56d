using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Reads the Facebook Graph replies. Objects come back as Dictionary&lt;string, object&gt;, arrays
/// as List&lt;object&gt;; a reply that is not JSON counts as empty.
/// </summary>
public static class Util
{
	public static void LogError(string message)
	{
		Debug.LogError(message);
	}

	/// <summary>
	/// Graph query for the picture of a user; with redirect=false the reply is JSON holding the
	/// picture's url.
	/// </summary>
	public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
	{
		string url = "/" + facebookID + "/picture?redirect=false";
		if (width != null) url += "&width=" + width;
		if (height != null) url += "&height=" + height;
		if (type != null) url += "&type=" + type;
		return url;
	}

	/// <summary>
	/// The url in a picture reply {"data":{"url":...}}, or null.
	/// </summary>
	public static string DeserializePictureURLString(string response)
	{
		Dictionary<string, object> data = Field(Deserialize(response), "data") as Dictionary<string, object>;
		return Field(data, "url") as string;
	}

	/// <summary>
	/// The plain fields of a profile reply (id, first_name...) as text.
	/// </summary>
	public static Dictionary<string, string> DeserializeJSONProfile(string response)
	{
		Dictionary<string, string> profile = new Dictionary<string, string>();
		Dictionary<string, object> reply = Deserialize(response) as Dictionary<string, object>;
		if (reply != null) {
			foreach (KeyValuePair<string, object> field in reply) {
				if (field.Value != null && !(field.Value is Dictionary<string, object>) && !(field.Value is List<object>)) {
					profile[field.Key] = System.Convert.ToString(field.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
			}
		}
		return profile;
	}

	/// <summary>
	/// The friend entries of the profile reply's invitable_friends.data, or an empty list.
	/// </summary>
	public static List<object> DeserializeJSONFriends(string response)
	{
		List<object> friends = Field(Field(Deserialize(response), "invitable_friends"), "data") as List<object>;
		return friends ?? new List<object>();
	}

	/// <summary>
	/// A /me/likes/PAGE reply lists the page in data only when the user likes it.
	/// </summary>
	public static bool hasLikedNaito(string graphResponse)
	{
		List<object> likes = Field(Deserialize(graphResponse), "data") as List<object>;
		return likes != null && likes.Count > 0;
	}

	/// <summary>
	/// True when the reply has the key: "id" for a posted feed, "request" for sent invites.
	/// </summary>
	public static bool isFeedSuccess(string response, string key)
	{
		Dictionary<string, object> reply = Deserialize(response) as Dictionary<string, object>;
		return reply != null && reply.ContainsKey(key);
	}

	private static object Field(object json, string key)
	{
		Dictionary<string, object> obj = json as Dictionary<string, object>;
		object value = null;
		if (obj != null) {
			obj.TryGetValue(key, out value);
		}
		return value;
	}

	private static object Deserialize(string json)
	{
		if (string.IsNullOrEmpty(json)) {
			return null;
		}
		try {
			using (JsonDocument doc = JsonDocument.Parse(json)) {
				return ToObject(doc.RootElement);
			}
		} catch (JsonException) {
			return null;
		}
	}

	private static object ToObject(JsonElement e)
	{
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			Dictionary<string, object> obj = new Dictionary<string, object>();
			foreach (JsonProperty p in e.EnumerateObject()) {
				obj[p.Name] = ToObject(p.Value);
			}
			return obj;
		case JsonValueKind.Array:
			List<object> list = new List<object>();
			foreach (JsonElement item in e.EnumerateArray()) {
				list.Add(ToObject(item));
			}
			return list;
		case JsonValueKind.String:
			return e.GetString();
		case JsonValueKind.Number:
			long l;
			if (e.TryGetInt64(out l)) {
				return l;
			}
			return e.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			return null;
		}
	}
}
