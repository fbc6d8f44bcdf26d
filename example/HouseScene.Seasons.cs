using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The seasonal content: the controller, and a root (Seasonal) for each holiday with its decorations
/// and the spawners that place its stealable props about the rooms. Roots out of season are hidden.
/// Halloween's root also holds the storm (HalloweenController with the rain, the clock it brings and
/// the lightning) and the ghost waiting in the dining room; the reaper's arrival sequence turns the
/// night ominous, then spooky.
/// </summary>
public static partial class HouseScene
{
	/// <summary>Spots along the walls of every room, on the floor, where seasonal props are placed; the
	/// last four hold Christmas's own list items.</summary>
	private static readonly Vector3[] Spots =
	{
		new Vector3(-1.7f, 0.1f, 6f), new Vector3(-1.7f, 0.1f, 9.6f), new Vector3(-5.7f, 0.1f, 0.4f), new Vector3(-3f, 0.1f, 4.6f),
		new Vector3(-2.4f, 0.1f, 0.4f), new Vector3(-2.4f, 0.1f, 5.4f), new Vector3(-5.7f, 0.1f, 5.4f), new Vector3(-3.5f, 0.1f, 9.6f),
		new Vector3(2.4f, 0.1f, 0.4f), new Vector3(2.4f, 0.1f, 5.5f), new Vector3(5.6f, 0.1f, 9.6f), new Vector3(2.4f, 0.1f, 9.6f),
		new Vector3(-1.7f, 3.1f, 0.4f), new Vector3(-1.7f, 3.1f, 7f), new Vector3(-2.4f, 3.1f, 0.4f), new Vector3(-3f, 3.1f, 5.6f),
		new Vector3(-2.4f, 3.1f, 9.6f), new Vector3(-4f, 3.1f, 9.6f), new Vector3(5.6f, 3.1f, 5.6f), new Vector3(3f, 3.1f, 5.6f),
		new Vector3(2.4f, 3.1f, 6.4f), new Vector3(3.5f, 3.1f, 6.5f), new Vector3(4.5f, 0.1f, 0.4f), new Vector3(-5.7f, 3.1f, 2.5f),
		new Vector3(-2.4f, 0.1f, 4.6f), new Vector3(-5.7f, 0.1f, 8.8f), new Vector3(-1.7f, 3.1f, 9.6f), new Vector3(-2.4f, 3.1f, 2.5f),
	};

	private static AudioSource _rain;
	private static LightningManager _lightning;

