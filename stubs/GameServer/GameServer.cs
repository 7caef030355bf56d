// Stand-in for the game's web servers (the *.example hosts and the pages the code probes), see README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Xml;

// A small HTTP server on 127.0.0.1 (WWW sends every request here). It answers the endpoints the game
// calls from what it was given: the data files (GAME_SERVER_DATA's, else the shipped ones), its own voucher
// file and web pages (pages/), the posted scores (kept under dataDir) and the player settings.
public class GameServer
{
	class Score
	{
		public string userid { get; set; }
		public string username { get; set; }
		public string imageURL { get; set; }
		public int levelID { get; set; }
		public string levelType { get; set; }
		public int score { get; set; }
	}

	string scoresFile, redeemedFile;

	public static string Start(string dataDir)
	{
		Directory.CreateDirectory(dataDir);
		GameServer server = new GameServer();
		server.scoresFile = Path.Combine(dataDir, "scores.json");
		server.redeemedFile = Path.Combine(dataDir, "vouchers-redeemed.txt");
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string url = "http://127.0.0.1:" + port;
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(url + "/");
		listener.Start();
		Thread thread = new Thread(() => {
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					server.Answer(context);
				}
				catch (Exception)
				{
				}
			}
		});
		thread.IsBackground = true;
		thread.Start();
		return url;
	}

	void Answer(HttpListenerContext context)
	{
		int status = 200;
		string type = "text/plain";
		byte[] body;
		try
		{
			HttpListenerRequest request = context.Request;
			Dictionary<string, string> args = Fields(request.Url.Query.TrimStart('?'));
			if (request.HttpMethod == "POST")
				foreach (KeyValuePair<string, string> field in Fields(new StreamReader(request.InputStream).ReadToEnd()))
					args[field.Key] = field.Value;
			string path = request.Url.AbsolutePath;
			string page = path.Substring(path.LastIndexOf('/') + 1);
			string reply = null;
			if (path == "/")
			{
				type = "text/html";
				reply = "<!doctype html><html itemscope itemtype=\"http://schema.org/WebPage\"><head><title>Game server</title></head><body></body></html>";
			}
			else if (page == "checkAllVersion.php")
				reply = Versions();
			else if (page == "GetXML.php")
			{
				string file = DataFile(Arg(args, "type"));
				if (file != null)
				{
					type = "text/xml";
					reply = File.ReadAllText(file);
				}
			}
			else if (page == "checkVoucher.php")
			{
				type = "text/xml";
				reply = "<data>" + Hex(Voucher(Arg(args, "imei"), Arg(args, "voucher"))) + "</data>";
			}
			else if (page == "PostScore.php")
				reply = JsonSerializer.Serialize(new Dictionary<string, object> { { "result", PostScore(args) } });
			else if (page == "GetScore.php")
				reply = GetScore(Arg(args, "currentLevel"));
			else if (path.StartsWith("/plus/v1/people/"))
				reply = Person(page);
			else if (File.Exists(Path.Combine(AppContext.BaseDirectory, "GameServer", "pages", page)))
			{
				// The web pages the game shows (announcement, like page), from the server's own folder.
				type = "text/html";
				reply = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "pages", page));
			}
			else if (page == "picture")
			{
				// The stand-in players have no picture: an empty one.
				type = "image/png";
				reply = "";
			}
			if (reply == null)
			{
				status = 404;
				reply = "Not Found";
			}
			body = Encoding.UTF8.GetBytes(reply);
		}
		catch (Exception e)
		{
			status = 500;
			body = Encoding.UTF8.GetBytes(e.Message);
		}
		context.Response.StatusCode = status;
		context.Response.ContentType = type + "; charset=utf-8";
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	static Dictionary<string, string> Fields(string encoded)
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		foreach (string pair in encoded.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0)
				fields[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
		}
		return fields;
	}

	static string Arg(Dictionary<string, string> args, string name)
	{
		string value;
		return args.TryGetValue(name, out value) ? value : "";
	}

	static string Setting(string name, string fallback)
	{
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? fallback : value;
	}

	// The data file of a data set: from the folder GAME_SERVER_DATA names when it holds one, else the shipped one.
	static string DataFile(string dataSet)
	{
		return DataFile(dataSet, Setting("GAME_SERVER_DATA", "")) ?? DataFile(dataSet, Path.Combine(AppContext.BaseDirectory, "Resources"));
	}

	// The first XML file under dir whose name, or else whose root element name, holds the set's name
	// (e.g. CREATURE: Creature*.xml; STORY: <StoryConversation...>).
	static string DataFile(string dataSet, string dir)
	{
		string key = dataSet.ToLowerInvariant();
		if (key.Length == 0 || dir.Length == 0 || !Directory.Exists(dir))
			return null;
		string[] files = Directory.GetFiles(dir, "*.xml", SearchOption.AllDirectories);
		Array.Sort(files, StringComparer.Ordinal);
		foreach (string file in files)
			if (Path.GetFileNameWithoutExtension(file).Replace("_", "").ToLowerInvariant().Contains(key))
				return file;
		foreach (string file in files)
			if (Root(file).Name.ToLowerInvariant().Contains(key))
				return file;
		return null;
	}

	static XmlElement Root(string file)
	{
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.Load(file);
		return doc.DocumentElement;
	}

	// The version of each data set served: its file's root "version" attribute (0 when it has none).
	static string Versions()
	{
		Dictionary<string, int> versions = new Dictionary<string, int>();
		foreach (string dataSet in Enum.GetNames(typeof(XML_Type)))
		{
			string file = DataFile(dataSet);
			int version;
			if (file != null)
				versions[dataSet] = int.TryParse(Root(file).GetAttribute("version"), out version) ? version : 0;
		}
		return JsonSerializer.Serialize(versions);
	}

	// The rewards of a code in vouchers.xml, once per device; otherwise an <error>.
	string Voucher(string imei, string code)
	{
		XmlElement vouchers = Root(Path.Combine(AppContext.BaseDirectory, "GameServer", "vouchers.xml"));
		foreach (XmlElement voucher in vouchers.GetElementsByTagName("voucher"))
		{
			if (voucher.GetAttribute("code") != code.Trim())
				continue;
			string line = imei + "\t" + voucher.GetAttribute("code");
			if (File.Exists(redeemedFile) && Array.IndexOf(File.ReadAllLines(redeemedFile), line) >= 0)
				return "<error>This voucher has already been used</error>";
			File.AppendAllText(redeemedFile, line + "\n");
			return voucher.InnerXml.Trim();
		}
		return "<error>Invalid voucher code</error>";
	}

	// Two hex digits per character, as ZenvirixTools.ConvertHexToString reads them.
	static string Hex(string text)
	{
		StringBuilder hex = new StringBuilder();
		foreach (char c in text)
			hex.Append(((int)c).ToString("x2"));
		return hex.ToString();
	}

	List<Score> Scores()
	{
		return File.Exists(scoresFile) ? JsonSerializer.Deserialize<List<Score>>(File.ReadAllText(scoresFile)) : new List<Score>();
	}

	// Keeps each player's best score per level and level type.
	bool PostScore(Dictionary<string, string> args)
	{
		int level, points;
		if (Arg(args, "userId") == "" || !int.TryParse(Arg(args, "levelId"), out level) || !int.TryParse(Arg(args, "score"), out points))
			return false;
		List<Score> scores = Scores();
		Score entry = scores.Find(s => s.userid == args["userId"] && s.levelID == level && s.levelType == Arg(args, "levelType"));
		if (entry == null)
		{
			entry = new Score { userid = args["userId"], levelID = level, levelType = Arg(args, "levelType") };
			scores.Add(entry);
		}
		entry.username = Arg(args, "userName");
		entry.imageURL = Arg(args, "imageURL");
		entry.score = Math.Max(entry.score, points);
		File.WriteAllText(scoresFile, JsonSerializer.Serialize(scores));
		return true;
	}

	// The scores of the levels up to the player's current one: the game picks each level's own from them.
	string GetScore(string level)
	{
		int current;
		int.TryParse(level, out current);
		List<Score> scores = Scores().FindAll(s => s.levelID <= current);
		scores.Sort((a, b) => b.score.CompareTo(a.score));
		return JsonSerializer.Serialize(new Dictionary<string, object> { { "data", scores } });
	}

	// A Google+ profile of the local player (GAME_PLAYER_ID, GAME_PLAYER_NAME) or a friend (GAME_FRIENDS).
	static string Person(string id)
	{
		string name = id == Setting("GAME_PLAYER_ID", "100001") ? Setting("GAME_PLAYER_NAME", "Player") : null;
		foreach (string entry in Setting("GAME_FRIENDS", "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] friend = entry.Split(':');
			if (name == null && friend.Length > 1 && friend[1].Trim() == id)
				name = friend[0].Trim();
		}
		if (name == null)
			return null;
		return JsonSerializer.Serialize(new Dictionary<string, object> {
			{ "name", new Dictionary<string, string> { { "givenName", name.Split(' ')[0] } } },
			{ "image", new Dictionary<string, string> { { "url", "https://plus.google.com/" + id + "/picture" } } }
		});
	}
}
