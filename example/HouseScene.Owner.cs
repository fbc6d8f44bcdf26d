using System.Collections.Generic;
using UnityEngine;
using WellFired;

/// <summary>
/// The home owner's side: the room graph (nodes through every room of both floors, the stairs goals),
/// the spawner by the front door with its arrival sequences, and the owner, reaper and kangaroo
/// prefabs.
/// </summary>
public static partial class HouseScene
{
	/// <summary>The graph's nodes, at standing height (y 1 on the ground floor, 4 upstairs).</summary>
	private static readonly Dictionary<string, Vector3> NodePoints = new Dictionary<string, Vector3>
	{
		{ "Hall south", new Vector3(0f, 1f, 1.5f) }, { "Hall middle", new Vector3(-0.8f, 1f, 5f) }, { "Hall north", new Vector3(-0.5f, 1f, 9f) },
		{ "Stairs foot", new Vector3(1.25f, 1f, 3.2f) }, { "Stairs top", new Vector3(1.25f, 4f, 8.7f) },
		{ "Lounge door", new Vector3(-2f, 1f, 2f) }, { "Lounge", new Vector3(-4f, 1f, 2.5f) },
		{ "Dining door", new Vector3(-2f, 1f, 7.5f) }, { "Dining", new Vector3(-4f, 1f, 7.5f) },
		{ "Kitchen door", new Vector3(2f, 1f, 2f) }, { "Kitchen", new Vector3(4f, 1f, 3.5f) },
		{ "Pantry door", new Vector3(2f, 1f, 9f) }, { "Pantry", new Vector3(4f, 1f, 8.5f) },
		{ "Landing south", new Vector3(0f, 4f, 1.5f) }, { "Landing middle", new Vector3(-0.5f, 4f, 4.5f) }, { "Landing north", new Vector3(-0.5f, 4f, 9f) },
		{ "Bedroom door", new Vector3(-2f, 4f, 4.5f) }, { "Bedroom", new Vector3(-4f, 4f, 3f) },
		{ "Bathroom door", new Vector3(-2f, 4f, 8.5f) }, { "Bathroom", new Vector3(-4f, 4f, 8f) },
		{ "Office door", new Vector3(2f, 4f, 1.5f) }, { "Office", new Vector3(4f, 4f, 3f) },
		{ "Wardrobe door", new Vector3(2f, 4f, 8.5f) }, { "Wardrobe", new Vector3(4f, 4f, 8f) },
	};

	private static readonly string[,] NodeLinks =
	{
		{ "Hall south", "Hall middle" }, { "Hall middle", "Hall north" }, { "Hall south", "Stairs foot" }, { "Stairs foot", "Stairs top" },
		{ "Hall south", "Lounge door" }, { "Lounge door", "Lounge" }, { "Hall middle", "Dining door" }, { "Dining door", "Dining" },
		{ "Hall south", "Kitchen door" }, { "Kitchen door", "Kitchen" }, { "Hall north", "Pantry door" }, { "Pantry door", "Pantry" },
		{ "Stairs top", "Landing north" }, { "Landing north", "Landing middle" }, { "Landing middle", "Landing south" },
		{ "Landing middle", "Bedroom door" }, { "Bedroom door", "Bedroom" }, { "Landing north", "Bathroom door" }, { "Bathroom door", "Bathroom" },
		{ "Landing south", "Office door" }, { "Office door", "Office" }, { "Landing north", "Wardrobe door" }, { "Wardrobe door", "Wardrobe" },
	};

