using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The building: ground, floors, walls, the stairs with their tracker, the two floors and their
/// rooms (each a trigger with a light switch and ceiling lights), the hinged doors and the wardrobe's
/// sliding door.
/// </summary>
public static partial class HouseScene
{
	private const float Wall = 0.1f;
	private const float Doorway = 0.6f;

	private static void Rooms(House house)
	{
		Solid("Ground", new Vector3(-20f, -0.5f, -20f), new Vector3(20f, Ground, 20f));
		// The first floor, open over the stairwell (x 0.5..2, z 4..8).
		Solid("Floor 1 south", new Vector3(-6f, 2.8f, 0f), new Vector3(6f, Upstairs, 4f));
		Solid("Floor 1 north", new Vector3(-6f, 2.8f, 8f), new Vector3(6f, Upstairs, 10f));
		Solid("Floor 1 west", new Vector3(-6f, 2.8f, 4f), new Vector3(0.5f, Upstairs, 8f));
		Solid("Floor 1 east", new Vector3(2f, 2.8f, 4f), new Vector3(6f, Upstairs, 8f));
		Solid("Roof", new Vector3(-6f, 5.8f, 0f), new Vector3(6f, 6f, 10f));

		// Outer walls, both floors high; the front door's opening at x -0.6..0.6 on the ground.
		const float top = Upstairs + WallHeight;
		WallAlongZ(-6f, 0f, 10f, Ground, top);
		WallAlongZ(6f, 0f, 10f, Ground, top);
		WallAlongX(10f, -6f, 6f, Ground, top);
		WallAlongX(0f, -6f, 6f, Ground, top, 0f);
		Solid("Lintel", new Vector3(-Doorway, 2.2f, -Wall), new Vector3(Doorway, top, Wall));
		Box("Front door", _house, new Vector3(0f, 1.1f, 0f), new Vector3(2f * Doorway, 2.2f, 0.1f), "FrontDoor");

		// Inner walls with their doorways (the centre of each opening).
		WallAlongZ(-2f, 0f, 10f, Ground, WallHeight, 2f, 7.5f);
		WallAlongX(5f, -6f, -2f, Ground, WallHeight);
		WallAlongZ(2f, 0f, 10f, Ground, WallHeight, 2f, 9f);
		WallAlongX(7f, 2f, 6f, Ground, WallHeight);
		WallAlongZ(-2f, 0f, 10f, Upstairs, top, 4.5f, 8.5f);
		WallAlongX(6f, -6f, -2f, Upstairs, top);
		WallAlongZ(2f, 0f, 10f, Upstairs, top, 1.5f, 8.5f);
		WallAlongX(6f, 2f, 6f, Upstairs, top);

		// The stairs: twelve steps up the hall's east side, then a landing block at the top.
		for(int i = 0; i < 12; i++)
			Solid("Step " + (i + 1), new Vector3(0.5f, Ground, 4f + 0.3f * i), new Vector3(2f, 0.25f * (i + 1), 4f + 0.3f * (i + 1)));
		Solid("Stairs landing", new Vector3(0.5f, Ground, 7.6f), new Vector3(2f, Upstairs, 8f));
		Volume("Stairs", _house, new Vector3(0.5f, Ground, 3.8f), new Vector3(2f, top, 8.2f)).gameObject.AddComponent<StairsTracker>();

		HouseFloor ground = Node("Ground floor", _house, Vector3.zero).gameObject.AddComponent<HouseFloor>();
		HouseFloor first = Node("First floor", _house, Vector3.zero).gameObject.AddComponent<HouseFloor>();
		Set(ground, "_floorHeight", 2.5f);
		Set(first, "_floorNumber", 1);
		Set(first, "_groundHeight", Upstairs);
		Set(first, "_floorHeight", 2.5f);
		Set(house, "_groundFloor", ground);
		Set(house, "_firstFloor", first);

		HouseRoom pantry = Room("Pantry", ground, 2f, 7f, 6f, 10f, HouseRoom.RoomType.Closet, new Vector3(2.15f, 1.3f, 9.9f), false, null);
		HouseRoom wardrobe = Room("Wardrobe", first, 2f, 6f, 6f, 10f, HouseRoom.RoomType.Closet, new Vector3(2.15f, 4.3f, 9.4f), false, null);
		Set(ground, "_rooms", new[] {
			Room("Hall", ground, -2f, 0f, 2f, 10f, HouseRoom.RoomType.General, new Vector3(-1.85f, 1.3f, 0.5f), true, pantry),
			Room("Lounge", ground, -6f, 0f, -2f, 5f, HouseRoom.RoomType.General, new Vector3(-2.15f, 1.3f, 3f), false, null),
			Room("Dining", ground, -6f, 5f, -2f, 10f, HouseRoom.RoomType.General, new Vector3(-2.15f, 1.3f, 6.6f), false, null),
			Room("Kitchen", ground, 2f, 0f, 6f, 7f, HouseRoom.RoomType.General, new Vector3(2.15f, 1.3f, 3f), false, pantry),
			pantry });
		Set(first, "_rooms", new[] {
			Room("Landing", first, -2f, 0f, 2f, 10f, HouseRoom.RoomType.General, new Vector3(-1.85f, 4.3f, 0.5f), true, wardrobe),
			Room("Bedroom", first, -6f, 0f, -2f, 6f, HouseRoom.RoomType.General, new Vector3(-2.15f, 4.3f, 3.6f), false, wardrobe),
			Room("Bathroom", first, -6f, 6f, -2f, 10f, HouseRoom.RoomType.General, new Vector3(-2.15f, 4.3f, 7.6f), false, null),
			Room("Office", first, 2f, 0f, 6f, 6f, HouseRoom.RoomType.General, new Vector3(2.15f, 4.3f, 2.4f), false, null),
			wardrobe });

		// Hinged doors: the pantry's and the bathroom's, and the office door, locked.
		HingedDoor("Pantry door", "Door", 2f, 9f, Ground, -90f);
		HingedDoor("Bathroom door", "Door", -2f, 8.5f, Upstairs, 90f);
		HingedDoor("Office door", "OfficeDoor", 2f, 1.5f, Upstairs, -90f).isLocked = true;
		// The wardrobe's sliding door, running south into the wall.
		SlidingDoor("Wardrobe sliding door", 2f, 8.5f, Upstairs);
	}