	private static void Seasons()
	{
		SeasonalController controller = Node("Seasonal", _house, Vector3.zero).gameObject.AddComponent<SeasonalController>();
		Transform t = controller.transform;
		Set(controller, "_seasonals", new System.Collections.Generic.List<Seasonal>
		{
			Season(t, SeasonHoliday.Christmas, "Tinsel",
				Spawner("Presents", SeasonHoliday.Christmas, SeasonalSpawner.PrefabSelectionMode.RandomSelection, 10, 0, 12, Prop("Present", Stealable.Identity.ChristmasPresent, 50f)),
				Spawner("Candy canes", SeasonHoliday.Christmas, SeasonalSpawner.PrefabSelectionMode.RandomSelection, 12, 12, 24, Prop("Candy cane", Stealable.Identity.CandyCane, 5f)),
				Spawner("Christmas things", SeasonHoliday.Christmas, SeasonalSpawner.PrefabSelectionMode.OneOfEach, 4, 24, 28,
					Prop("Christmas tree", Stealable.Identity.ChristmasTree, 100f), Prop("Christmas pudding", Stealable.Identity.ChristmasPudding, 20f),
					Prop("Christmas stocking", Stealable.Identity.ChristmasStocking, 30f), Prop("Train set", Stealable.Identity.TrainSet, 250f))),
			Season(t, SeasonHoliday.AustraliaDay, "Bunting",
				Spawner("Flags", SeasonHoliday.AustraliaDay, SeasonalSpawner.PrefabSelectionMode.RandomSelection, 10, 0, 12, Prop("Australian flag", Stealable.Identity.AustralianFlag, 20f)),
				Spawner("Souvenirs", SeasonHoliday.AustraliaDay, SeasonalSpawner.PrefabSelectionMode.OneOfEach, 3, 12, 18,
					Prop("Cricket bat", Stealable.Identity.CricketBat, 150f), Prop("Boomerang", Stealable.Identity.Boomerang, 60f), Prop("Didgeridoo", Stealable.Identity.Didgeridoo, 300f))),
			Season(t, SeasonHoliday.ValentinesDay, "Hearts",
				Spawner("Roses", SeasonHoliday.ValentinesDay, SeasonalSpawner.PrefabSelectionMode.RandomSelection, 3, 0, 6, Decoration("Roses"))),
			Season(t, SeasonHoliday.Easter, "Easter basket",
				Spawner("Chocolate bunnies", SeasonHoliday.Easter, SeasonalSpawner.PrefabSelectionMode.RandomSelection, 5, 0, 12, Prop("Chocolate bunny", Stealable.Identity.ChocolateBunny, 10f)),
				Spawner("Eggs", SeasonHoliday.Easter, SeasonalSpawner.PrefabSelectionMode.RandomSelection, 6, 12, 24, Prop("Easter egg", Stealable.Identity.EasterEgg, 5f))),
			Season(t, SeasonHoliday.Kickstarter, "Kickstarter banner",
				Spawner("Letters", SeasonHoliday.Kickstarter, SeasonalSpawner.PrefabSelectionMode.OneOfEach, 11, 0, 24, Letters())),
			Season(t, SeasonHoliday.Halloween, "Pumpkins",
				Spawner("Candy", SeasonHoliday.Halloween, SeasonalSpawner.PrefabSelectionMode.RandomSelection, 10, 0, 12, Prop("Candy", Stealable.Identity.Candy, 5f)),
				Spawner("Spooky things", SeasonHoliday.Halloween, SeasonalSpawner.PrefabSelectionMode.OneOfEach, 4, 12, 18,
					Prop("Skull", Stealable.Identity.Skull, 200f), Prop("Black cat", Stealable.Identity.BlackCat, 100f), Prop("Witch's hat", Stealable.Identity.WitchesHat, 80f),
					Prop("Soul in a jar", Stealable.Identity.SoulInAJar, 666f))),
		});
		Halloween(t.Find("Halloween"));
	}

	/// <summary>The storm, the clock it brings, the ghost, and the reaper's arrival events. The root is
	/// saved hidden: none of it wakes unless the controller shows it.</summary>
	private static void Halloween(Transform root)
	{
		root.gameObject.SetActive(false);
		HalloweenController controller = Node("Storm", root, new Vector3(0f, 2f, 5f)).gameObject.AddComponent<HalloweenController>();
		_rain = Sound(controller.gameObject, "Rain", 10f, true);
		_rain.volume = 0.6f;
		Set(controller, "_rainSound", _rain);

		// The clock appears on the hall's west wall; it spins and chimes.
		GameObject clock = Engine.Prefab("Clock");
		clock.AddComponent<MeshRenderer>().sharedMaterial = Paint("Clock");
		AudioSource chime = Sound(clock, "Chime", 4f);
		clock.AddComponent<AudioPitchOscilator>().enabled = false;
		Clock c = clock.AddComponent<Clock>();
		Set(c, "_hourHand", Node("Hour hand", clock.transform, Vector3.zero));
		Set(c, "_minuteHand", Node("Minute hand", clock.transform, Vector3.zero));
		Set(c, "_chimeSound", chime);
		Set(controller, "_clockPrefab", clock);
		Transform spot = Node("Clock spot", root, new Vector3(-1.95f, 2.1f, 5f));
		spot.rotation = Quaternion.Euler(0f, 90f, 0f);
		Set(controller, "_clockSpawn", spot);

		// Lightning strikes about the house; a near one flashes the screen and the windows.
		_lightning = Node("Lightning", root, new Vector3(0f, 0f, 5f)).gameObject.AddComponent<LightningManager>();
		GameObject bolt = Engine.Prefab("Lightning bolt");
		bolt.AddComponent<MeshRenderer>().sharedMaterial = Paint("Lightning bolt");
		Set(_lightning, "_straightLightning", bolt);
		Set(_lightning, "_sounds", new[] { Sound(_lightning.gameObject, "Thunder 1", 3f), Sound(_lightning.gameObject, "Thunder 2", 3f) });
		Set(_lightning, "_flasher", _lightning.gameObject.AddComponent<LightningFlash>());
		Material windows = Paint("Windows");
		windows.SetColor("_Emission", Color.black);
		Node("Windows", _lightning.transform, new Vector3(0f, 1.5f, 0f)).gameObject.AddComponent<MeshRenderer>().sharedMaterial = windows;
		Set(_lightning, "_materials", new[] { windows });
		Set(controller, "_lighting", _lightning);

		Ghost(root);

		// The reaper's arrival: ominous as he comes up the path, spooky before he opens the door.
		Transform arrival = _house.Find("Arrival (Halloween)");
		HalloweenUSEvent ominous = Node("Ominous", arrival, arrival.position).gameObject.AddComponent<HalloweenUSEvent>();
		ominous.FireTime = 1f;
		ominous.state = HalloweenUSEvent.State.Ominous;
		ominous.controller = controller;
		HalloweenUSEvent spooky = Node("Spooky", arrival, arrival.position).gameObject.AddComponent<HalloweenUSEvent>();
		spooky.FireTime = 3f;
		spooky.state = HalloweenUSEvent.State.Spooky;
		spooky.controller = controller;
	}