	private static void Owner(House house)
	{
		AIGraph graph = Node("Room graph", _house, Vector3.zero).gameObject.AddComponent<AIGraph>();
		Dictionary<string, AINode> nodes = new Dictionary<string, AINode>();
		foreach(KeyValuePair<string, Vector3> point in NodePoints)
			nodes[point.Key] = Node(point.Key, graph.transform, point.Value).gameObject.AddComponent<AINode>();
		List<AIEdge> edges = new List<AIEdge>();
		for(int i = 0; i < NodeLinks.GetLength(0); i++)
			edges.Add(new AIEdge(nodes[NodeLinks[i, 0]], nodes[NodeLinks[i, 1]], Vector3.Distance(nodes[NodeLinks[i, 0]].position, nodes[NodeLinks[i, 1]].position)));
		Set(graph, "_nodes", new List<AINode>(nodes.Values));
		Set(graph, "_edges", edges);
		Set(house, "_downstairsGoal", Goal(graph, "Downstairs", new Vector3(1.25f, 1f, 3f)));
		Set(house, "_upstairsGoal", Goal(graph, "Upstairs", new Vector3(1.25f, 4f, 8.9f)));

		// Just inside the front door, facing into the hall.
		HomeOwnerSpawner spawner = Node("Owner spawner", _house, new Vector3(0f, 1f, 0.8f)).gameObject.AddComponent<HomeOwnerSpawner>();
		Set(spawner, "_roomGraph", graph);
		USSequencer arrival = Arrival("Arrival");
		Set(spawner, "_owner", new HomeOwnerSpawner.Spawn { prefab = OwnerPrefab("Owner", HomeOwner.CharacterType.Owner), sequencer = arrival });
		Set(spawner, "_reaper", new HomeOwnerSpawner.Spawn { prefab = OwnerPrefab("Reaper", HomeOwner.CharacterType.Reaper), sequencer = Arrival("Arrival (Halloween)") });
		Set(spawner, "_kangeroo", new HomeOwnerSpawner.Spawn { prefab = OwnerPrefab("Kangaroo", HomeOwner.CharacterType.Kangaroo), sequencer = arrival, chance = 10 });
		Set(house, "_ownerSpawner", spawner);
		Set(house, "_ownerArrivalTimer", 180f);
	}

	private static AIGoal Goal(AIGraph graph, string name, Vector3 position)
	{
		AIGoal goal = Node(name + " goal", graph.transform, position).gameObject.AddComponent<AIGoal>();
		Set(goal, "_label", "Stairs");
		return goal;
	}

	/// <summary>The arrival cut-scene outside the front door: a timeline of its length (its events
	/// are children; the Halloween one gets the seasonal event).</summary>
	private static USSequencer Arrival(string name)
	{
		USSequencer sequence = Node(name, _house, new Vector3(0f, 0f, -8f)).gameObject.AddComponent<USSequencer>();
		sequence.Duration = 6f;
		return sequence;
	}

