using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Base of the game data collections. Each one is read from XML into a fresh object, which then
/// takes the place of the old data through ClearData and Save; the version in the XML is what
/// getLatestData compares with the game server's. A downloaded collection is kept in
/// persistentDataPath/Resources/Data/, one file per data type, until Clear Cache empties the folder.
/// </summary>
public abstract class NaitoDataCollections {

	protected XML_Type typeVersion;
	protected int currentVersion;

	protected abstract void Save();

	/// <summary>
	/// Collections kept only in memory have nothing to clear.
	/// </summary>
	protected virtual void ClearData() {
	}

	private string DownloadedFile {
		get { return Application.persistentDataPath + "/Resources/Data/" + typeVersion + ".xml"; }
	}

	/// <summary>
	/// Loads the given text, or the downloaded collection when it is kept and its version is higher.
	/// </summary>
	public void LoadFromText<T>(string xmlText) where T : NaitoDataCollections {
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		T data = (T)serializer.Deserialize(new StringReader(xmlText));
		if (File.Exists(DownloadedFile)) {
			T downloaded = (T)serializer.Deserialize(new StringReader(File.ReadAllText(DownloadedFile)));
			if (downloaded.currentVersion > data.currentVersion) {
				data = downloaded;
			}
		}
		Store(data);
	}

	/// <summary>
	/// Run as a coroutine. Downloads the collection only when the server's version is newer than
	/// the one recorded by DBAccess.UpdateVersion; the callback gets true when new data was stored.
	/// </summary>
	public IEnumerator getLatestData<T>(Action<bool> callback) where T : NaitoDataCollections {
		ZenvirixEventUIManager eventManager = ZenvirixNaitoManager.Instance.eventManager;
		bool done = false;
		int serverVersion = -1;
		eventManager.getVersion(typeVersion, (int version) => {
			serverVersion = version;
			done = true;
		});
		while (!done) {
			yield return null;
		}

		int storedVersion = -1;
		DataTable table = DBAccess.ConnectionGame.ExecuteQuery("SELECT version FROM DataVersion where type = {0}", typeVersion.ToString());
		if (table.Rows.Count > 0) {
			storedVersion = (int)table[0]["version"];
		}
		if (serverVersion <= storedVersion) {
			callback(false);
			yield break;
		}

		T data = null;
		done = false;
		eventManager.LoadObjectFromURL<T>(ZenvirixTools.getURLXML(typeVersion), (T result) => {
			data = result;
			done = true;
		});
		while (!done) {
			yield return null;
		}

		if (data != null) {
			Directory.CreateDirectory(Path.GetDirectoryName(DownloadedFile));
			using (StreamWriter writer = new StreamWriter(DownloadedFile)) {
				new XmlSerializer(typeof(T)).Serialize(writer, data);
			}
			Store(data);
		}
		callback(data != null);
	}

	private void Store(NaitoDataCollections data) {
		data.typeVersion = typeVersion;
		data.ClearData();
		data.Save();
	}
}