	/// <summary>The ghost (tag Ghost) in the dining room: it fades away when the thief comes near,
	/// leaving a bag of candy on the floor.</summary>
	private static void Ghost(Transform root)
	{
		GameObject go = Node("Ghost", root, new Vector3(-3.5f, 1f, 7.2f)).gameObject;
		go.tag = "Ghost";
		go.layer = IgnoreRaycast;
		go.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		CharacterController body = go.AddComponent<CharacterController>();
		body.radius = 0.3f;
		body.height = 1.8f;
		go.AddComponent<CharacterMotorSharp>();
		go.AddComponent<Animator>();
		Material sheet = Paint("Ghost");
		sheet.color = new Color(1f, 1f, 1f, 0.6f);
		MeshRenderer bodyRenderer = go.AddComponent<MeshRenderer>();
		bodyRenderer.sharedMaterial = sheet;
		MeshRenderer face = Node("Face", go.transform, new Vector3(-3.5f, 1.6f, 7.2f)).gameObject.AddComponent<MeshRenderer>();
		face.sharedMaterial = Paint("Ghost face");
		Ghost ghost = go.AddComponent<Ghost>();
		Set(ghost, "_spawnPrefab", Prop("Bag of candy", Stealable.Identity.Candy, 5f));
		Set(ghost, "_spawnPoint", Node("Ghost's candy", root, new Vector3(-3.5f, 0.1f, 7.2f)));
		Set(ghost, "_detectRadius", 1.5f);
		Set(ghost, "_detectMask", (LayerMask)1);
		Set(ghost, "_bodyRenderer", bodyRenderer);
		Set(ghost, "_faceRenderer", face);
	}

	/// <summary>A holiday's root: its decoration and its spawners.</summary>
	private static Seasonal Season(Transform parent, SeasonHoliday holiday, string decoration, params SeasonalSpawner[] spawners)
	{
		Seasonal season = Node(holiday.ToString(), parent, Vector3.zero).gameObject.AddComponent<Seasonal>();
		Set(season, "_seasonHoliday", holiday);
		Node(decoration, season.transform, new Vector3(-5f, 0f, 0.8f)).gameObject.AddComponent<MeshRenderer>().sharedMaterial = Paint(decoration);
		foreach(SeasonalSpawner spawner in spawners)
			spawner.transform.SetParent(season.transform, false);
		return season;
	}