	/// <summary>A wall in the plane x = x, from z0 to z1, with doorways centred on the given z.</summary>
	private static void WallAlongZ(float x, float z0, float z1, float y0, float y1, params float[] doorways)
	{
		foreach(Vector2 span in Spans(z0, z1, doorways))
			Solid("Wall", new Vector3(x - Wall, y0, span.x), new Vector3(x + Wall, y1, span.y));
	}

	/// <summary>A wall in the plane z = z, from x0 to x1, with doorways centred on the given x.</summary>
	private static void WallAlongX(float z, float x0, float x1, float y0, float y1, params float[] doorways)
	{
		foreach(Vector2 span in Spans(x0, x1, doorways))
			Solid("Wall", new Vector3(span.x, y0, z - Wall), new Vector3(span.y, y1, z + Wall));
	}

	private static IEnumerable<Vector2> Spans(float from, float to, float[] doorways)
	{
		foreach(float door in doorways)
		{
			yield return new Vector2(from, door - Doorway);
			from = door + Doorway;
		}
		yield return new Vector2(from, to);
	}

	/// <summary>A room: a trigger over its floor area, a light switch on the wall by its door and a
	/// ceiling light; lit or dark at the start.</summary>
	private static HouseRoom Room(string name, HouseFloor floor, float x0, float z0, float x1, float z1, HouseRoom.RoomType type, Vector3 switchAt, bool lit, HouseRoom closet)
	{
		float y = floor.name == "Ground floor" ? Ground : Upstairs;
		HouseRoom room = Volume(name, floor.transform, new Vector3(x0, y, z0), new Vector3(x1, y + WallHeight, z1)).gameObject.AddComponent<HouseRoom>();
		Set(room, "_id", ++_roomCount);
		Set(room, "_roomType", type);
		Set(room, "_closet", closet);
		Set(room, "_floorSoundClip", AudioClip.Create(type == HouseRoom.RoomType.Closet ? "Carpet" : "Floorboards", 0.3f));

		Light light = Node(name + " light", _house, new Vector3((x0 + x1) * 0.5f, y + 2.6f, (z0 + z1) * 0.5f)).gameObject.AddComponent<Light>();
		light.range = 8f;
		Lightbulb bulb = light.gameObject.AddComponent<Lightbulb>();
		Set(bulb, "_breakSound", Variations(light.gameObject, "Bulb pop"));
		BoxCollider lever = Box(name + " light switch", _house, switchAt, new Vector3(0.1f, 0.15f, 0.1f), "LightSwitch");
		LightSwitch lightSwitch = lever.gameObject.AddComponent<LightSwitch>();
		Set(lightSwitch, "_lights", new[] { light });
		Set(lightSwitch, "_startState", lit ? LightSwitch.SwitchState.On : LightSwitch.SwitchState.Off);
		Set(lightSwitch, "_toggleTransform", Node("Lever", lever.transform, switchAt));
		Set(lightSwitch, "_toggleSound", Sound(lever.gameObject, "Switch click", 0.2f));
		Set(room, "_lightSwitch", lightSwitch);
		return room;
	}

	/// <summary>A hinged door in a doorway of the wall x = x, centred on z; the Door sits on the hinge
	/// at the doorway's south side, the tagged panel under it.</summary>
	private static Door HingedDoor(string name, string tag, float x, float z, float floor, float openAngle)
	{
		Door door = Node(name, _house, new Vector3(x, floor, z - Doorway)).gameObject.AddComponent<Door>();
		Set(door, "_openAngle", openAngle);
		Box(name + " panel", door.transform, new Vector3(x, floor + 1.05f, z), new Vector3(0.08f, 2.1f, 2f * Doorway - 0.02f), tag);
		door.gameObject.AddComponent<TrackedObject>();
		return door;
	}

	/// <summary>A sliding door in a doorway of the wall x = x, centred on z: the door (tagged, the
	/// panel itself) sits on a track whose local x runs north, and slides a doorway's width south.</summary>
	private static SlidingDoor SlidingDoor(string name, float x, float z, float floor)
	{
		Transform track = Node(name + " track", _house, new Vector3(x, floor, z));
		track.rotation = Quaternion.Euler(0f, -90f, 0f);
		SlidingDoor door = Box(name, track, new Vector3(x, floor + 1.05f, z), new Vector3(2f * Doorway - 0.02f, 2.1f, 0.08f), "SlidingDoor").gameObject.AddComponent<SlidingDoor>();
		Set(door, "_distance", 2f * Doorway);
		Set(door, "_invert", true);
		Set(door, "_speed", 10f);
		return door;
	}
}