	/// <summary>An owner prefab: tag HomeOwner, the graph walker on a character controller, the eye
	/// and torch detectors, the avatar, and the melee controller with its strike in front of him.</summary>
	private static GameObject OwnerPrefab(string name, HomeOwner.CharacterType type)
	{
		GameObject go = Engine.Prefab(name);
		go.tag = "HomeOwner";
		CharacterController body = go.AddComponent<CharacterController>();
		body.radius = 0.35f;
		body.height = 1.9f;
		go.AddComponent<AIGraphMovement>();
		Transform eye = Node("Eye", go.transform, new Vector3(0f, 0.6f, 0.1f));
		AIDetector detector = go.AddComponent<AIDetector>();
		Set(detector, "_eye", eye);
		AIDetector torchDetector = go.AddComponent<AIDetector>();
		Set(torchDetector, "_eye", eye);
		Set(torchDetector, "_viewAngle", 120f);
		Set(torchDetector, "_viewDistance", 15f);

		MeleeController melee = go.AddComponent<MeleeController>();
		BoxCollider fist = Box("Strike", go.transform, new Vector3(0f, 0.3f, 0.7f), new Vector3(0.6f, 0.8f, 0.8f));
		fist.gameObject.AddComponent<HitBox>();
		fist.gameObject.AddComponent<MeleeStrike>();

		Transform avatarT = Node("Avatar", go.transform, new Vector3(0f, -0.95f, 0f));
		avatarT.gameObject.AddComponent<Animator>();
		avatarT.gameObject.AddComponent<OwnerAnimations>();
		avatarT.gameObject.AddComponent<LocomotionAnimations>();
		HomeOwnerAvatar avatar = avatarT.gameObject.AddComponent<HomeOwnerAvatar>();
		Set(avatar, "_headIKTarget", Node("Look target", go.transform, new Vector3(0f, 0.7f, 2f)));
		Set(avatar, "_headTransform", Node("Head", avatarT, new Vector3(0f, 0.7f, 0f)));
		avatarT.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Paint(name);
		AudioPlayer footsteps = Node("Feet", avatarT, new Vector3(0f, -0.95f, 0f)).gameObject.AddComponent<AudioPlayer>();
		Set(footsteps, "_clips", new[] { AudioClip.Create("Footstep 1", 0.3f), AudioClip.Create("Footstep 2", 0.3f) });
		Set(avatar, "_footStep", footsteps);
		if(type == HomeOwner.CharacterType.Reaper)
		{
			ReaperAvatar reaper = avatarT.gameObject.AddComponent<ReaperAvatar>();
			GameObject scythe = Engine.Prefab("Scythe");
			scythe.AddComponent<MeshRenderer>().sharedMaterial = Paint("Scythe");
			Set(reaper, "_scythePrefab", scythe);
			Set(reaper, "_scytheAttachPoint", Node("Right hand", avatarT, new Vector3(0.3f, 0.1f, 0.3f)));
		}

		HomeOwner owner = go.AddComponent<HomeOwner>();
		Set(owner, "_detector", detector);
		Set(owner, "_torchDetector", torchDetector);
		Set(owner, "_characterType", type);
		Set(owner, "_attacking", new HomeOwner.Attack.Data { attackRadius = 1f, melee = melee });
		Set(owner, "_kicking", new HomeOwner.Kick.Data { attackRadius = 1f, melee = melee });
		return go;
	}

	/// <summary>
	/// The owner's animator controller, as its asset holds it and the engine plays it: while
	/// IsInteracting is set, the state tagged Interact plays on layer 0 (a clip of InteractLength
	/// seconds, held at its end); otherwise the layer is in locomotion.
	/// </summary>
	public class OwnerAnimations : MonoBehaviour
	{
		public const float InteractLength = 1.5f;

		private Animator _animator;
		private float _played;

		private void Awake()
		{
			_animator = GetComponent<Animator>();
		}

		private void Update()
		{
			if(!_animator.enabled)
				return;
			_played = _animator.GetBool(PersonAvatar.IsInteracting) ? _played + Time.deltaTime : 0f;
			_animator.SetState(0, _played > 0f ? PersonAvatar.StateID_Interact : 0, Mathf.Min(1f, _played / InteractLength));
		}
	}

	/// <summary>
	/// An avatar's walk and run clips, as its animator controller holds them and the engine plays
	/// them: while Speed is over 0.1 a clip plays, its footstep event calling HandleFootStep each
	/// StepLength seconds; above RunSpeed, not crouched, it is the run clip, whose event also calls
	/// Emit on the avatar's sound sensor where it holds one (the thief's).
	/// </summary>
	public class LocomotionAnimations : MonoBehaviour
	{
		public const float RunSpeed = 0.85f;
		public const float StepLength = 0.4f;

		private Animator _animator;
		private float _played;

		private void Awake()
		{
			_animator = GetComponent<Animator>();
		}

		private void Update()
		{
			float speed = Mathf.Abs(_animator.GetFloat(PersonAvatar.SpeedID));
			_played = _animator.enabled && speed > 0.1f ? _played + Time.deltaTime : 0f;
			if(_played < StepLength)
				return;
			_played -= StepLength;
			SendMessage("HandleFootStep");
			if(speed > RunSpeed && !_animator.GetBool(PersonAvatar.IsCrouchingID))
				SendMessage("Emit", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
