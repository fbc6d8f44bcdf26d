using UnityEngine;

/// <summary>
/// What is in the rooms: furniture, the stealables (the checklist's and others), money, the office
/// key, the safe with its keypad, combination note and door, the alarm, the breaker box, and the
/// household objects.
/// </summary>
public static partial class HouseScene
{
	private static void Objects(House house)
	{
		Transform things = Node("Things", _house, Vector3.zero);

		// The checklist's items.
		Furniture("Hall table", new Vector3(-1.95f, Ground, 2.7f), new Vector3(-1.35f, 0.8f, 3.3f));
		Loot(things, "Vase", Stealable.Identity.Vase, 800f, new Vector3(-1.6f, 0.95f, 3f), new Vector3(0.2f, 0.3f, 0.2f));
		Loot(things, "Painting", Stealable.Identity.Painting, 2500f, new Vector3(-5.85f, 1.6f, 2.5f), new Vector3(0.05f, 0.6f, 0.8f));
		Furniture("Sideboard", new Vector3(-5.9f, Ground, 6f), new Vector3(-5.4f, 0.9f, 8f));
		Loot(things, "Statue", Stealable.Identity.Statue, 1800f, new Vector3(-5.65f, 1.15f, 7f), new Vector3(0.25f, 0.5f, 0.25f));
		Furniture("Kitchen counter", new Vector3(2.2f, Ground, 6.3f), new Vector3(5.8f, 0.9f, 6.9f));
		Loot(things, "Radio", Stealable.Identity.Radio, 150f, new Vector3(4f, 1f, 6.6f), new Vector3(0.3f, 0.2f, 0.15f));
		Furniture("Dresser", new Vector3(-5.9f, Upstairs, 0.4f), new Vector3(-5.3f, 3.8f, 1.6f));
		Loot(things, "Jewellery box", Stealable.Identity.JewelleryBox, 3000f, new Vector3(-5.5f, 3.86f, 1f), new Vector3(0.25f, 0.12f, 0.18f));
		Furniture("Bathroom cabinet", new Vector3(-5.9f, Upstairs, 8f), new Vector3(-5.5f, 4f, 9f));
		Loot(things, "Perfume bottle", Stealable.Identity.PerfumeBottle, 250f, new Vector3(-5.7f, 4.08f, 8.5f), new Vector3(0.08f, 0.15f, 0.08f));
		SilentAlarm alarm = Alarm(house);
		Safe(house, things, alarm);

		// Off the list, and what else can be taken.
		Loot(things, "Guitar", Stealable.Identity.Guitar, 400f, new Vector3(-4f, 0.5f, 9.7f), new Vector3(0.4f, 1f, 0.12f));
		Furniture("Desk", new Vector3(4.5f, Upstairs, 2.2f), new Vector3(5.9f, 3.75f, 3.8f));
		Loot(things, "Laptop", Stealable.Identity.Laptop, 1200f, new Vector3(5.2f, 3.77f, 3f), new Vector3(0.35f, 0.04f, 0.25f));
		Money(things, new Vector3(5.6f, 3.79f, 2.5f));
		Money(things, new Vector3(5.6f, 3.79f, 3.5f));
		Money(things, new Vector3(-5.5f, 3.82f, 1.4f));
		Loot(things, "Office key", Stealable.Identity.OfficeKey, 0f, new Vector3(3f, 0.92f, 6.6f), new Vector3(0.08f, 0.02f, 0.04f)).tag = "OfficeKey";
	}

	/// <summary>A piece of furniture between two corners: solid, on the default layer.</summary>
	private static BoxCollider Furniture(string name, Vector3 min, Vector3 max)
	{
		return Box(name, _house, (min + max) * 0.5f, max - min);
	}

	/// <summary>A stealable thing (tag Item), at rest where it stands.</summary>
	private static GameObject Loot(Transform parent, string name, Stealable.Identity identity, float value, Vector3 center, Vector3 size)
	{
		Rigidbody body = Body(name, parent, center, size, "Item");
		Stealable stealable = body.gameObject.AddComponent<Stealable>();
		Set(stealable, "_identity", identity);
		Set(stealable, "_monataryValue", value);
		Set(stealable, "_pickupSound", Sound(body.gameObject, "Pick up", 0.3f));
		return body.gameObject;
	}

	/// <summary>A stack of money: the stack (tag Money, counted by the house) holds the body and the
	/// stealable, its collider (tag Item) is what the thief takes.</summary>
	private static void Money(Transform parent, Vector3 center)
	{
		Transform stack = Node("Money stack", parent, center);
		stack.tag = "Money";
		stack.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		Stealable stealable = stack.gameObject.AddComponent<Stealable>();
		Set(stealable, "_identity", Stealable.Identity.MoneyStack);
		Set(stealable, "_monataryValue", 500f);
		Box("Notes", stack, center, new Vector3(0.16f, 0.06f, 0.08f), "Item");
	}

