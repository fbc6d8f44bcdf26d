/*
 * Tests the safe's keypad on a small scene built for each test. SafePuzzle is wired to its
 * buttons, door, display, note and alarm through private fields, then driven by interacting with
 * the button colliders. One test covers a wrong entry, the right one and the door; the other
 * checks that the alarm goes off when the errors reach maxErrors.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SafeTests : HouseTest
{
	private SafePuzzle safe;
	private SilentAlarm alarm;
	private TextMesh display;
	private Door door;
	private BoxCollider doorPanel;
	/// <summary>
	/// Each button's collider, keyed by the button it stands for, so Press can interact by name.
	/// </summary>
	private readonly Dictionary<SafeButton.Button, BoxCollider> buttons = new Dictionary<SafeButton.Button, BoxCollider>();

	/// <summary>A safe (combination 2569, the alarm set off at success or at maxErrors) with a row of
	/// buttons at z 1 and its door to the right.</summary>
	private void Build(int maxErrors)
	{
		Engine.Build(() =>
		{
			Thief();
			safe = new GameObject("Safe").AddComponent<SafePuzzle>();
			// The digits 1, 2, 5, 6 and 9, plus OK and Reset, in a row 0.2 apart from x -0.6 to
			// 0.6.
			SafeButton.Button[] row = { SafeButton.Button.Button_1, SafeButton.Button.Button_2, SafeButton.Button.Button_5, SafeButton.Button.Button_6, SafeButton.Button.Button_9, SafeButton.Button.OK, SafeButton.Button.Reset };
			for(int i = 0; i < row.Length; i++)
			{
				buttons[row[i]] = Box("Button", new Vector3(-0.6f + 0.2f * i, 1.6f, 1), Vector3.one * 0.1f, safe.transform);
				SetField(buttons[row[i]].gameObject.AddComponent<SafeButton>(), "_button", row[i]);
			}
			door = Child("Safe door", safe.transform, new Vector3(1, 1.6f, 1)).gameObject.AddComponent<Door>();
			doorPanel = Box("SafeDoor", new Vector3(0.3f, 0, 0), new Vector3(0.6f, 0.6f, 0.05f), door.transform);
			SafeCombination combination = new GameObject("Note").AddComponent<SafeCombination>();
			SetField(combination, "_textMesh", combination.gameObject.AddComponent<TextMesh>());
			SetField(safe, "_combination", combination);
			SetField(safe, "_combinationDisplay", display = safe.gameObject.AddComponent<TextMesh>());
			SetField(safe, "_successSound", safe.gameObject.AddComponent<AudioSource>());
			SetField(safe, "_alarmSystem", alarm = safe.gameObject.AddComponent<SilentAlarm>());
			// With _triggerAlarm set, a correct entry also sets off the alarm.
			SetField(safe, "_triggerAlarm", true);
			SetField(safe, "_maxErrors", maxErrors);
		});
	}

	private void Press(params SafeButton.Button[] pressed)
	{
		foreach(SafeButton.Button b in pressed)
			Interact(buttons[b]);
	}

	[Fact]
	public void AWrongCombinationShowsErrorAndTheRightOneSetsOffTheAlarmThenOpensTheSafe()
	{
		Build(2);
		bool alarmAtUnlock = false;
		// Records whether the alarm was already on when OnUnlock fired, which checks the order of
		// alarm and unlock.
		safe.OnUnlock += s => alarmAtUnlock = alarm.isActivated;
		Assert.Equal("Press '2'", Prompt(buttons[SafeButton.Button.Button_2]));
		Assert.Equal("****", display.text);
		// Before the safe is unlocked, interacting with its door leaves it closed.
		Interact(doorPanel);
		Run(0.5f);
		Assert.True(door.isClosed);

		Press(SafeButton.Button.Button_2, SafeButton.Button.Button_5, SafeButton.Button.Button_6, SafeButton.Button.Button_1);
		Assert.Equal("2561", display.text);
		Press(SafeButton.Button.OK);
		// One wrong entry shows ERROR but stays below the maxErrors of 2, so the alarm is still
		// off.
		Assert.Equal("ERROR", display.text);
		Assert.False(alarm.isActivated);

		// Reset clears the wrong digits before the right entry.
		Press(SafeButton.Button.Reset, SafeButton.Button.Button_2, SafeButton.Button.Button_5, SafeButton.Button.Button_6, SafeButton.Button.Button_9, SafeButton.Button.OK);
		Assert.Equal("OPEN", display.text);
		Assert.True(alarmAtUnlock);
		Assert.True(safe.isUnlocked);
		Interact(doorPanel);
		Run(0.5f);
		Assert.True(door.isOpen);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheErrorThatReachesMaxErrorsSetsOffTheAlarm()
	{
		Build(2);
		// OK with nothing entered leaves the alarm off. The five nines then end in ERROR and set
		// it off, the error that brings the count to the 2 given to Build.
		Press(SafeButton.Button.OK);
		Assert.False(alarm.isActivated);
		Press(SafeButton.Button.Button_9, SafeButton.Button.Button_9, SafeButton.Button.Button_9, SafeButton.Button.Button_9, SafeButton.Button.Button_9);
		Assert.Equal("ERROR", display.text);
		Assert.True(alarm.isActivated);
	}
}
