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

		// The other stealables that a drawn checklist may name, each where such a thing stands (the
		// toaster and the barbecue are the kitchen's own, in Household).
		Furniture("TV stand", new Vector3(-5.9f, Ground, 0.8f), new Vector3(-5.3f, 0.5f, 2f));
		Loot(things, "TV", Stealable.Identity.TV, 900f, new Vector3(-5.8f, 0.8f, 1.4f), new Vector3(0.1f, 0.6f, 0.9f));
		Loot(things, "DVD player", Stealable.Identity.DVDPlayer, 100f, new Vector3(-5.5f, 0.54f, 1.05f), new Vector3(0.3f, 0.08f, 0.3f));
		Loot(things, "Game console", Stealable.Identity.GameConsole, 400f, new Vector3(-5.5f, 0.55f, 1.75f), new Vector3(0.3f, 0.1f, 0.3f));
		Loot(things, "Silver candlestick", Stealable.Identity.SilverCandlestick, 700f, new Vector3(-5.65f, 1.05f, 6.4f), new Vector3(0.08f, 0.3f, 0.08f)).AddComponent<Candlestick>();
		Loot(things, "Rare wine", Stealable.Identity.RareWine, 2000f, new Vector3(-5.65f, 1.05f, 7.6f), new Vector3(0.08f, 0.3f, 0.08f));
		Loot(things, "Bicycle", Stealable.Identity.Bicycle, 350f, new Vector3(-1.8f, 0.5f, 8.75f), new Vector3(0.15f, 1f, 1.1f));
		Furniture("Kitchen shelf", new Vector3(2.1f, Ground, 3.4f), new Vector3(2.7f, 0.9f, 4.6f));
		Loot(things, "Microwave", Stealable.Identity.Microwave, 150f, new Vector3(2.4f, 1.05f, 3.75f), new Vector3(0.4f, 0.3f, 0.5f));
		Loot(things, "Blender", Stealable.Identity.Blender, 80f, new Vector3(2.4f, 1.05f, 4.3f), new Vector3(0.15f, 0.3f, 0.15f));
		Loot(things, "Kettle", Stealable.Identity.Kettle, 30f, new Vector3(3.5f, 1f, 6.6f), new Vector3(0.18f, 0.2f, 0.15f));
		Loot(things, "Mobile phone", Stealable.Identity.MobilePhone, 600f, new Vector3(5.4f, 0.91f, 6.6f), new Vector3(0.08f, 0.02f, 0.15f));
		Loot(things, "Lawn mower", Stealable.Identity.LawnMower, 250f, new Vector3(5.3f, 0.3f, 7.6f), new Vector3(0.5f, 0.6f, 0.8f));
		Loot(things, "Portrait of a lady", Stealable.Identity.PortraitOfALady, 4000f, new Vector3(-1.87f, 4.6f, 2.5f), new Vector3(0.05f, 0.6f, 0.5f));
		Loot(things, "Bracelet", Stealable.Identity.Bracelet, 1200f, new Vector3(-5.75f, 3.82f, 0.85f), new Vector3(0.08f, 0.03f, 0.08f));
		Loot(things, "Diamond ring", Stealable.Identity.DiamondRing, 5000f, new Vector3(-5.75f, 3.81f, 1.25f), new Vector3(0.03f, 0.02f, 0.03f));
		Furniture("Bedside table", new Vector3(-5.9f, Upstairs, 2.8f), new Vector3(-5.4f, 3.6f, 3.4f));
		Loot(things, "Pocket watch", Stealable.Identity.PocketWatch, 1500f, new Vector3(-5.65f, 3.61f, 3.1f), new Vector3(0.05f, 0.02f, 0.05f));
		Loot(things, "Tablet", Stealable.Identity.Tablet, 500f, new Vector3(-4.6f, 3.51f, 4f), new Vector3(0.25f, 0.02f, 0.18f));
		Loot(things, "Digital camera", Stealable.Identity.DigitalCamera, 450f, new Vector3(4.8f, 3.79f, 2.5f), new Vector3(0.12f, 0.08f, 0.06f));
		Loot(things, "Headphones", Stealable.Identity.Headphones, 200f, new Vector3(4.75f, 3.8f, 3f), new Vector3(0.18f, 0.08f, 0.18f));
		Loot(things, "Stamp album", Stealable.Identity.StampAlbum, 1500f, new Vector3(4.8f, 3.77f, 3.5f), new Vector3(0.3f, 0.04f, 0.22f));
		Loot(things, "Computer tower", Stealable.Identity.ComputerTower, 700f, new Vector3(4.6f, 3.25f, 5.7f), new Vector3(0.2f, 0.45f, 0.4f));

		Household(house, things);
		Seasons();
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
		Set(stealable, "_monataryValue", 7500f);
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

	/// <summary>The household objects: drawers, the breaker box, wine bottles, teddy bears with the
	/// fridge and the closet changers, the toilet, the shrimp barbecue, the toaster, and the trigger
	/// below the ground.</summary>
	private static void Household(House house, Transform things)
	{
		// Drawers: one under the hall table, one in the bedroom dresser; each slides out 0.4.
		Drawer("Hall table drawer", new Vector3(-1.4f, 0.65f, 3f), 90f);
		Drawer("Dresser drawer", new Vector3(-5.35f, 3.5f, 1f), 90f);

		// The breaker box on the pantry's east wall: red sets off the alarm, green cuts the power,
		// blue disarms the alarm.
		BreakerBox breaker = Node("Breaker box", _house, new Vector3(5.85f, 1.5f, 8.5f)).gameObject.AddComponent<BreakerBox>();
		Set(breaker, "_redWire", Wire(breaker, "Red wire", 8.3f));
		Set(breaker, "_greenWire", Wire(breaker, "Green wire", 8.5f));
		Set(breaker, "_blueWire", Wire(breaker, "Blue wire", 8.7f));
		Set(house, "_breakerBox", breaker);

		// Wine: twelve bottles on the dining room's rack (two shelves along the north wall).
		Furniture("Wine rack", new Vector3(-5.6f, Ground, 9.6f), new Vector3(-4.2f, 0.05f, 9.9f));
		Furniture("Wine rack shelf", new Vector3(-5.6f, 0.7f, 9.6f), new Vector3(-4.2f, 0.75f, 9.9f));
		GameObject broken = Engine.Prefab("Broken bottle");
		broken.AddComponent<MeshRenderer>().sharedMaterial = Paint("Glass shards");
		for(int i = 0; i < 12; i++)
			WineBottle(things, "Wine bottle " + (i + 1), new Vector3(-5.5f + 0.2f * (i % 6), i < 6 ? 0.05f : 0.75f, 9.75f), broken);

		// Teddy bears: on the bedroom's bed, in the lounge and in the wardrobe; the wardrobe's
		// cabinet makes a bear inside a security bear when its doors close, the pantry's cupboard a
		// thief bear, and the kitchen's fridge a polar bear.
		Furniture("Bed", new Vector3(-5.9f, Upstairs, 3.5f), new Vector3(-4f, 3.5f, 5.5f));
		GameObject securityKit = Engine.Prefab("Security kit");
		securityKit.AddComponent<MeshRenderer>().sharedMaterial = Paint("Security cap");
		GameObject thiefKit = Engine.Prefab("Thief kit");
		thiefKit.AddComponent<MeshRenderer>().sharedMaterial = Paint("Thief mask");
		TeddyBear(things, "Bedroom teddy bear", new Vector3(-5f, 3.65f, 4.5f), securityKit, thiefKit);
		TeddyBear(things, "Lounge teddy bear", new Vector3(-5.5f, 0.15f, 4.5f), securityKit, thiefKit);
		TeddyBear(things, "Wardrobe teddy bear", new Vector3(5.5f, 3.15f, 6.5f), securityKit, thiefKit);
		Changer("Wardrobe cabinet", TeddyBearChanger.TeddyKit.Security, new Vector3(4f, Upstairs, 9.4f), 2);
		Changer("Pantry cupboard", TeddyBearChanger.TeddyKit.Thief, new Vector3(4f, Ground, 7.6f), 1);
		Fridge();

		// The toilet in the bathroom, its handle flushes.
		Furniture("Toilet", new Vector3(-5.9f, Upstairs, 6.4f), new Vector3(-5.3f, 3.45f, 7f));
		BoxCollider handle = Box("Toilet handle", _house, new Vector3(-5.8f, 3.55f, 6.9f), new Vector3(0.05f, 0.05f, 0.12f), "ActionObject");
		ToiletFlusher toilet = handle.gameObject.AddComponent<ToiletFlusher>();
		Set(toilet, "_label", "Flush");
		Set(toilet, "_sound", Sound(handle.gameObject, "Flush", 4f));

		// The barbecue in the kitchen (stealable, its grill goes with it), and a shrimp on the counter to put on it.
		GameObject barbecue = Loot(things, "Barbecue", Stealable.Identity.Barbeque, 300f, new Vector3(5.55f, 0.45f, 5.1f), new Vector3(0.7f, 0.9f, 1f));
		Volume("Barbecue grill", barbecue.transform, new Vector3(5.2f, 0.9f, 4.6f), new Vector3(5.9f, 1.1f, 5.6f)).gameObject.AddComponent<ShrimpBBQ>();
		Rigidbody shrimp = Node("Shrimp", things, new Vector3(4.8f, 0.92f, 6.6f)).gameObject.AddComponent<Rigidbody>();
		shrimp.tag = "Shrimp";
		shrimp.isKinematic = true;
		Box("Shrimp body", shrimp.transform, shrimp.position, new Vector3(0.12f, 0.04f, 0.05f), "Moveable");

		// The toaster on the kitchen counter (stealable): two slots, its lever on the side.
		Toaster(things);

		// Below the ground: a thief who falls out of the world is subdued.
		Volume("Out of the world", _house, new Vector3(-30f, -20f, -30f), new Vector3(30f, -1f, 30f)).gameObject.AddComponent<InstantKill>();
	}

	/// <summary>The toaster at the counter's west end; it ejects two slices of bread (bodies that the
	/// thief can pick up) from its slots.</summary>
	private static void Toaster(Transform things)
	{
		Toaster toaster = Loot(things, "Toaster", Stealable.Identity.Toaster, 40f, new Vector3(2.5f, 0.99f, 6.6f), new Vector3(0.25f, 0.18f, 0.15f)).AddComponent<Toaster>();
		GameObject slice = Engine.Prefab("Bread slice");
		slice.tag = "Moveable";
		slice.layer = Interactive;
		slice.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.01f);
		slice.AddComponent<Rigidbody>();
		Set(toaster, "_breadSlicePrefab", slice);
		Set(toaster, "_ejectPoint1", Node("Slot 1", toaster.transform, new Vector3(2.5f, 1.14f, 6.57f)));
		Set(toaster, "_ejectPoint2", Node("Slot 2", toaster.transform, new Vector3(2.5f, 1.14f, 6.63f)));
		Set(toaster, "_leverTransform", Node("Toaster lever", toaster.transform, new Vector3(2.64f, 1.05f, 6.6f)));
		Set(toaster, "_toasterPopSound", Sound(toaster.gameObject, "Toaster pop", 0.3f));
		Set(toaster, "_ejectSpeed", 2f);
		Set(toaster, "_ejectSpeedVariant", 1f);
	}

	/// <summary>A drawer facing the given way: the SlideDrawer on the drawer, its front tagged Drawer.</summary>
	private static void Drawer(string name, Vector3 front, float facing)
	{
		SlideDrawer drawer = Node(name, _house, front).gameObject.AddComponent<SlideDrawer>();
		drawer.transform.rotation = Quaternion.Euler(0f, facing, 0f);
		Set(drawer, "_slideDistance", 0.4f);
		Set(drawer, "_openSound", Sound(drawer.gameObject, "Drawer open", 0.5f));
		Set(drawer, "_closeSound", Sound(drawer.gameObject, "Drawer close", 0.5f));
		BoxCollider box = Box(name + " front", drawer.transform, front + drawer.transform.forward * 0.05f, Vector3.one * 0.1f, "Drawer");
		box.size = new Vector3(0.5f, 0.15f, 0.1f);
	}

	private static BreakerWire Wire(BreakerBox box, string name, float z)
	{
		return Box(name, box.transform, new Vector3(5.8f, 1.5f, z), new Vector3(0.05f, 0.3f, 0.05f), "BreakerWire").gameObject.AddComponent<BreakerWire>();
	}

	/// <summary>A wine bottle (tag Wine, breakable, its cork pops and it pours); the thief picks it up
	/// by its glass (tag Moveable).</summary>
	private static void WineBottle(Transform parent, string name, Vector3 bottom, GameObject broken)
	{
		Rigidbody body = Node(name, parent, bottom + Vector3.up * 0.15f).gameObject.AddComponent<Rigidbody>();
		body.tag = "Wine";
		body.isKinematic = true;
		BoxCollider glass = Box("Glass", body.transform, body.position, new Vector3(0.08f, 0.3f, 0.08f), "Moveable");
		Set(body.gameObject.AddComponent<Breakable>(), "_brokenPrefab", broken);
		Transform cork = Node("Cork", body.transform, bottom + Vector3.up * 0.32f);
		BoxCollider corkCollider = cork.gameObject.AddComponent<BoxCollider>();
		corkCollider.size = new Vector3(0.02f, 0.03f, 0.02f);
		ParticleSystem wine = Node("Wine", body.transform, bottom + Vector3.up * 0.3f).gameObject.AddComponent<ParticleSystem>();
		WineBottle bottle = body.gameObject.AddComponent<WineBottle>();
		Set(bottle, "_wineParticles", wine);
		Set(bottle, "_bottleCollider", glass);
		Set(bottle, "_cork", cork.gameObject);
		Set(bottle, "_corkCollider", corkCollider);
		Set(bottle, "_popSound", Sound(body.gameObject, "Cork pop", 0.4f));
		Set(bottle, "_popSpeed", 2f);
	}

	/// <summary>A teddy bear (tag TeddyBear): its body holds the bear and its look (the main and
	/// belly materials third and fourth), its fur (tag Moveable) is what the thief picks up.</summary>
	private static void TeddyBear(Transform parent, string name, Vector3 center, GameObject securityKit, GameObject thiefKit)
	{
		Rigidbody body = Node(name, parent, center).gameObject.AddComponent<Rigidbody>();
		body.tag = "TeddyBear";
		body.isKinematic = true;
		Box("Fur", body.transform, center, new Vector3(0.25f, 0.3f, 0.2f), "Moveable");
		MeshRenderer look = body.gameObject.AddComponent<MeshRenderer>();
		look.sharedMaterials = new[] { Paint("Bear eyes"), Paint("Bear nose"), Paint("Bear fur"), Paint("Bear belly") };
		TeddyBear bear = body.gameObject.AddComponent<TeddyBear>();
		Set(bear, "_renderer", look);
		Set(bear, "_securityKitPrefab", securityKit);
		Set(bear, "_thiefKitPrefab", thiefKit);
	}

	/// <summary>A cabinet against a wall (its front 1.2 wide at the given point, its back 0.5 away
	/// toward the nearer wall along z) with its hinged cabinet doors and, inside, the trigger that changes the bears in it.</summary>
	private static void Changer(string name, TeddyBearChanger.TeddyKit kit, Vector3 front, int doors)
	{
		float depth = front.z > 8f ? 0.5f : -0.5f;
		Vector3 back = front + new Vector3(0f, 0f, depth);
		Furniture(name + " floor", new Vector3(front.x - 0.6f, front.y, Mathf.Min(front.z, back.z)), new Vector3(front.x + 0.6f, front.y + 0.05f, Mathf.Max(front.z, back.z)));
		Furniture(name + " top", new Vector3(front.x - 0.6f, front.y + 1.75f, Mathf.Min(front.z, back.z)), new Vector3(front.x + 0.6f, front.y + 1.8f, Mathf.Max(front.z, back.z)));
		TeddyBearChanger changer = Volume(name, _house, new Vector3(front.x - 0.55f, front.y + 0.05f, Mathf.Min(front.z, back.z) + 0.05f), new Vector3(front.x + 0.55f, front.y + 1.75f, Mathf.Max(front.z, back.z) - 0.05f)).gameObject.AddComponent<TeddyBearChanger>();
		Set(changer, "_teddyKit", kit);
		System.Collections.Generic.List<BaseDoor> hinged = new System.Collections.Generic.List<BaseDoor>();
		float width = 1.2f / doors;
		for(int i = 0; i < doors; i++)
		{
			// Each door hangs on its outer side and swings out into the room.
			bool left = i == 0;
			Door door = Node(name + " door " + (i + 1), _house, new Vector3(front.x + (left ? -0.6f : 0.6f), front.y, front.z)).gameObject.AddComponent<Door>();
			Set(door, "_openAngle", (left ? 90f : -90f) * Mathf.Sign(depth));
			Box(name + " door " + (i + 1) + " panel", door.transform, new Vector3(front.x + (left ? -0.6f + width * 0.5f : 0.6f - width * 0.5f), front.y + 0.9f, front.z), new Vector3(width - 0.02f, 1.7f, 0.04f), "CabinetDoor");
			hinged.Add(door);
		}
		Set(changer, "_doors", hinged);
	}

	/// <summary>The fridge in the kitchen's south-east corner, its door opening west: a bear shut in
	/// it becomes a polar bear.</summary>
	private static void Fridge()
	{
		Furniture("Fridge back", new Vector3(5.85f, Ground, 0.2f), new Vector3(5.9f, 1.8f, 1f));
		Furniture("Fridge bottom", new Vector3(5.2f, Ground, 0.2f), new Vector3(5.85f, 0.1f, 1f));
		Furniture("Fridge shelf", new Vector3(5.2f, 0.75f, 0.2f), new Vector3(5.85f, 0.8f, 1f));
		Furniture("Fridge top", new Vector3(5.2f, 1.7f, 0.2f), new Vector3(5.85f, 1.8f, 1f));
		Furniture("Fridge side", new Vector3(5.2f, Ground, 0.15f), new Vector3(5.9f, 1.8f, 0.2f));
		Furniture("Fridge side", new Vector3(5.2f, Ground, 1f), new Vector3(5.9f, 1.8f, 1.05f));
		Door door = Node("Fridge door", _house, new Vector3(5.18f, Ground, 0.2f)).gameObject.AddComponent<Door>();
		Set(door, "_openAngle", -100f);
		Box("Fridge door panel", door.transform, new Vector3(5.18f, 0.9f, 0.6f), new Vector3(0.04f, 1.8f, 0.8f), "Door");
		Fridge fridge = Volume("Fridge", _house, new Vector3(5.25f, 0.1f, 0.25f), new Vector3(5.8f, 1.7f, 0.95f)).gameObject.AddComponent<Fridge>();
		Set(fridge, "_door", door);
	}
}