	/// <summary>A spawner placing count of its prefabs at the spots from..to.</summary>
	private static SeasonalSpawner Spawner(string name, SeasonHoliday holiday, SeasonalSpawner.PrefabSelectionMode mode, int count, int from, int to, params GameObject[] prefabs)
	{
		SeasonalSpawner spawner = new GameObject(name).AddComponent<SeasonalSpawner>();
		Transform[] locations = new Transform[to - from];
		for(int i = from; i < to; i++)
			locations[i - from] = Node(name + " spot " + (i - from + 1), spawner.transform, Spots[i]);
		Set(spawner, "_selectionMode", mode);
		Set(spawner, "_prefabs", prefabs);
		Set(spawner, "_locations", locations);
		Set(spawner, "_seasonHoliday", holiday);
		Set(spawner, "_spawnCount", count);
		return spawner;
	}

	/// <summary>A seasonal prop the thief can take: a stealable prefab.</summary>
	private static GameObject Prop(string name, Stealable.Identity identity, float value)
	{
		GameObject prefab = Engine.Prefab(name);
		prefab.tag = "Item";
		prefab.layer = Interactive;
		prefab.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
		prefab.AddComponent<Rigidbody>().isKinematic = true;
		prefab.AddComponent<MeshRenderer>().sharedMaterial = Paint(name);
		Stealable stealable = prefab.AddComponent<Stealable>();
		Set(stealable, "_identity", identity);
		Set(stealable, "_monataryValue", value);
		return prefab;
	}

	private static GameObject Decoration(string name)
	{
		GameObject prefab = Engine.Prefab(name);
		prefab.AddComponent<MeshRenderer>().sharedMaterial = Paint(name);
		return prefab;
	}

	/// <summary>The letters of KICKSTARTER, one prefab each.</summary>
	private static GameObject[] Letters()
	{
		const string word = "KICKSTARTER";
		GameObject[] letters = new GameObject[word.Length];
		for(int i = 0; i < word.Length; i++)
		{
			letters[i] = Prop("Letter " + word[i], Stealable.Identity.KickstarterLetter, 0f);
			Set(letters[i].AddComponent<KickstarterLetter>(), "_letter", word[i].ToString());
		}
		return letters;
	}

	/// <summary>The `look` lines of the seasons: each holiday shown, with its decoration and the
	/// props about the house (how many of each); then the night's storm, once it has begun.</summary>
	private static IEnumerable<string> SeasonsLook()
	{
		foreach(Seasonal season in Object.FindObjectsOfType<Seasonal>())
		{
			List<string> things = new List<string>();
			Dictionary<string, int> props = new Dictionary<string, int>();
			foreach(Transform child in season.transform)
			{
				Renderer shown = child.GetComponent<Renderer>();
				if(shown && shown.enabled && shown.sharedMaterial.color.a > 0.01f)
					things.Add(child.name);
				SeasonalSpawner spawner = child.GetComponent<SeasonalSpawner>();
				if(spawner)
				{
					// What it placed stands under its spots, stealable or not.
					foreach(Transform spot in spawner.transform)
					{
						foreach(Transform prop in spot)
						{
							string name = prop.name.Replace("(Clone)", "");
							props[name] = props.ContainsKey(name) ? props[name] + 1 : 1;
						}
					}
				}
			}
			List<string> names = new List<string>(props.Keys);
			names.Sort(System.StringComparer.Ordinal);
			foreach(string name in names)
				things.Add(props[name] > 1 ? props[name] + " " + name : name);
			yield return "seasonal: " + season.holiday + ": " + string.Join(", ", things);
		}
		List<string> night = new List<string>();
		foreach(Clock clock in Object.FindObjectsOfType<Clock>())
			night.Add("a clock " + (clock.freespin ? "spinning" : "ticking") + (clock.chimeSound && clock.chimeSound.isPlaying ? " and chiming" : ""));
		if(RenderSettings.fog)
			night.Add(string.Format(CultureInfo.InvariantCulture, "fog {0:0.00}", RenderSettings.fogDensity));
		if(_rain && _rain.isPlaying)
			night.Add(string.Format(CultureInfo.InvariantCulture, "rain {0:0.00}", _rain.volume));
		if(_lightning && _lightning.isActiveAndEnabled && _lightning.isRandomlyStriking)
			night.Add("lightning");
		if(night.Count > 0)
			yield return "night: " + string.Join(", ", night);
	}
}
