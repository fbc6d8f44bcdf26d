/*
 * Small scenes built with HouseTest's helpers check house objects one at a time. They cover a
 * ToiletFlusher that ignores presses inside its delay, a Lightbulb that brightens and then goes
 * dark, and a SlideDrawer that follows its cabinet's turn. They also cover Breakables broken by a
 * throw at a wall or by a brick falling on one held, and a Moveable off the interactive layer that
 * can't be picked up.
 */
using UnityEngine;
using Xunit;

public class HouseObjectTests : HouseTest
{
	[Fact]
	public void InteractFlushesTheToiletAndAgainOnlyAfterItsDelay()
	{
		BoxCollider handle = null;
		AudioSource sound = null;
		Engine.Build(() =>
		{
			Thief();
			handle = Box("ActionObject", new Vector3(0, 1.6f, 1), Vector3.one * 0.2f);
			ToiletFlusher toilet = handle.gameObject.AddComponent<ToiletFlusher>();
			SetField(toilet, "_label", "Flush");
			SetField(toilet, "_sound", sound = handle.gameObject.AddComponent<AudioSource>());
			sound.clip = AudioClip.Create("flush", 1);
			sound.playOnAwake = false;
		});
		Assert.Equal("Do \"Flush\"", Prompt(handle));
		// A press right after the scene is built plays nothing, and a press 5 s later plays the
		// flush.
		Interact(handle);
		Assert.False(sound.isPlaying);

		Run(5f);
		Interact(handle);
		Assert.True(sound.isPlaying);
		Run(0.3f);
		// The handle swings about z, sitting between 30 and 70 degrees 0.3 s in and back at 0 by
		// 1.8 s.
		Assert.InRange(handle.transform.localEulerAngles.z, 30f, 70f);
		Run(1.5f);
		Assert.Equal(0f, handle.transform.localEulerAngles.z, 1);
		// A press 1.8 s after the flush is still inside its delay, while one 5.3 s after it is
		// not.
		Interact(handle);
		Assert.False(sound.isPlaying);
		Run(3.5f);
		Interact(handle);
		Assert.True(sound.isPlaying);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ABulbWithItsLightOnAChildBrightensThenGoesDark()
	{
		Light light = null;
		Lightbulb bulb = null;
		Engine.Build(() =>
		{
			Transform lamp = new GameObject("Lamp").transform;
			light = Child("Bulb light", lamp, Vector3.zero).gameObject.AddComponent<Light>();
			bulb = lamp.gameObject.AddComponent<Lightbulb>();
		});
		float intensity = light.intensity;
		bulb.DoBreak();
		Run(1f);
		// Once broken, the light is brighter within 1 s and switched off by 3 s.
		Assert.True(light.intensity > intensity);
		Run(2f);
		Assert.False(light.enabled);
	}

	[Fact]
	public void ADrawerInATurnedCabinetSlidesOutOfItsFront()
	{
		SlideDrawer drawer = null;
		Engine.Build(() =>
		{
			Transform cabinet = Child("Cabinet", null, new Vector3(0, 1, 2));
			cabinet.rotation = Quaternion.Euler(0, 90, 0);
			// The drawer starts at the cabinet's centre (0,1,2). The 2 s run lets its slide
			// finish, ending 1 m out along the cabinet's turned front.
			drawer = Child("Drawer", cabinet, Vector3.zero).gameObject.AddComponent<SlideDrawer>();
		});
		drawer.DoOpen();
		Run(2f);
		// Its cabinet faces +x.
		Assert.True(Vector3.Distance(new Vector3(1, 1, 2), drawer.transform.position) < 0.02f);
	}

	[Fact]
	public void AThrownBottleBreaksOnTheWallAndAHeldOneHitByAFallingBrickIsDropped()
	{
		Breakable thrown = null, held = null;
		Rigidbody brick = null;
		Engine.Build(() =>
		{
			Thief();
			// A wall 10 wide, 3 high and 0.5 thick stands at z 4, behind both bottles.
			Box(null, new Vector3(0, 1.5f, 4), new Vector3(10, 3, 0.5f));
			thrown = Bottle(new Vector3(0, 1.6f, 1));
			held = Bottle(new Vector3(1, 1.6f, 1));
			brick = Box(null, new Vector3(0, 4, 1), Vector3.one * 0.3f).gameObject.AddComponent<Rigidbody>();
			brick.isKinematic = true;
		});
		int breaks = 0;
		thrown.OnBreak += b => breaks++;
		held.OnBreak += b => breaks++;

		// The first press picks the bottle up and the second, 0.2 s later, throws it at the wall.
		Interact(thrown);
		Assert.True(thief.isHolding);
		Run(0.2f);
		Interact(thrown);
		Run(0.5f);
		Assert.Equal(1, breaks);
		// A broken Breakable is destroyed, so its reference compares false.
		Assert.False(thrown);

		Interact(held);
		Run(0.5f);
		// The held bottle is carried to about (0,1.6,1), right under the brick at (0,4,1).
		// Clearing isKinematic then lets the brick fall onto it.
		Assert.True(Vector3.Distance(new Vector3(0, 1.6f, 1), held.transform.position) < 0.05f);
		brick.isKinematic = false;
		Run(1f);
		Assert.Equal(2, breaks);
		Assert.False(thief.isHolding);
		// Breaking the held bottle drops it and leaves the thief free to interact again.
		Assert.True(thief.canInteract);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AMoveableOffTheInteractiveLayerIsNotPickedUp()
	{
		Breakable bottle = null;
		Engine.Build(() =>
		{
			Thief();
			bottle = Bottle(new Vector3(0, 1.6f, 1));
			// Layer 9 shares a bit with layer 8; the pick mask takes it, as it would a wall's.
			bottle.gameObject.layer = 9;
		});
		((ThiefController.Interaction)Get(thief, "_interaction")).pickMask = (1 << Interactive) | (1 << 9);
		// The mask reaches the bottle on layer 9, yet the thief still isn't holding it, because it
		// is off the Interactive layer.
		Interact(bottle);
		Assert.False(thief.isHolding);
	}

	private static Breakable Bottle(Vector3 position)
	{
		BoxCollider bottle = Box("Moveable", position, Vector3.one * 0.2f);
		bottle.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		return bottle.gameObject.AddComponent<Breakable>();
	}
}
