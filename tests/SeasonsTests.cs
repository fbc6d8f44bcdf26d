/*
 * Tests the seasonal content of the house. It covers which holiday shows for today's date or for
 * an override passed to Begin, the props spawned for it and their counts in the look line, the
 * steals that add up to a holiday's achievement, and the Halloween ghost, lightning and reaper.
 * Most tests run in-process; the last two run the built example at a set clock time through
 * ExampleRun.At and search its output text. Changes to the static HouseScene.ChecklistItems are
 * put back in a finally block, so later tests see the usual list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The seasons in the house: the holiday of the date (today's in-process, others in the built example
/// run under faketime), the controller's override, the seasonal items and their counts, the ghost,
/// the lightning, and the reaper's arrival turning the night ominous and spooky.
/// </summary>
public class SeasonsTests : HouseGameTest
{
	[Fact]
	public void TodaysHolidayIsShownWithItsPropsAndTheKickstarterWindowStaysShut()
	{
		Begin();
		// The holidays shown in this run, as logged.
		List<string> shown = Engine.log.FindAll(l => l.StartsWith("Show Seasonal: "));
		foreach(Transform root in GameObject.Find("Seasonal").transform)
		{
			Seasonal season = root.GetComponent<Seasonal>();
			// Each holiday's root is active exactly when its season is on, and only the active
			// ones are logged as shown.
			Assert.Equal(Seasonal.IsSeason(season.holiday), season.gameObject.activeSelf);
			Assert.Equal(season.gameObject.activeSelf, shown.Contains("Show Seasonal: " + season.holiday));
			foreach(SeasonalSpawner spawner in season.GetComponentsInChildren<SeasonalSpawner>())
				Assert.Contains(spawner.locations, spot => spot.childCount > 0);
		}
		// The look has one seasonal line for each holiday shown.
		Assert.Equal(shown.Count, Look().FindAll(l => l.StartsWith("seasonal: ")).Count);
		// The letters' holiday is expected to be off for today's date.
		Assert.DoesNotContain("Show Seasonal: Kickstarter", shown);
		Assert.Empty(Engine.exceptions);
	}

	[Theory]
	[InlineData(SeasonHoliday.Christmas, "Present", "Christmas Present", Achievements.Identity.PresentFiend, 10)]
	[InlineData(SeasonHoliday.Christmas, "Candy cane", "Candy Cane", Achievements.Identity.SweetToothThief, 12)]
	[InlineData(SeasonHoliday.AustraliaDay, "Australian flag", "Australian Flag", Achievements.Identity.FlagFinder, 10)]
	[InlineData(SeasonHoliday.Easter, "Chocolate bunny", "Chocolate Bunny", Achievements.Identity.ChocolateFace, 5)]
	[InlineData(SeasonHoliday.Halloween, "Candy", "Candy", Achievements.Identity.TrickedNTreated, 10)]
	public void TheOverridesHolidayIsShownAndItsItemsCountToTheirAchievementInOneRun(SeasonHoliday holiday, string prop, string nicename, Achievements.Identity achievement, int count)
	{
		Begin(holiday);
		// With an override, only that holiday is shown.
		Assert.Equal(new[] { "Show Seasonal: " + holiday }, Engine.log.FindAll(l => l.StartsWith("Show Seasonal: ")));
		// The props are taken one by one, each going straight into the loot with none held, and
		// the achievement stays locked until the last of them.
		for(int i = 0; i < count; i++)
		{
			Assert.False(Achievements.HasAchieved(achievement));
			Assert.Equal("Take '" + nicename + "'", TakeProp(prop));
			Assert.False(thief.isHolding);
		}
		// Each spawned once, in the holiday's season too.
		Assert.Null(GameObject.Find(prop + "(Clone)"));
		// The achievement is unlocked on the final take and logged.
		Assert.True(Achievements.HasAchieved(achievement));
		Assert.Contains("Achievement Unlocked: " + achievement, Engine.log);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheFifthSoulInAJarOverRunsGivesSoulCollector()
	{
		// Earlier runs took four jars (each the same path as this one's), saved at their end.
		for(int i = 0; i < 4; i++)
			Achievements.DoSteal(Stealable.Identity.SoulInAJar);
		// Four steals fall short of SoulCollector. Save and Engine.Reset carry the count into the
		// next run.
		Assert.False(Achievements.HasAchieved(Achievements.Identity.SoulCollector));
		Achievements.Save();
		Engine.Reset();

		// At Halloween a random list may put the jar in its second-to-last slot (ThiefChecklist.GenerateRandomList).
		HouseScene.ChecklistItems[5] = Stealable.Identity.SoulInAJar;
		try
		{
			Begin(SeasonHoliday.Halloween);
		}
		finally
		{
			// Slot 5's usual item is put back even if Begin throws, since the array is shared by
			// every test.
			HouseScene.ChecklistItems[5] = Stealable.Identity.PerfumeBottle;
		}
		Assert.Contains("  [ ] Soul In A Jar", Look());
		// Because the jar is on the list, taking it also strikes it off. The steal is logged with
		// the total of 5 and unlocks the achievement.
		Assert.Equal("Take 'Soul In A Jar'", TakeProp("Soul in a jar"));
		Assert.Contains("  [x] Soul In A Jar", Look());
		Assert.Contains("Seasonal Steal: SoulInAJar, 5", Engine.log);
		Assert.True(Achievements.HasAchieved(Achievements.Identity.SoulCollector));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void OutsideTheirYearTheLettersTheOverrideShowsAreOnlyCarried()
	{
		Begin(SeasonHoliday.Kickstarter);
		// The look line counts repeated props, as in "2 Letter K".
		Assert.Contains("seasonal: Kickstarter: Kickstarter banner, Letter A, Letter C, Letter E, Letter I, 2 Letter K, 2 Letter R, Letter S, 2 Letter T", Look());
		// Out of their window the letters are only picked up and held, and no Found Letter line is
		// logged.
		Assert.Equal("Take 'K'", TakeProp("Letter K"));
		Assert.True(thief.isHolding);
		Assert.DoesNotContain(Engine.log, l => l.StartsWith("Found Letter"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PropsThatCantBeStolenAreCountedToo()
	{
		Begin(SeasonHoliday.ValentinesDay);
		// Three, in their season too.
		int roses = Array.FindAll(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "Roses(Clone)").Length;
		Assert.Equal(3, roses);
		// The count of Roses clones must match the number in the look line, even though roses
		// can't be stolen.
		Assert.Contains("seasonal: ValentinesDay: Hearts, " + roses + " Roses", Look());
	}

	[Fact]
	public void TheGhostLeavesCandyForTheThiefThenAppearsBehindHimAndFollows()
	{
		Begin(SeasonHoliday.Halloween);
		Transform ghost = GameObject.FindWithTag("Ghost").transform;
		Assert.Contains(Look(), l => l.StartsWith("seasonal: Halloween: Pumpkins, Ghost, "));
		// The ghost's candy does not appear before the thief comes near.
		Do("wait 2");
		Assert.Null(GameObject.Find("Bag of candy(Clone)"));

		// The thief comes into the dining room: the ghost fades away, leaving its candy.
		Aim(-2.4f, 1f, 7.5f, "Ghost");
		Do("wait 1");
		Assert.DoesNotContain(Look(), l => l.StartsWith("seasonal: Halloween: Pumpkins, Ghost, "));
		Assert.Equal("Take 'Candy'", TakeProp("Bag of candy"));
		// After the candy is taken, the ghost stands 0.4 to 1 m from him on the far side of where
		// he faces; the negative dot product with his forward means behind.
		Vector3 behind = ghost.position - thief.position;
		Assert.InRange(behind.magnitude, 0.4f, 1f);
		Assert.True(Vector3.Dot(behind, thief.transform.forward) < 0f);
		Assert.True(ghost.Find("Face").GetComponent<Renderer>().enabled);
		Do("wait 1");
		// A second later the ghost is listed again.
		Assert.Contains(Look(), l => l.StartsWith("seasonal: Halloween: Pumpkins, Ghost, "));

		// He walks off; it follows him to its standing distance.
		Do("axis Vertical 1 1", "wait 2");
		// The ghost keeps 1.8 to 2.3 m from him while following.
		Assert.InRange(Vector3.Distance(ghost.position, thief.position), 1.8f, 2.3f);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void OnceSpookyLightningStrikesAboutTheHouseAndANearStrikeFlashes()
	{
		Begin(SeasonHoliday.Halloween);
		Assert.DoesNotContain(Look(), l => l.StartsWith("night: "));
		// The reaper's arrival sequence fires its spooky event.
		Array.Find(UnityEngine.Object.FindObjectsOfType<HalloweenUSEvent>(), e => e.state == HalloweenUSEvent.State.Spooky).FireEvent();
		// Steps frames of the host's length, at most 800 of them, until the first bolt appears
		// along with its one-shot sound.
		for(int i = 0; i < 800 && !GameObject.Find("Lightning bolt(Clone)"); i++)
			Engine.Step(Host.FrameLength);
		Assert.NotNull(GameObject.Find("Lightning bolt(Clone)"));
		Assert.NotNull(GameObject.Find("One shot audio"));
		Do("wait 10");
		// Ten seconds on, the night has its fog, rain and lightning.
		Assert.Contains("night: fog 0.25, rain 0.60, lightning", Look());

		// A strike 3 m in front of the thief's eyes draws a screen flash and lights the windows'
		// emission; the flash is gone within 3 s.
		UnityEngine.Object.FindObjectOfType<LightningManager>().StrikeAt(thief.lookTransform.position + thief.lookTransform.forward * 3f);
		Do("wait 0.02");
		Assert.Contains("gui: texture ", Look());
		Assert.True(GameObject.Find("Windows").GetComponent<Renderer>().sharedMaterial.GetColor("_Emission").r > 0f);
		Do("wait 3");
		Assert.DoesNotContain("gui: texture ", Look());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AStrikeBeforeTheStormPulsesTheWindowsAndAFarOneFlashesTheScreenLess()
	{
		Begin(SeasonHoliday.Halloween);
		Material windows = GameObject.Find("Windows").GetComponent<Renderer>().sharedMaterial;
		// Before the spooky event, a strike 4 m ahead still pulses the windows. Its flash is drawn
		// with an alpha of 0.5 to 0.9, short of full.
		UnityEngine.Object.FindObjectOfType<LightningManager>().StrikeAt(thief.lookTransform.position + thief.lookTransform.forward * 4f);
		Do("wait 0.02");
		Assert.True(windows.GetColor("_Emission").r > 0f);
		Assert.InRange(GUI.drawn.Find(d => d.kind == "Texture" && d.text == "").color.a, 0.5f, 0.9f);
		Do("wait 1");
		// A second later the emission is back to 0.
		Assert.Equal(0f, windows.GetColor("_Emission").r);
	}

	[Fact]
	public void UnderFaketimeAtHalloween2026TheReaperArrivesWithTheClockAndTheStormAndDoomsTheThief()
	{
		// Three seconds at the title, Space, then six seconds in and 180 s more to pass the
		// owner's 180 s countdown. Twenty looks half a second apart, and one more after ten
		// seconds, catch the reaper's arrival.
		List<string> commands = new List<string> { "wait 3", "press Space", "wait 6", "look", "wait 180" };
		for(int i = 0; i < 20; i++)
			commands.AddRange(new[] { "wait 0.5", "look" });
		commands.AddRange(new[] { "wait 10", "look" });
		string output = ExampleRun.At("2026-10-31 20:00:00", prefsDir, commands.ToArray());
		Assert.Contains("Show Seasonal: Halloween", output);
		Assert.DoesNotContain("Show Seasonal: Kickstarter", output);
		Assert.Contains("seasonal: Halloween: Pumpkins, Ghost, Black cat, 10 Candy, Skull, Soul in a jar, Witch's hat", output);
		Assert.Contains("Spawning Clock!", output);
		// Only the form of the fog and rain values is matched, to two decimals, not their exact
		// numbers.
		Assert.Matches(@"night: a clock spinning and chiming, fog 0\.\d\d, rain 0\.\d\d, lightning", output);
		Assert.Contains("text: The Reaper has doomed your soul!", output);
		Assert.Contains("Achievement Unlocked: ReaperWhatYouSow", output);
	}

	[Fact]
	public void UnderFaketimeInTheir2014WindowTheLettersAreShown()
	{
		// The same title and start steps as above, then a single look.
		string output = ExampleRun.At("2014-11-10 12:00:00", prefsDir, "wait 3", "press Space", "wait 6", "look");
		Assert.Contains("Show Seasonal: Kickstarter", output);
		Assert.Contains("seasonal: Kickstarter: Kickstarter banner, Letter A, Letter C, Letter E, Letter I, 2 Letter K, 2 Letter R, Letter S, 2 Letter T", output);
		Assert.DoesNotContain("Show Seasonal: Halloween", output);
	}

	/// <summary>Takes a prop a spawner placed (the first of that name) where it stands. The prompt it showed.</summary>
	private string TakeProp(string name)
	{
		// Find returns only one object of that name. Each taken prop leaves the scene, so repeated
		// calls work through the clones, as the counting test relies on.
		return TakeInRoom(GameObject.Find(name + "(Clone)"));
	}
}
