using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Scene 1, the house, built in code as the scene file would hold it: plain objects and their
/// components, the serialized fields set as the scene's data (Set), prefabs made with Engine.Prefab.
/// Art is a blank placeholder: textures, clips and materials are empty objects with a name.
///
/// Layout (metres; x east, z north, y up). The house stands on x -6..6, z 0..10, its front (south)
/// wall on z 0, the front door in it at x 0. Walls are boxes on layer House; doorways are 1.2 wide
/// (the centre is given).
///   Ground floor (floor at y 0, ceiling 2.8; standing characters at y 1):
///     Hall     x -2..2  z 0..10  front door (0, 1.1, 0); the stairs up its east side, x 0.5..2,
///                                 from z 4 (foot, y 0) to z 8 (top, y 3)
///     Lounge   x -6..-2 z 0..5   doorway from the hall at z 2
///     Dining   x -6..-2 z 5..10  doorway from the hall at z 7.5
///     Kitchen  x 2..6   z 0..7   doorway from the hall at z 2
///     Pantry   x 2..6   z 7..10  a closet, doorway from the hall at z 9 (a hinged door)
///   First floor (floor at y 3, ceiling 5.8; standing characters at y 4):
///     Landing  x -2..2  z 0..10  the stairwell hole over x 0.5..2, z 4..8
///     Bedroom  x -6..-2 z 0..6   doorway at z 4.5
///     Bathroom x -6..-2 z 6..10  doorway at z 8.5 (a hinged door)
///     Office   x 2..6   z 0..6   doorway at z 1.5 (the office door, locked; its key in the kitchen)
///     Wardrobe x 2..6   z 6..10  a closet, doorway at z 8.5 (a sliding door); the safe on its east wall
///   Each room has a ceiling light and a switch inside its doorway; the hall and the landing start
///   lit, the other rooms dark.
///   The thief starts in the hall at (-0.5, 1, 1.5) facing north. The owner comes in at the front
///   door, 180 s after play begins.
///   Stealables (each play draws its checklist from them, the gold bar last; the known list that
///   tests set is the first six here and the gold bar): Vase (hall table, -1.6, 0.95, 3), Painting
///   (lounge wall, -5.85, 1.6, 2.5), Statue (dining sideboard, -5.65, 1.15, 7), Radio (kitchen
///   counter, 4, 1, 6.6), Jewellery Box (bedroom dresser, -5.5, 3.86, 1), Perfume Bottle (bathroom
///   cabinet, -5.7, 4.08, 8.5), Goldbar (in the safe, 5.6, 3.34, 8; keypad beside it, combination
///   2569 on the note on the bedroom dresser); Guitar (dining, -4, 0.5, 9.7), Laptop (office desk,
///   5.2, 3.77, 3); on the lounge's TV stand (west wall, z 0.8..2) the TV (-5.8, 0.8, 1.4), DVD
///   player and game console; on the dining sideboard the silver candlestick (z 6.4) and rare wine
///   (z 7.6); the bicycle against the hall's west wall (-1.8, 0.5, 8.75); on the kitchen shelf (west
///   wall, z 3.4..4.6) the microwave and blender, on the counter the toaster (2.5), kettle (3.5) and
///   mobile phone (5.4), the barbecue (5.55, 0.45, 5.1); the lawn mower in the pantry (5.3, 0.3,
///   7.6); the portrait of a lady on the landing's west wall (-1.87, 4.6, 2.5); on the bedroom
///   dresser the bracelet and diamond ring, on its bedside table (-5.65, z 3.1) the pocket watch,
///   the tablet on the bed (-4.6, 3.51, 4); on the office desk the digital camera, headphones and
///   stamp album, the computer tower by its north wall (4.6, 3.25, 5.7). Christmas's tree, pudding,
///   stocking and train set, and the other holidays' own, are seasonal props (HouseScene.Seasons).
///   Money stacks on the office desk and the bedroom dresser; the office key on the kitchen counter
///   (3, 0.92, 6.6). Objects are named as here.
///   Household: the alarm panel in the hall by the front door; drawers in the hall table and the
///   bedroom dresser; the breaker box on the pantry's east wall (red, green, blue wires at z 8.3,
///   8.5, 8.7); twelve wine bottles on the dining room's rack (north wall); teddy bears on the
///   bedroom's bed, in the lounge and in the wardrobe; the wardrobe's cabinet (security kit) and
///   the pantry's cupboard (thief kit) change bears shut in them, the fridge (kitchen, south-east
///   corner) freezes them; the toilet in the bathroom; the barbecue in the kitchen and a shrimp on
///   the counter. Seasonal props are spawned at spots along the rooms' walls (HouseScene.Seasons).
///   Also the toaster pops its slices, and below the ground a trigger that
///   subdues a thief who falls out of the world. The bottles are Wine bottle 1 to 12, lower shelf first.
/// </summary>
public static partial class HouseScene
{
	public const int IgnoreRaycast = 2;
	public const int Interactive = 8;
	public const int HouseLayer = 9;
	public const float Ground = 0f;
	public const float Upstairs = 3f;
	public const float WallHeight = 2.8f;

	private static Transform _house;
	private static int _roomCount;
	private static GUIText _prompt;

	public static void Build()
	{
		LayerMask.SetLayerName(IgnoreRaycast, "Ignore Raycast");
		LayerMask.SetLayerName(Interactive, "Interactive");
		LayerMask.SetLayerName(HouseLayer, "House");
		_roomCount = 0;

		GameController();
		_house = new GameObject("House").transform;
		House house = _house.gameObject.AddComponent<House>();
		Rooms(house);
		Owner(house);
		Objects(house);
		Thief();
		Screens();
	}

