/*
 * Exercises the achievement, sign-in and leaderboard singletons through shared helpers.
 * StartServices creates them and runs one frame. SignIn passes credentials through environment
 * variables to the login call. Restart tears down the engine and the service client and starts
 * again. Tests read results from PlayerPrefs, the singletons' static queries and the engine log,
 * where lines beginning "GJAPI:" record the calls the service received. After a Restart, unlocked
 * trophies and the best time stay unknown until the user signs in again, and then they come back
 * from the service.
 */
using System;
using UnityEngine;
using Xunit;

public class ServicesTests : EngineTest
{
	/// <summary>Makes the singletons as the title screen does and runs their first frame.</summary>
	private static void StartServices()
	{
		Singleton<Achievements>.EnsureExistance();
		Singleton<GameSystem>.EnsureExistance();
		Singleton<Leaderboard>.EnsureExistance();
		Engine.Step(0.02f);
	}

	/// <summary>
	/// Both variables are removed in the finally block even if ShowLogin throws, so later tests
	/// start with no credentials. A null argument removes a variable, which is how the failing
	/// sign-in test supplies none.
	/// </summary>
	private static void SignIn(string user, string token)
	{
		Environment.SetEnvironmentVariable("GAMEJOLT_USER", user);
		Environment.SetEnvironmentVariable("GAMEJOLT_TOKEN", token);
		try { GJAPIHelper.Users.ShowLogin(); }
		finally
		{
			Environment.SetEnvironmentVariable("GAMEJOLT_USER", null);
			Environment.SetEnvironmentVariable("GAMEJOLT_TOKEN", null);
		}
	}

	/// <summary>Quits and starts the game again: the service's file and PlayerPrefs stay.</summary>
	private static void Restart()
	{
		Application.Quit();
		Engine.Reset();
		// Clearing the service client drops the signed-in session, so after Restart the tests must
		// call SignIn before remote trophies or the best time reappear.
		GJAPI.Reset();
		StartServices();
	}

	/// <summary>
	/// Counts exact log matches, so a test can check that an event happened once rather than twice.
	/// </summary>
	private static int Count(string line)
	{
		return Engine.log.FindAll(l => l == line).Count;
	}

	[Fact]
	public void AchievementsUnlockAndCount()
	{
		// Starting from 28, the two escapes below reach 30: the first escape (29) must not unlock
		// Kleptomaniac, and the second must.
		PlayerPrefs.SetInt("AchievementData.EscapeCount", 28);
		StartServices();
		Assert.False(Achievements.HasAchieved(Achievements.Identity.LOOT));
		Assert.True(Achievements.DoAchieve(Achievements.Identity.LOOT));
		Assert.True(Achievements.HasAchieved(Achievements.Identity.LOOT));
		Assert.Contains("Achievement Unlocked: LOOT", Engine.log);

		Achievements.DoSteal(Stealable.Identity.Vase);
		Achievements.DoSteal(Stealable.Identity.Vase);
		Assert.Equal(2, PlayerPrefs.GetInt("Looted.Vase"));

		Achievements.EscapeSuccessfully();
		Assert.False(Achievements.HasAchieved(Achievements.Identity.Kleptomaniac));
		Achievements.EscapeSuccessfully();
		Assert.Equal(30, PlayerPrefs.GetInt("AchievementData.EscapeCount"));
		Assert.True(Achievements.HasAchieved(Achievements.Identity.Kleptomaniac));
	}

	[Fact]
	public void TheGeneralTrackerReadsItsSavedAchievementsBackAtStart()
	{
		GameObject table = Engine.Prefab("TVOAchievements");
		table.AddComponent<TVOAchievements>();
		Resources.Register("TVOAchievements", table);
		Achievements.GeneralAchievements before = new Achievements.GeneralAchievements();
		before.Initialize();
		before.Achieve(Achievements.Identity.SweetToothThief);
		before.Achieve(Achievements.Identity.ChocolateFace);
		Achievements.GeneralAchievements after = new Achievements.GeneralAchievements();
		after.Initialize();
		Assert.True(after.HasAchieved(Achievements.Identity.SweetToothThief));
		Assert.True(after.HasAchieved(Achievements.Identity.ChocolateFace));
	}

