/*
 * Plays a hinged Door in front of the thief through HouseTest's helpers. In the first test a
 * Fridge trigger linked to the door turns the kinematic TeddyBear inside it into a polar bear once
 * the door has shut. In the second, a locked door stays shut until the thief takes an OfficeKey,
 * and then it needs one press to unlock and another to open.
 */
using UnityEngine;
using Xunit;

public class DoorTests : HouseTest
{
	/// <summary>A hinged door at z 1 in front of the thief, swinging away from him.</summary>
	private static Door Door(string tag, out BoxCollider panel)
	{
		// The hinge is at x -0.5 and the panel is offset 0.5 along the hinge's x, so the 1 m panel
		// is centred at x 0, straight in front of the thief.
		Door door = Child("Hinge", null, new Vector3(-0.5f, 1.6f, 1)).gameObject.AddComponent<Door>();
		SetField(door, "_openAngle", -90f);
		panel = Box(tag, new Vector3(0.5f, 0, 0), new Vector3(1, 1, 0.1f), door.transform);
		return door;
	}

	[Fact]
	public void InteractSwingsTheFridgeDoorOpenAndShutAndTheFridgeFreezesTheBearWhenItShuts()
	{
		Door door = null;
		BoxCollider panel = null;
		TeddyBear bear = null;
		Engine.Build(() =>
		{
			Thief();
			door = Door("Door", out panel);
			BoxCollider inside = Box(null, new Vector3(0, 1.6f, 2), Vector3.one);
			inside.isTrigger = true;
			SetField(inside.gameObject.AddComponent<Fridge>(), "_door", door);
			BoxCollider teddy = Box(null, new Vector3(0, 1.6f, 2), Vector3.one * 0.3f);
			teddy.tag = "TeddyBear";
			teddy.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			bear = teddy.gameObject.AddComponent<TeddyBear>();
			MeshRenderer look = teddy.gameObject.AddComponent<MeshRenderer>();
			look.sharedMaterials = new Material[4] { null, null, new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Diffuse")) };
			SetField(bear, "_renderer", look);
		});
		int changes = 0;
		door.OnChanged += d => changes++;
		Assert.Equal("Open", Prompt(panel));

		Interact(panel);
		Assert.True(door.isOpen);
		// Interact alone doesn't raise OnChanged. The event comes only when the swing finishes,
		// within the next half second.
		Assert.Equal(0, changes);
		Run(0.5f);
		Assert.Equal(1, changes);
		// The open angle of -90 reads back as 270 in localEulerAngles.
		Assert.Equal(270f, door.transform.localEulerAngles.y, 1);
		Assert.Equal("Close", Prompt(panel));

		Interact(panel);
		// The bear changes only once the door has finished closing, not when the close starts.
		Assert.False(bear.isPolarBear);
		Run(0.5f);
		Assert.True(door.isClosed);
		Assert.Equal(2, changes);
		Assert.Equal(0f, door.transform.localEulerAngles.y, 1);
		Assert.True(bear.isPolarBear);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ALockedDoorStaysShutAndTheOfficeKeyUnlocksTheOfficeDoor()
	{
		Door door = null;
		BoxCollider panel = null, key = null;
		Engine.Build(() =>
		{
			Thief();
			door = Door("OfficeDoor", out panel);
			door.isLocked = true;
			key = Box("OfficeKey", new Vector3(1, 1.6f, 0.5f), Vector3.one * 0.2f);
			key.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			SetField(key.gameObject.AddComponent<Stealable>(), "_identity", Stealable.Identity.OfficeKey);
		});
		Assert.Equal("Locked", Prompt(panel));
		Interact(panel);
		// Pressing on a locked door leaves it closed.
		Run(0.5f);
		Assert.True(door.isClosed);

		Interact(key);
		Assert.True(thief.hasOfficeKey);
		Assert.Equal("Unlock", Prompt(panel));
		// The first press after the key unlocks the door without opening it, and the next press
		// opens it.
		Interact(panel);
		Assert.False(door.isLocked);
		Assert.True(door.isClosed);
		Interact(panel);
		Run(0.5f);
		Assert.True(door.isOpen);
		Run(1f);
		// The taken key object is gone within a second, and a destroyed Unity object compares
		// false.
		Assert.False(key);
		Assert.Empty(Engine.exceptions);
	}
}
