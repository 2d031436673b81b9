// Stand-in for the id.net SDK: sign-in, online saves and scores kept in memory, and the site licence
// check, which always refuses (the game then shows its blacklist panel). Callbacks run before the
// call returns. Sign-in takes the nickname in the environment variable IDNET_NICKNAME and is refused
// without one.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Idnet
{
	public enum GameMode { LocalSave, OnlineSave }

	public class User
	{
		public static User Current => I.user;
		public static bool LoggedIn() => Current != null;
		public string Nickname;
		public int BestScore;
	}

	public static Idnet I = new Idnet();

	public GameMode CurrentMode = GameMode.LocalSave;
	public bool IsBlacklisted, IsSponsor, TimerLeaderboard;
	User user;
	readonly Dictionary<string, object> saves = new Dictionary<string, object>();
	readonly Dictionary<string, Dictionary<string, int>> tables = new Dictionary<string, Dictionary<string, int>>();

	public void Initialize(string appId, bool debug) => Debug.Log("id.net: initialised for " + appId);

	public void Protection(Action<Exception> callback)
	{
		IsBlacklisted = true;
		Debug.Log("id.net: this site has no licence");
		callback(null);
	}

	Exception SignIn()
	{
		string nickname = Environment.GetEnvironmentVariable("IDNET_NICKNAME");
		user = string.IsNullOrEmpty(nickname) ? null : new User { Nickname = nickname };
		return user == null ? new Exception("id.net: sign-in refused") : null;
	}

	public void Login(Action<Exception> callback) => callback(SignIn());
	public void Register(Action<Exception> callback) => callback(SignIn());
	public void AutoLogin(Action<User, Exception> callback) { Exception e = SignIn(); callback(user, e); }
	public void Logout() => user = null;

	public void Post<T>(string key, T value) => saves[key] = value;

	public void Get<T>(string key, Action<KeyValuePair<string, T>, Exception> callback)
	{
		if (saves.TryGetValue(key, out object value)) callback(new KeyValuePair<string, T>(key, (T)value), null);
		else callback(new KeyValuePair<string, T>(key, default), new Exception("id.net: nothing saved under " + key));
	}

	public void DeleteKey(string key, Action<Exception> callback)
	{
		saves.Remove(key);
		callback?.Invoke(null);
	}

	/// <summary>Keeps the user's best score in the table: the lowest when TimerLeaderboard, else the highest.</summary>
	public void PostHighscore(int score, string table, Action<long, Exception> callback)
	{
		if (user == null) { callback(0, new Exception("id.net: not signed in")); return; }
		if (!tables.ContainsKey(table)) tables[table] = new Dictionary<string, int>();
		Dictionary<string, int> scores = tables[table];
		if (!scores.TryGetValue(user.Nickname, out int best) || (TimerLeaderboard ? score < best : score > best)) scores[user.Nickname] = score;
		callback(score, null);
	}

	public void GetBestScore(string table, Action<Exception> callback)
	{
		if (user == null) { callback(new Exception("id.net: not signed in")); return; }
		user.BestScore = tables.TryGetValue(table, out var scores) && scores.TryGetValue(user.Nickname, out int best) ? best : 0;
		callback(null);
	}

	public void Leaderboard(string table)
	{
		Debug.Log("id.net leaderboard " + table + ":");
		if (!tables.TryGetValue(table, out var scores)) return;
		int rank = 0;
		foreach (var s in TimerLeaderboard ? scores.OrderBy(s => s.Value) : scores.OrderByDescending(s => s.Value))
			Debug.Log("  " + ++rank + ". " + s.Key + " " + s.Value);
	}

	public void Y8LogoClicked() => Application.OpenURL("https://www.y8.com");
	public void IdnetLogoClick() => Application.OpenURL("https://www.id.net");
}
