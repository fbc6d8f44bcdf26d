/*
 * Builds a house with a silent alarm, a breaker box of three wires and a switched light, then cuts
 * wires through HouseTest's prompt and interact helpers. Red sets off the alarm and cuts the
 * owner's countdown, green takes the power so the switch no longer moves its bulb, and blue
 * disarms the alarm. Cutting blue first leaves red with no effect on the alarm or the countdown.
 */
using UnityEngine;
using Xunit;

public class BreakerBoxTests : HouseTest
{
	private House house;
	private SilentAlarm alarm;
	private AudioSource siren;
	private BoxCollider red, green, blue, lever;
	private Light bulb;

	/// <summary>The house with its alarm, owner spawner, breaker box (wires red, green, blue at z 1) and a lit switch.</summary>
	private void Build()
	{
		Engine.Build(() =>
		{
			Thief();
			house = new GameObject("House").AddComponent<House>();
			alarm = new GameObject("Alarm").AddComponent<SilentAlarm>();
			siren = alarm.gameObject.AddComponent<AudioSource>();
			siren.clip = AudioClip.Create("siren", 30);
			SetField(alarm, "_activatedSound", siren);
			BreakerBox box = new GameObject("Breaker").AddComponent<BreakerBox>();
			red = Wire(box, "_redWire", -0.3f);
			green = Wire(box, "_greenWire", 0);
			blue = Wire(box, "_blueWire", 0.3f);
			SetField(house, "_breakerBox", box);
			SetField(house, "_alarmSystem", alarm);
			SetField(house, "_ownerSpawner", new GameObject("Spawner").AddComponent<HomeOwnerSpawner>());
			lever = Box("LightSwitch", new Vector3(1, 1.6f, 1), Vector3.one * 0.1f, house.transform);
			LightSwitch light = lever.gameObject.AddComponent<LightSwitch>();
			SetField(light, "_lights", new[] { bulb = Child("Bulb", house.transform, Vector3.up * 3).gameObject.AddComponent<Light>() });
			SetField(light, "_startState", LightSwitch.SwitchState.On);
		});
		// One frame is stepped so the new components have run their first frame before the prompts
		// are read.
		Engine.Step(0.02f);
	}

	private static BoxCollider Wire(BreakerBox box, string field, float x)
	{
		// Each wire is a 0.1 m box at height 1.6 and z 1, spread along x by the given offset, so
		// each one can be aimed at on its own.
		BoxCollider wire = Box("BreakerWire", new Vector3(x, 1.6f, 1), Vector3.one * 0.1f, box.transform);
		SetField(box, field, wire.gameObject.AddComponent<BreakerWire>());
		return wire;
	}

	[Fact]
	public void RedSetsOffTheAlarmAndHastensTheOwnerGreenCutsThePowerBlueDisarms()
	{
		Build();
		Assert.Equal("Disconnect", Prompt(red));
		Assert.Equal("Turn Off", Prompt(lever));

		Interact(red);
		Assert.True(alarm.isActivated);
		Assert.True(siren.isPlaying);
		// The countdown starts at 180 s and the cut multiplies it by 0.35 and then by 0.42: 180 ×
		// 0.35 × 0.42 = 26.46 s.
		Assert.Equal(180f * 0.35f * 0.42f, house.ownerArrivalCount, 3);
		// A wire that has been cut offers no prompt.
		Assert.Null(Prompt(red));

		Interact(green);
		Assert.False(house.hasPower);
		Assert.False(bulb.enabled);
		Assert.Equal("No Power", Prompt(lever));
		// Two presses bring the switch back to its start state, and without power the bulb stays
		// off after both.
		Interact(lever);
		Interact(lever);
		Assert.False(bulb.enabled);

		Interact(blue);
		Assert.True(alarm.isDisabled);
		Assert.False(siren.isPlaying);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void BlueCutFirstKeepsRedFromSettingOffTheAlarm()
	{
		Build();
		Interact(blue);
		Interact(red);
		Assert.True(alarm.isDisabled);
		Assert.False(alarm.isActivated);
		// With blue cut first, the countdown keeps its starting 180 s.
		Assert.Equal(180f, house.ownerArrivalCount);
	}
}
