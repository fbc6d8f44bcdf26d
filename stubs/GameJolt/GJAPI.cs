// Stand-in of the Game Jolt API (GJAPI): sign-in, sessions, scores, data and trophies, kept in memory and in
// a file beside PlayerPrefs (gamejolt.txt in PLAYERPREFS_DIR, the working folder when unset). It never calls a server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class GJAPI
{
	public const string FileName = "gamejolt.txt";

	/// <summary>Raised when the application quits, after Init.</summary>
	public static Action QuitCallback;

	private class ScoreEntry
	{
		public string score;
		public uint sort;
		public string user;
		public string extraData;
	}

	private static bool _verbose;
	private static GameObject _host;
	private static string _userName;
	private static bool _sessionOpen;
	private static bool _loaded;

	/// <summary>Data per user name; "" holds the game's global data.</summary>
	private static readonly Dictionary<string, Dictionary<string, string>> _data = new Dictionary<string, Dictionary<string, string>>();
	private static readonly Dictionary<string, List<uint>> _trophies = new Dictionary<string, List<uint>>();
	private static readonly SortedDictionary<uint, List<ScoreEntry>> _scores = new SortedDictionary<uint, List<ScoreEntry>>();

	internal static string userName
	{
		get { return _userName; }
	}

	/// <summary>Host side: the file that keeps the data, trophies and scores.</summary>
	public static string path
	{
		get
		{
			string dir = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
			return Path.Combine(string.IsNullOrEmpty(dir) ? Directory.GetCurrentDirectory() : dir, FileName);
		}
	}

	public static void Init(int gameId, string privateKey, bool verbose, int version)
	{
		_verbose = verbose;
		if(!_host)
		{
			// The API lives on an object of its own that outlasts level loads and hears the quit.
			_host = new GameObject("_GameJoltAPI");
			_host.AddComponent<QuitListener>();
			UnityEngine.Object.DontDestroyOnLoad(_host);
		}
		Log("initialised for game " + gameId + " (API version " + version + ")");
	}

	/// <summary>Host side (tests): signs out and forgets the callbacks, the data in memory and the helper's
	/// windows with their handlers; the file is read again at the next use.</summary>
	public static void Reset()
	{
		QuitCallback = null;
		Users.VerifyCallback = null;
		Data.GetCallback = null;
		Data.GetKeysCallback = null;
		Trophies.GetAllCallback = null;
		_verbose = false;
		_host = null;
		_userName = null;
		_sessionOpen = false;
		_loaded = false;
		_data.Clear();
		_trophies.Clear();
		_scores.Clear();
		GJAPIHelper.ResetState();
	}

	private sealed class QuitListener : MonoBehaviour
	{
		private void OnApplicationQuit()
		{
			// A listener left from before a Reset stays quiet.
			if(gameObject != _host)
				return;
			Log("quit");
			if(QuitCallback != null)
				QuitCallback();
		}
	}

	private static void Log(string message)
	{
		if(_verbose)
			Debug.Log("GJAPI: " + message);
	}

	private static bool CheckUser(string action)
	{
		if(_userName != null)
			return true;
		Log(action + " failed: no verified user");
		return false;
	}

	#region Users

	public static class Users
	{
		public static Action<bool> VerifyCallback;

		/// <summary>Signs the user in when both the name and the token are given, else signs out; then
		/// raises VerifyCallback with the result.</summary>
		public static void Verify(string name, string token)
		{
			bool success = !string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(token);
			_userName = success ? name : null;
			_sessionOpen = false;
			Log(success ? "user " + name + " verified" : "user verification failed");
			if(VerifyCallback != null)
				VerifyCallback(success);
		}
	}

	#endregion

	#region Sessions

	public static class Sessions
	{
		public static void Open()
		{
			if(!CheckUser("session open"))
				return;
			_sessionOpen = true;
			Log("session opened for " + _userName);
		}

		public static void Close()
		{
			if(!_sessionOpen)
				return;
			_sessionOpen = false;
			Log("session closed for " + _userName);
		}

		public static void Ping(bool active)
		{
			if(!_sessionOpen)
			{
				Log("ping failed: no open session");
				return;
			}
			Log("session ping (" + (active ? "active" : "idle") + ")");
		}
	}

	#endregion

	#region Scores

	public static class Scores
	{
		/// <summary>Adds the signed-in user's score to a table, whose entries stay sorted by their sort
		/// value (lowest first; equal values keep their order).</summary>
		public static void Add(string score, uint sort, uint table, string extraData)
		{
			if(!CheckUser("score add"))
				return;
			Load();
			ScoreEntry entry = new ScoreEntry();
			entry.score = score;
			entry.sort = sort;
			entry.user = _userName;
			entry.extraData = extraData ?? "";
			Insert(table, entry);
			Save();
			Log("score '" + score + "' (" + sort + ") added to table " + table);
		}
	}

	private static void Insert(uint table, ScoreEntry entry)
	{
		List<ScoreEntry> entries;
		if(!_scores.TryGetValue(table, out entries))
			_scores[table] = entries = new List<ScoreEntry>();
		int index = entries.FindIndex(e => e.sort > entry.sort);
		entries.Insert(index < 0 ? entries.Count : index, entry);
	}

	/// <summary>Each table's entries as text lines, best first (for the helper's window).</summary>
	internal static List<string> ScoreLines()
	{
		Load();
		List<string> lines = new List<string>();
		foreach(KeyValuePair<uint, List<ScoreEntry>> table in _scores)
		{
			lines.Add("Table " + table.Key + ":");
			for(int i = 0; i < table.Value.Count; i++)
				lines.Add("  " + (i + 1) + ". " + table.Value[i].user + ": " + table.Value[i].score);
		}
		return lines;
	}

	#endregion

	#region Data

	public static class Data
	{
		public static Action<string> GetCallback;
		public static Action<string[]> GetKeysCallback;

		/// <summary>Raises GetCallback with the stored value, or "" when there is none.</summary>
		public static void Get(string key, bool userData)
		{
			string value;
			Dictionary<string, string> store = Store(userData, "data get");
			if(store == null || !store.TryGetValue(key, out value))
				value = "";
			Log("data get '" + key + "': " + (value.Length == 0 ? "nothing stored" : value));
			if(GetCallback != null)
				GetCallback(value);
		}

		public static void Set(string key, string value, bool userData)
		{
			Dictionary<string, string> store = Store(userData, "data set");
			if(store == null)
				return;
			store[key] = value ?? "";
			Save();
			Log("data set '" + key + "': " + value);
		}

		/// <summary>Raises GetKeysCallback with the stored keys.</summary>
		public static void GetKeys(bool userData)
		{
			Dictionary<string, string> store = Store(userData, "data get keys");
			string[] keys = store == null ? new string[0] : new List<string>(store.Keys).ToArray();
			if(GetKeysCallback != null)
				GetKeysCallback(keys);
		}

		/// <summary>The signed-in user's store, or the game's; null when user data is asked with nobody signed in.</summary>
		private static Dictionary<string, string> Store(bool userData, string action)
		{
			if(userData && !CheckUser(action))
				return null;
			Load();
			string owner = userData ? _userName : "";
			Dictionary<string, string> store;
			if(!_data.TryGetValue(owner, out store))
				_data[owner] = store = new Dictionary<string, string>();
			return store;
		}
	}

	#endregion

	#region Trophies

	public static class Trophies
	{
		public static Action<GJTrophy[]> GetAllCallback;

		public static void Add(uint id)
		{
			if(!CheckUser("trophy add"))
				return;
			List<uint> ids = UserTrophies();
			if(ids.Contains(id))
				return;
			ids.Add(id);
			Save();
			Log("trophy " + id + " achieved by " + _userName);
		}

		/// <summary>Raises GetAllCallback with the signed-in user's trophies (none when nobody is signed in).</summary>
		public static void GetAll()
		{
			List<GJTrophy> trophies = new List<GJTrophy>();
			if(CheckUser("trophies get"))
			{
				foreach(uint id in UserTrophies())
					trophies.Add(new GJTrophy(id, true));
			}
			if(GetAllCallback != null)
				GetAllCallback(trophies.ToArray());
		}
	}

	/// <summary>The ids of the trophies the signed-in user has achieved, in the order achieved.</summary>
	internal static List<uint> UserTrophies()
	{
		Load();
		List<uint> ids;
		if(_userName == null)
			return new List<uint>();
		if(!_trophies.TryGetValue(_userName, out ids))
			_trophies[_userName] = ids = new List<uint>();
		return ids;
	}

	#endregion

	#region File

	// One record a line, tab-separated: data <user> <key> <value>; trophy <user> <id>;
	// score <table> <sort> <user> <score> <extra data>.
	private static void Load()
	{
		if(_loaded)
			return;
		_loaded = true;
		if(!File.Exists(path))
			return;
		foreach(string line in File.ReadAllLines(path))
		{
			string[] parts = line.Split('\t');
			for(int i = 0; i < parts.Length; i++)
				parts[i] = Unescape(parts[i]);
			if(parts[0] == "data" && parts.Length == 4)
			{
				Dictionary<string, string> store;
				if(!_data.TryGetValue(parts[1], out store))
					_data[parts[1]] = store = new Dictionary<string, string>();
				store[parts[2]] = parts[3];
			}
			else if(parts[0] == "trophy" && parts.Length == 3)
			{
				List<uint> ids;
				if(!_trophies.TryGetValue(parts[1], out ids))
					_trophies[parts[1]] = ids = new List<uint>();
				ids.Add(uint.Parse(parts[2], CultureInfo.InvariantCulture));
			}
			else if(parts[0] == "score" && parts.Length == 6)
			{
				ScoreEntry entry = new ScoreEntry();
				entry.sort = uint.Parse(parts[2], CultureInfo.InvariantCulture);
				entry.user = parts[3];
				entry.score = parts[4];
				entry.extraData = parts[5];
				Insert(uint.Parse(parts[1], CultureInfo.InvariantCulture), entry);
			}
		}
	}

	private static void Save()
	{
		StringBuilder text = new StringBuilder();
		foreach(KeyValuePair<string, Dictionary<string, string>> store in _data)
		{
			foreach(KeyValuePair<string, string> pair in store.Value)
				Line(text, "data", store.Key, pair.Key, pair.Value);
		}
		foreach(KeyValuePair<string, List<uint>> user in _trophies)
		{
			foreach(uint id in user.Value)
				Line(text, "trophy", user.Key, id.ToString(CultureInfo.InvariantCulture));
		}
		foreach(KeyValuePair<uint, List<ScoreEntry>> table in _scores)
		{
			foreach(ScoreEntry e in table.Value)
				Line(text, "score", table.Key.ToString(CultureInfo.InvariantCulture), e.sort.ToString(CultureInfo.InvariantCulture), e.user, e.score, e.extraData);
		}
		File.WriteAllText(path, text.ToString());
	}

	private static void Line(StringBuilder text, params string[] fields)
	{
		for(int i = 0; i < fields.Length; i++)
			text.Append(i == 0 ? "" : "\t").Append(fields[i].Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"));
		text.Append('\n');
	}

	private static string Unescape(string s)
	{
		StringBuilder result = new StringBuilder();
		for(int i = 0; i < s.Length; i++)
		{
			if(s[i] == '\\' && i + 1 < s.Length)
			{
				char next = s[++i];
				result.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next);
			}
			else
				result.Append(s[i]);
		}
		return result.ToString();
	}

	#endregion
}