	/// <summary>The game controller, with the fader that covers the screen until play begins.</summary>
	private static void GameController()
	{
		GameObject go = new GameObject("GameController");
		ScreenFader fader = go.AddComponent<ScreenFader>();
		Set(fader, "_texture", Art("Black"));
		Set(fader, "_startFadedOut", true);
		GameController controller = go.AddComponent<GameController>();
		Set(controller, "_fader", fader);
		Set(controller, "_titleDelay", 2f);
	}

	#region Scene data

	private static void Set(object target, string field, object value)
	{
		SceneData.Set(target, field, value);
	}

	/// <summary>An empty object at a world position under a parent.</summary>
	private static Transform Node(string name, Transform parent, Vector3 position)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		t.position = position;
		return t;
	}

	/// <summary>A box collider centred at a world position; a tagged one is on the Interactive layer.</summary>
	private static BoxCollider Box(string name, Transform parent, Vector3 center, Vector3 size, string tag = null)
	{
		BoxCollider box = Node(name, parent, center).gameObject.AddComponent<BoxCollider>();
		box.size = size;
		if(tag != null)
		{
			box.tag = tag;
			box.gameObject.layer = Interactive;
		}
		return box;
	}

	/// <summary>A solid part of the building (floor, wall, step) between two corners, on layer House.</summary>
	private static BoxCollider Solid(string name, Vector3 min, Vector3 max)
	{
		BoxCollider box = Box(name, _house, (min + max) * 0.5f, max - min);
		box.gameObject.layer = HouseLayer;
		return box;
	}

	/// <summary>A trigger volume between two corners, out of the way of rays.</summary>
	private static BoxCollider Volume(string name, Transform parent, Vector3 min, Vector3 max)
	{
		BoxCollider box = Box(name, parent, (min + max) * 0.5f, max - min);
		box.isTrigger = true;
		box.gameObject.layer = IgnoreRaycast;
		return box;
	}

	/// <summary>A thing that can be picked up: tagged, on the Interactive layer, with a Rigidbody at rest.</summary>
	private static Rigidbody Body(string name, Transform parent, Vector3 center, Vector3 size, string tag)
	{
		Rigidbody body = Box(name, parent, center, size, tag).gameObject.AddComponent<Rigidbody>();
		body.isKinematic = true;
		return body;
	}

	private static Texture2D Art(string name)
	{
		Texture2D texture = new Texture2D(1, 1);
		texture.name = name;
		return texture;
	}

	private static Material Paint(string name)
	{
		Material material = new Material(Shader.Find("Diffuse"));
		material.name = name;
		return material;
	}

	/// <summary>An audio source with a blank clip of the given length, not playing on awake.</summary>
	private static AudioSource Sound(GameObject go, string clip, float length, bool loop = false)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = AudioClip.Create(clip, length);
		source.playOnAwake = false;
		source.loop = loop;
		return source;
	}

	/// <summary>A sound with variations (blank clips named name 1, name 2) on its own source.</summary>
	private static AudioVariations Variations(GameObject go, string name)
	{
		Sound(go, name, 0.5f);
		AudioVariations variations = go.AddComponent<AudioVariations>();
		Set(variations, "_clips", new[] { AudioClip.Create(name + " 1", 0.5f), AudioClip.Create(name + " 2", 0.5f) });
		return variations;
	}

	#endregion

	#region Look

	/// <summary>The house's lines for `look`: the checklist (struck items marked), the action prompt,
	/// and where the thief stands and faces. Nothing outside the house.</summary>
	public static IEnumerable<string> Look()
	{
		ThiefController thief = ThiefController.Instance;
		if(!thief || !House.Instance)
			yield break;
		ThiefChecklist checklist = thief.checklist;
		if(checklist)
		{
			yield return "checklist (" + (checklist.gameObject.activeInHierarchy ? "held up" : "in the pocket") + "), " + checklist.itemsRemaining + " of " + checklist.totalItems + " left:";
			foreach(TextMesh label in checklist.GetComponentsInChildren<TextMesh>(true))
				yield return "  " + (label.transform.childCount > 0 ? "[x] " : "[ ] ") + label.text;
		}
		if(_prompt && _prompt.enabled)
			yield return "prompt: " + _prompt.text;
		foreach(string line in SeasonsLook())
			yield return line;
		Vector3 p = thief.position;
		Vector3 f = thief.attachedCamera.transform.forward;
		float heading = Mathf.Repeat(Mathf.Atan2(f.x, f.z) * Mathf.Rad2Deg, 360f);
		string[] compass = { "north", "north-east", "east", "south-east", "south", "south-west", "west", "north-west" };
		float pitch = (float)Math.Asin(Mathf.Clamp(f.y, -1f, 1f)) * Mathf.Rad2Deg;
		yield return string.Format(CultureInfo.InvariantCulture, "thief: at ({0:0.0}, {1:0.0}, {2:0.0}){3}, facing {4} ({5:0}°), looking {6}{7}",
			p.x, p.y, p.z, thief.room ? " in the " + thief.room.name : "", compass[Mathf.RoundToInt(heading / 45f) % 8], heading,
			Mathf.Abs(pitch) < 5f ? "level" : (pitch > 0f ? "up " : "down ") + Mathf.RoundToInt(Mathf.Abs(pitch)) + "°",
			thief.isSubdued ? ", subdued" : thief.isCrouching ? ", crouching" : "");
	}

	#endregion
}
