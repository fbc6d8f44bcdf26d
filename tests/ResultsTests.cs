using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The thief's results in the house: the loot and the escape screen's rating, its achievements and
/// best time; the checklist's random list and its looks; carrying things.
/// </summary>
public class ResultsTests : HouseGameTest
{
	/// <summary>The escape screen as an escape now would show it (the call GameController.DoEscape
	/// makes), the run going on: its rating and loot lines.</summary>
	private string Rate()
	{
		ThiefGUI.Instance.ShowEscape(House.Instance.playLength, thief);
		return GameObject.Find("Rating").GetComponent<GUIText>().text + ", " + GameObject.Find("Loot").GetComponent<GUIText>().text;
	}

	private static void Unlocked(bool unlocked, params string[] achievements)
	{
		foreach(string achievement in achievements)
			Assert.Equal(unlocked ? achievement : null, Engine.log.Contains("Achievement Unlocked: " + achievement) ? achievement : null);
	}

	[Fact]
	public void TheRatingClimbsWithTheItemsTheMoneyTheAlarmAndTheOwner()
	{
		Begin();
		SignedIn("press Escape", "click 640 180", "press Escape");
		Assert.Equal("Newbie Intruder, with $0 of loot", Rate());
		// The office's money: its key in the kitchen, its door unlocked then opened.
		Take(3f, 1f, 5.6f, "Office key");
		Assert.Equal("Unlock", Aim(0.5f, 4f, 1.5f, "Office door panel"));
		Do("press Space", "wait 0.5", "press Space", "wait 1");
		Take(4.1f, 4f, 2.5f, "Money stack");
		Assert.Equal("Newbie Thief, with $7500 of loot", Rate());
		Take(-0.5f, 1f, 3f, "Vase");
		Assert.Equal("Unorganized Thief, with $8300 of loot", Rate());
		// Two stacks of the house's three are nine tenths of them, rounded down.
		Take(4.1f, 4f, 3.5f, "Money stack");
		Assert.Equal("Greedy Thief, with $15800 of loot", Rate());
		Take(-4.8f, 1f, 2.5f, "Painting");
		Take(-4.5f, 1f, 7f, "Statue");
		Take(4f, 1f, 5.6f, "Radio");
		Assert.StartsWith("Everyday Thief", Rate());
		Take(-4.5f, 4f, 1f, "Jewellery box");
		Take(-4.5f, 4f, 1.4f, "Money stack");
		Take(-4.6f, 4f, 8.5f, "Perfume bottle");
		Assert.StartsWith("Organized Thief", Rate());

		// The blue wire disarms the alarm before the safe is opened; all found in 0:50.
		Take(5f, 1f, 8.7f, "Blue wire");
		OpenSafe();
		Take(4.6f, 4f, 8f, "Gold bar");
		while(House.Instance.playLength < 50f)
			Do("wait 0.1");
		Assert.Equal("Very Organized Thief, with $41000 of loot", Rate());
		Do("wait 4");
		Assert.Contains("text: 0 minutes 50 seconds", Look());
		Assert.Contains("text: New best time!", Look());
		Unlocked(true, "VeryOrganized", "LOOT", "SpeedThief");
		Unlocked(false, "FoundEmAll", "SafetyFirst", "SevenMinuteThrill");

		// Ten minutes of play; the best time stays the one before.
		SetField(House.Instance, "_playLength", 599.99f);
		Do("wait 0.1");
		Unlocked(true, "TenMinutesOfTerror");
		Rate();
		Do("wait 4");
		Unlocked(true, "SevenMinuteThrill");
		Assert.Contains(Look(), l => l.StartsWith("text: Best Time: 0:50."));
		Assert.DoesNotContain("text: New best time!", Look());

		House.Instance.DoInstantSpawn();
		Assert.StartsWith("Master Thief", Rate());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheGoldBarFirstAndOutOnTheLastPointOfHealthWithTheOwnerIn()
	{
		// Every other item was taken in runs before.
		for(int i = (int)Stealable.Identity.Vase; i <= (int)Stealable.Identity.LawnMower; i++)
			PlayerPrefs.SetInt("Looted." + (Stealable.Identity)i, 1);
		Begin();
		OpenSafe();
		Take(4.6f, 4f, 8f, "Gold bar");
		Unlocked(true, "SafetyFirst", "FoundEmAll");

		// The owner comes in and strikes him twice: he lives on, on his last point, his blood on
		// the screen; he slips out.
		Aim(-0.5f, 1f, 2.5f, "Front door");
		House.Instance.DoInstantSpawn();
		for(int i = 0; i < 50 && thief.health > 1; i++)
			Do("wait 0.1");
		Assert.Equal(1, thief.health);
		Assert.Contains("gui: texture Blood", Look());
		Assert.Equal("Escape!", Aim(0f, 1f, 1.2f, "Front door"));
		Do("press Space", "wait 4");
		List<string> shown = Look();
		Assert.Contains("text: Unorganized Thief", shown);
		Assert.Contains("text: with $10000 of loot", shown);
		Unlocked(true, "SkinOfYourTeeth");
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>The checklist's items not struck off, as `look` shows them.</summary>
	private List<string> Unstruck()
	{
		return Look().FindAll(l => l.StartsWith("  [ ] ")).ConvertAll(l => l.Substring(6));
	}

	/// <summary>Takes each thing in the house that the checklist names, but the gold bar.</summary>
	private void TakeListed()
	{
		foreach(Stealable item in UnityEngine.Object.FindObjectsOfType<Stealable>())
		{
			if(item.identity != Stealable.Identity.Goldbar && thief.checklist.CanTake(item.identity))
				Assert.StartsWith("Take '", TakeInRoom(item.gameObject));
		}
	}

	[Fact]
	public void EachPlayDrawsItsListAndEveryItemOnItStandsInTheHouseToBeStruckOff()
	{
		HouseScene.randomChecklist = true;
		Begin();
		List<string> items = Unstruck();
		List<string> pool = Stealable.GetListOfStealables(true).ConvertAll(Stealable.GetNicename);
		Assert.Equal(7, items.Count);
		Assert.All(items.GetRange(0, 6), i => Assert.Contains(i, pool));
		Assert.Equal("Goldbar", items[6]);
		Assert.Contains("checklist (in the pocket), 7 of 7 left:", Look());
		TakeListed();
		OpenSafe();
		Take(4.6f, 4f, 8f, "Gold bar");
		Assert.Contains("checklist (in the pocket), 0 of 7 left:", Look());

		Begin();
		Assert.NotEqual(items, Unstruck());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void OverPlaysTheLastOfTheThirtyStruckOffGivesFoundEmAll()
	{
		PlayerPrefs.SetInt("Looted.Goldbar", 1);
		Stealable.Identity[] known = (Stealable.Identity[])HouseScene.ChecklistItems.Clone();
		try
		{
			for(int first = (int)Stealable.Identity.Vase; first <= (int)Stealable.Identity.LawnMower; first += 6)
			{
				for(int i = 0; i < 6; i++)
					HouseScene.ChecklistItems[i] = (Stealable.Identity)(first + i);
				Begin();
				Unlocked(false, "FoundEmAll");
				TakeListed();
				Assert.Contains("checklist (in the pocket), 1 of 7 left:", Look());
			}
		}
		finally
		{
			known.CopyTo(HouseScene.ChecklistItems, 0);
		}
		Unlocked(true, "FoundEmAll");
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheChecklistAndTheSafesNoteTakeTheirLookFromTheOptions()
	{
		PlayerPrefs.SetInt("Options.ChecklistMode", (int)ChecklistMode.Old);
		Begin();
		Transform note = GameObject.Find("Combination note").transform;
		Do("down Q", "wait 0.5");
		Assert.True(thief.checklist.transform.Find("Old").gameObject.activeSelf);
		Assert.True(note.Find("Old").gameObject.activeSelf);
		Assert.DoesNotContain("ui: Vase", Look());
		Assert.DoesNotContain("ui: 2569", Look());

		// The pause menu's toggle turns it back to the new look as the game goes on.
		Do("up Q", "press Escape", "click 640 238");
		Assert.Contains("text: Checklist: New", Look());
		Do("press Escape", "down Q", "wait 0.5");
		Assert.Contains("ui: Vase", Look());
		Assert.Contains("ui: 2569", Look());
		Assert.False(thief.checklist.transform.Find("Old").gameObject.activeSelf);
		Assert.False(note.Find("Old").gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ACarriedThingIsDrawnInByAWallThenThrownItFallsToTheFloor()
	{
		Begin();
		Assert.Equal("Pick Up", Aim(-4.5f, 1f, 4.2f, "Lounge teddy bear"));
		Do("press Space");
		Transform bear = GameObject.Find("Lounge teddy bear").transform;
		Aim(-4.5f, 1f, 3f, "Lounge light switch");
		Do("wait 0.5");
		Assert.Equal(1f, Vector3.Distance(bear.position, thief.attachedCamera.transform.position), 1);

		// Up to the lounge's east wall: the bear comes in to it; back, out again.
		Do("axis Vertical 1 1.5");
		Assert.InRange(Vector3.Distance(bear.position, thief.attachedCamera.transform.position), 0.1f, 0.5f);
		Do("axis Vertical -1 1", "wait 0.5");
		Assert.Equal(1f, Vector3.Distance(bear.position, thief.attachedCamera.transform.position), 1);

		Do("press Space", "wait 2");
		Assert.False(thief.isHolding);
		Assert.InRange(bear.position.x, -2.6f, -2.1f);
		Assert.InRange(bear.position.y, 0f, 0.3f);
		Assert.Empty(Engine.exceptions);
	}
}
