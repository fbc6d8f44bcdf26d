using UnityEngine;

/// <summary>
/// The seasonal content: the controller, and a root (Seasonal) for each holiday with its decorations
/// and the spawners that place its stealable props about the rooms. Roots out of season are hidden.
/// </summary>
public static partial class HouseScene
{
	/// <summary>Spots along the walls of every room, on the floor, where seasonal props are placed.</summary>
	private static readonly Vector3[] Spots =
	{
		new Vector3(-1.7f, 0.1f, 6f), new Vector3(-1.7f, 0.1f, 9.6f), new Vector3(-5.7f, 0.1f, 0.4f), new Vector3(-3f, 0.1f, 4.6f),
		new Vector3(-2.4f, 0.1f, 0.4f), new Vector3(-2.4f, 0.1f, 5.4f), new Vector3(-5.7f, 0.1f, 5.4f), new Vector3(-3.5f, 0.1f, 9.6f),
		new Vector3(2.4f, 0.1f, 0.4f), new Vector3(2.4f, 0.1f, 5.5f), new Vector3(5.6f, 0.1f, 9.6f), new Vector3(2.4f, 0.1f, 9.6f),
		new Vector3(-1.7f, 3.1f, 0.4f), new Vector3(-1.7f, 3.1f, 7f), new Vector3(-2.4f, 3.1f, 0.4f), new Vector3(-3f, 3.1f, 5.6f),
		new Vector3(-2.4f, 3.1f, 9.6f), new Vector3(-4f, 3.1f, 9.6f), new Vector3(5.6f, 3.1f, 5.6f), new Vector3(3f, 3.1f, 5.6f),
		new Vector3(2.4f, 3.1f, 6.4f), new Vector3(3.5f, 3.1f, 6.5f), new Vector3(4.5f, 0.1f, 0.4f), new Vector3(-5.7f, 3.1f, 2.5f),
	};

	private static void Seasons()
	{
		SeasonalController controller = Node("Seasonal", _house, Vector3.zero).gameObject.AddComponent<SeasonalController>();
		Transform t = controller.transform;
		Set(controller, "_seasonals", new System.Collections.Generic.List<Seasonal>
		{
			Season(t, SeasonHoliday.Christmas, "Christmas tree",
				Spawner("Presents", SeasonHoliday.Christmas, SeasonalSpawner.PrefabSelectionMode.RandomSelection, 10, 0, 12, Prop("Present", Stealable.Identity.ChristmasPresent, 50f)),
				Spawner("Candy canes", SeasonHoliday.Christmas, SeasonalSpawner.PrefabSelectionMode.RandomSelection, 12, 12, 24, Prop("Candy cane", Stealable.Identity.CandyCane, 5f))),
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
				Spawner("Spooky things", SeasonHoliday.Halloween, SeasonalSpawner.PrefabSelectionMode.OneOfEach, 3, 12, 18,
					Prop("Skull", Stealable.Identity.Skull, 200f), Prop("Black cat", Stealable.Identity.BlackCat, 100f), Prop("Witch's hat", Stealable.Identity.WitchesHat, 80f))),
		});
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
			letters[i] = Prop("Letter " + word[i] + " " + (i + 1), Stealable.Identity.KickstarterLetter, 0f);
			Set(letters[i].AddComponent<KickstarterLetter>(), "_letter", word[i].ToString());
		}
		return letters;
	}
}
