// Stand-in of the Game Jolt API helper (GJAPIHelper): the login window (it signs in with the environment
// variables GAMEJOLT_USER and GAMEJOLT_TOKEN), the notifications and the trophy and score windows, which log what they show.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GJAPIHelper
{
	private static GJHWindow _loginWindow;
	private static GJHWindow _trophiesWindow;
	private static GJHWindow _scoresWindow;
	private static uint[] _secretTrophies = new uint[0];
	private static bool _showSecretTrophies;

	internal static void ResetState()
	{
		_loginWindow = null;
		_trophiesWindow = null;
		_scoresWindow = null;
		_secretTrophies = new uint[0];
		_showSecretTrophies = false;
	}

	private static void Notify(string text)
	{
		Debug.Log("[Game Jolt notification] " + text);
	}

	public static class Users
	{
		/// <summary>Opens the login window, which signs in with GAMEJOLT_USER and GAMEJOLT_TOKEN through
		/// GJAPI.Users.Verify; it closes once signed in, and stays open when the sign-in fails.</summary>
		public static void ShowLogin()
		{
			if(_loginWindow == null)
				_loginWindow = new GJHWindow("Game Jolt Login");
			string name = Environment.GetEnvironmentVariable("GAMEJOLT_USER");
			string token = Environment.GetEnvironmentVariable("GAMEJOLT_TOKEN");
			List<string> lines = new List<string>();
			lines.Add("Username: " + name);
			lines.Add("Token: " + (string.IsNullOrEmpty(token) ? "" : "****"));
			_loginWindow.Show(lines);
			GJAPI.Users.Verify(name, token);
			if(GJAPI.userName != null)
				_loginWindow.Dismiss();
			else
				Debug.Log("[Game Jolt Login] sign-in failed");
		}

		public static void DismissLogin()
		{
			if(_loginWindow != null)
				_loginWindow.Dismiss();
		}

		public static void ShowGreetingNotification()
		{
			if(GJAPI.userName != null)
				Notify("Welcome back, " + GJAPI.userName + "!");
		}
	}

	public static class Trophies
	{
		public static GJHWindow window
		{
			get
			{
				if(_trophiesWindow == null)
					_trophiesWindow = new GJHWindow("Game Jolt Trophies");
				return _trophiesWindow;
			}
		}

		/// <summary>Shows the signed-in user's trophies; the secret ones not yet achieved are listed as ???
		/// when SetSecretTrophies asked to show them, else left out.</summary>
		public static void ShowTrophies()
		{
			List<uint> achieved = GJAPI.UserTrophies();
			List<string> lines = new List<string>();
			foreach(uint id in achieved)
				lines.Add(new GJTrophy(id, true).Title + " (achieved)");
			if(_showSecretTrophies)
			{
				foreach(uint id in _secretTrophies)
				{
					if(!achieved.Contains(id))
						lines.Add("??? (secret)");
				}
			}
			window.Show(lines);
		}

		public static void ShowTrophyUnlockNotification(uint id)
		{
			Notify("Trophy unlocked: " + new GJTrophy(id, true).Title);
		}

		public static void SetSecretTrophies(uint[] ids, bool show)
		{
			_secretTrophies = ids ?? new uint[0];
			_showSecretTrophies = show;
		}
	}

	public static class Scores
	{
		public static GJHWindow window
		{
			get
			{
				if(_scoresWindow == null)
					_scoresWindow = new GJHWindow("Game Jolt Leaderboards");
				return _scoresWindow;
			}
		}

		/// <summary>Shows every table's scores, best first.</summary>
		public static void ShowLeaderboards()
		{
			window.Show(GJAPI.ScoreLines());
		}

		public static void DismissLeaderboards()
		{
			window.Dismiss();
		}
	}
}