	/// <summary>The silent alarm's panel in the hall by the front door: a blinking light and a siren.</summary>
	private static SilentAlarm Alarm(House house)
	{
		Transform panel = Node("Alarm", _house, new Vector3(1.85f, 2f, 0.3f));
		Light light = panel.gameObject.AddComponent<Light>();
		light.color = Color.red;
		light.enabled = false;
		LightBlinker blinker = panel.gameObject.AddComponent<LightBlinker>();
		Set(blinker, "_light", light);
		SilentAlarm alarm = panel.gameObject.AddComponent<SilentAlarm>();
		Set(alarm, "_blinker", blinker);
		Set(alarm, "_activatedSound", Sound(panel.gameObject, "Alarm beeping", 2f, true));
		Set(house, "_alarmSystem", alarm);
		return alarm;
	}

	/// <summary>The safe on the wardrobe's east wall: its housing, the gold bar inside, the door (hinged
	/// at z 7.6, opening outwards), the keypad beside it (rows 1 2 3, 4 5 6, 7 8 9, Reset 0 OK at
	/// x 5.27, z 8.6..8.8, y 3.85..3.55) with its display, and the combination note on the bedroom's
	/// dresser. Opening it sets off the alarm.</summary>
	private static void Safe(House house, Transform things, SilentAlarm alarm)
	{
		SafePuzzle safe = Node("Safe", _house, new Vector3(5.6f, Upstairs, 8.3f)).gameObject.AddComponent<SafePuzzle>();
		Box("Safe bottom", safe.transform, new Vector3(5.6f, 3.15f, 8.3f), new Vector3(0.6f, 0.3f, 1.4f));
		Box("Safe top", safe.transform, new Vector3(5.6f, 3.95f, 8.3f), new Vector3(0.6f, 0.1f, 1.4f));
		Box("Safe back", safe.transform, new Vector3(5.875f, 3.6f, 8.3f), new Vector3(0.05f, 0.6f, 1.4f));
		Box("Safe side", safe.transform, new Vector3(5.6f, 3.6f, 7.575f), new Vector3(0.6f, 0.6f, 0.05f));
		Box("Safe keypad panel", safe.transform, new Vector3(5.6f, 3.6f, 8.75f), new Vector3(0.6f, 0.6f, 0.5f));
		Loot(things, "Gold bar", Stealable.Identity.Goldbar, 10000f, new Vector3(5.6f, 3.34f, 8f), new Vector3(0.25f, 0.08f, 0.12f));

		Door door = Node("Safe door", safe.transform, new Vector3(5.28f, 3.3f, 7.6f)).gameObject.AddComponent<Door>();
		Set(door, "_openAngle", -100f);
		Box("Safe door panel", door.transform, new Vector3(5.28f, 3.6f, 8f), new Vector3(0.04f, 0.6f, 0.8f), "SafeDoor");

		string[] keys = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "Reset", "0", "OK" };
		for(int i = 0; i < keys.Length; i++)
		{
			BoxCollider key = Box("Button " + keys[i], safe.transform, new Vector3(5.27f, 3.85f - 0.1f * (i / 3), 8.6f + 0.1f * (i % 3)), new Vector3(0.03f, 0.06f, 0.06f), "Button");
			SafeButton button = key.gameObject.AddComponent<SafeButton>();
			Set(button, "_button", keys[i] == "Reset" ? SafeButton.Button.Reset : keys[i] == "OK" ? SafeButton.Button.OK : (SafeButton.Button)int.Parse(keys[i]));
		}
		TextMesh display = Node("Safe display", safe.transform, new Vector3(5.27f, 3.95f, 8.7f)).gameObject.AddComponent<TextMesh>();

		Transform note = Node("Combination note", _house, new Vector3(-5.6f, 3.81f, 0.6f));
		SafeCombination combination = note.gameObject.AddComponent<SafeCombination>();
		Transform oldNote = Node("Old", note, note.position);
		Transform newNote = new GameObject("New", typeof(RectTransform)).transform;
		newNote.SetParent(note, false);
		Set(combination, "_oldObject", oldNote.gameObject);
		Set(combination, "_textMesh", oldNote.gameObject.AddComponent<TextMesh>());
		Set(combination, "_newObject", newNote.gameObject);
		Set(combination, "_text", newNote.gameObject.AddComponent<UnityEngine.UI.Text>());

		Set(safe, "_combination", combination);
		Set(safe, "_combinationDisplay", display);
		Set(safe, "_alarmSystem", alarm);
		Set(safe, "_triggerAlarm", true);
		Set(safe, "_maxErrors", 3);
		Set(safe, "_buttonSound", Sound(safe.gameObject, "Beep", 0.1f));
		Set(safe, "_successSound", Sound(safe.gameObject, "Safe open", 1f));
		Set(safe, "_errorSound", Sound(safe.gameObject, "Error buzz", 0.5f));
		Set(house, "_safePuzzle", safe);
	}
}