	[Fact]
	public void SignInOpensOneSessionAndGreets()
	{
		StartServices();
		SignIn("thief", "token");
		Assert.True(Singleton<GameSystem>.Instance.isVerified);
		Assert.Equal(1, Count("GJAPI: session opened for thief"));
		Assert.Equal(1, Count("[Game Jolt notification] Welcome back, thief!"));
		Assert.Contains("Successfully verified user!", Engine.log);
	}

	[Fact]
	public void SignInWithoutCredentialsFails()
	{
		StartServices();
		SignIn(null, null);
		Assert.False(Singleton<GameSystem>.Instance.isVerified);
		Assert.Contains("Failed to verify user!", Engine.log);
		Assert.DoesNotContain(Engine.log, l => l.Contains("session opened"));
	}

	[Fact]
	public void TrophiesAndCountsGoToTheServiceAndComeBack()
	{
		StartServices();
		SignIn("thief", "token");
		Achievements.DoAchieve(Achievements.Identity.LOOT);
		// Unlocking the same trophy a second time sends nothing, so each expected log line appears
		// exactly once.
		Achievements.DoAchieve(Achievements.Identity.LOOT);
		Assert.Equal(1, Count("GJAPI: trophy 4805 achieved by thief"));
		Assert.Equal(1, Count("[Game Jolt notification] Trophy unlocked: Trophy 4805"));
		Achievements.DoSteal(Stealable.Identity.Vase);
		Achievements.Save();
		// Save sends the steal counts as one text value: a bracketed key followed by Name=count
		// entries joined by semicolons, beginning with Vase=1 from the steal above.
		Assert.Contains(Engine.log, l => l.StartsWith("GJAPI: data set 'Achievements.StealCount': [Achievements.StealCount]Vase=1;Jewellery"));

		Restart();
		Assert.False(Achievements.HasAchieved(Achievements.Identity.LOOT));
		SignIn("thief", "token");
		Assert.True(Achievements.HasAchieved(Achievements.Identity.LOOT));
		Assert.False(Achievements.HasAchieved(Achievements.Identity.SpeedThief));
	}

	[Fact]
	public void BestTimeIsSubmittedOnlyWhenSignedIn()
	{
		StartServices();
		Leaderboard.SubmitTime(50f);
		// float.MaxValue means there is no best time yet; a time submitted while signed out is
		// dropped.
		Assert.Equal(float.MaxValue, Leaderboard.bestTimeInSeconds);

		SignIn("thief", "token");
		Assert.True(Leaderboard.IsBestTime(83.4567f));
		Leaderboard.SubmitTime(83.4567f);
		Assert.Equal(83.4567f, Leaderboard.bestTimeInSeconds);
		// 83.4567 s is sent as the score 83457, which is 83456.7 thousandths brought to a whole
		// number, and is labelled with the GetBestTimeString text.
		Assert.Contains("GJAPI: score 'Best Time - 1:23.45' (83457) added to table 19503", Engine.log);
		Assert.False(Leaderboard.IsBestTime(90f));

		Restart();
		Assert.Equal(float.MaxValue, Leaderboard.bestTimeInSeconds);
		SignIn("thief", "token");
		Assert.Equal(83.4567f, Leaderboard.bestTimeInSeconds);
	}

	[Fact]
	public void BestTimeStringShowsHundredths()
	{
		// 83.4567 s gives 1 minute and 23.45, so the hundredths are cut off rather than rounded up
		// to .46.
		Assert.Equal("1:23.45", Leaderboard.GetBestTimeString(83.4567f));
		Assert.Equal("0:07.06", Leaderboard.GetBestTimeString(7.0625f));
	}
}
