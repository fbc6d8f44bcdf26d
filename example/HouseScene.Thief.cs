using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The thief (tag Player) in the hall, with his look transform and camera, his avatar's arms, the
/// torch in his right hand, and the checklist prefab he holds in his left.
/// </summary>
public static partial class HouseScene
{
	/// <summary>The checklist's seven slots as the scene holds them, in order; each play draws its own
	/// list over them (randomChecklist) unless that is cleared.</summary>
	public static readonly Stealable.Identity[] ChecklistItems =
	{
		Stealable.Identity.Vase, Stealable.Identity.Painting, Stealable.Identity.Statue, Stealable.Identity.Radio,
		Stealable.Identity.JewelleryBox, Stealable.Identity.PerfumeBottle, Stealable.Identity.Goldbar
	};

	/// <summary>The checklist's randomize (ThiefChecklist.GenerateRandomList), set in the scene; tests
	/// that need the known list above clear it.</summary>
	public static bool randomChecklist = true;

	private static void Thief()
	{
		GameObject go = new GameObject("Thief");
		go.tag = "Player";
		go.transform.position = new Vector3(-0.5f, 1f, 1.5f);
		CharacterController body = go.AddComponent<CharacterController>();
		body.radius = 0.35f;
		// No projectiles here: the room triggers he walks through are not hits. The owner's third
		// strike (1 point each) subdues him.
		Health health = go.AddComponent<Health>();
		Set(health, "_recieveProjectileDamage", false);
		Set(health, "_health", 3f);
		Set(health, "_maxHealth", 3f);

		Transform look = Node("Look", go.transform, new Vector3(-0.5f, 1.6f, 1.5f));
		Transform eye = Node("Eye", look, look.position);
		eye.tag = "MainCamera";
		eye.gameObject.AddComponent<Camera>();
		eye.gameObject.AddComponent<GUILayer>();
		eye.gameObject.AddComponent<AudioListener>();
		ScreenFader blood = eye.gameObject.AddComponent<ScreenFader>();
		Set(blood, "_texture", Art("Blood"));
		Set(blood, "_color", new Color(0.6f, 0f, 0f, 0.8f));

		// The avatar: its body, head and shoulder, and the arms that follow the look.
		Transform avatarT = Node("Avatar", go.transform, new Vector3(-0.5f, 0f, 1.5f));
		avatarT.gameObject.AddComponent<Animator>();
		ThiefAvatar avatar = avatarT.gameObject.AddComponent<ThiefAvatar>();
		MeshRenderer model = avatarT.gameObject.AddComponent<MeshRenderer>();
		model.sharedMaterial = Paint("Thief");
		Transform head = Node("Head", avatarT, new Vector3(-0.5f, 1.6f, 1.5f));
		Transform arms = Node("Arms", go.transform, new Vector3(-0.5f, 1.4f, 1.5f));
		Transform leftHand = Node("Left hand", arms, new Vector3(-0.75f, 1.3f, 1.85f));
		Transform rightHand = Node("Right hand", arms, new Vector3(-0.25f, 1.3f, 1.85f));
		Set(avatar, "_headTransform", head);
		Set(avatar, "_shoulderTransform", Node("Shoulder", avatarT, new Vector3(-0.5f, 1.4f, 1.5f)));
		Set(avatar, "_shoulderPivot", arms);
		Set(avatar, "_leftHandIK", Node("Left hand target", arms, new Vector3(-0.7f, 1.35f, 1.9f)));
		Set(avatar, "_rightHandIK", Node("Right hand target", arms, new Vector3(-0.3f, 1.35f, 1.9f)));
		Set(avatar, "_enableHeadIK", false);
		AudioPlayer footsteps = Node("Feet", avatarT, avatarT.position).gameObject.AddComponent<AudioPlayer>();
		Set(footsteps, "_clips", new[] { AudioClip.Create("Thief footstep 1", 0.3f), AudioClip.Create("Thief footstep 2", 0.3f) });
		Set(avatar, "_footStep", footsteps);
		// His running steps, heard by the owner (his character controller on layer Default) across a room.
		avatarT.gameObject.AddComponent<LocomotionAnimations>();
		AISoundSensor steps = avatarT.gameObject.AddComponent<AISoundSensor>();
		Set(steps, "_layerMask", (LayerMask)1);
		Set(steps, "_radius", 6f);

		// The torch: a light with its beam ahead, off until toggled.
		Light lamp = rightHand.gameObject.AddComponent<Light>();
		lamp.range = 10f;
		lamp.spotAngle = 40f;
		lamp.enabled = false;
		SphereCollider beam = Node("Beam", rightHand, new Vector3(-0.25f, 1.3f, 3.85f)).gameObject.AddComponent<SphereCollider>();
		beam.radius = 0.5f;
		beam.isTrigger = true;
		beam.enabled = false;
		beam.tag = "TorchLight";
		beam.gameObject.layer = IgnoreRaycast;
		rightHand.gameObject.AddComponent<SphereCollider>().enabled = false;
		Torch torch = rightHand.gameObject.AddComponent<Torch>();
		Set(torch, "_light", lamp);
		Set(torch, "_beamCollider", beam);
		Set(torch, "_projectLight", true);
		Set(torch, "_layerMask", (LayerMask)((1 << HouseLayer) | (1 << Interactive)));
		torch.enabled = false;

		ThiefController thief = go.AddComponent<ThiefController>();
		thief.movement.movement.maxForwardSpeed = 2.5f;
		thief.movement.jumping.enabled = false;
		Set(thief, "_lookTransform", look);
		Set(thief, "_locomotion", new ThiefController.Locomotion { standingMask = 1 << HouseLayer });
		Set(thief, "_interaction", new ThiefController.Interaction { pickMask = 1 << Interactive, torch = torch, pickDistance = 2f, holdDistance = 1f });
		Set(thief, "_checklist", new ThiefController.Checklist
		{
			checklistPrefab = ChecklistPrefab(),
			lookAtPoint = Node("Checklist view", look, new Vector3(-0.5f, 1.45f, 1.9f)),
			pocketPoint = Node("Pocket", go.transform, new Vector3(-0.25f, 0.9f, 1.5f)),
			leftHandJoint = leftHand
		});
		Set(thief, "_death", new ThiefController.Death { hitSound = Sound(go, "Thief hurt", 0.5f), modelRenderer = model, headJoint = head, bloodEffect = blood });
		ThiefInput input = go.AddComponent<ThiefInput>();
		Set(input, "_crosshair", Art("Crosshair"));
	}

	/// <summary>The checklist the thief holds: its items as 3D text (old look) and as UI text with a
	/// strike line each (new look), and the strike marks drawn over a taken item.</summary>
	private static GameObject ChecklistPrefab()
	{
		GameObject list = Engine.Prefab("Checklist");
		list.AddComponent<MeshRenderer>().sharedMaterial = Paint("Paper");
		Transform newLook = new GameObject("New", typeof(RectTransform)).transform;
		newLook.SetParent(list.transform, false);
		Transform oldLook = Node("Old", list.transform, Vector3.zero);
		ThiefChecklist.TargetItem[] items = new ThiefChecklist.TargetItem[ChecklistItems.Length];
		for(int i = 0; i < items.Length; i++)
		{
			string name = "Item " + (i + 1);
			Transform line = new GameObject(name, typeof(RectTransform)).transform;
			line.SetParent(newLook, false);
			Transform strike = new GameObject("Strike line", typeof(RectTransform)).transform;
			strike.SetParent(line, false);
			items[i] = new ThiefChecklist.TargetItem
			{
				itemIdentity = ChecklistItems[i],
				textMesh = Node(name, oldLook, new Vector3(0f, 0.08f - 0.03f * i, 0f)).gameObject.AddComponent<TextMesh>(),
				text = line.gameObject.AddComponent<Text>(),
				strikeLine = strike.gameObject.AddComponent<Image>()
			};
		}
		ThiefChecklist checklist = list.AddComponent<ThiefChecklist>();
		Set(checklist, "_newMode", newLook.gameObject);
		Set(checklist, "_oldMode", oldLook.gameObject);
		Set(checklist, "_targetItems", items);
		Set(checklist, "_randomize", randomChecklist);
		GameObject mark = Engine.Prefab("Strike");
		mark.AddComponent<MeshRenderer>().sharedMaterial = Paint("Pencil");
		Set(checklist, "_strikePrefabs", new[] { mark });
		Set(checklist, "_strikeSprites", new[] { Sprite.Create(Art("Strike 1"), new Rect(0f, 0f, 1f, 1f), Vector2.zero), Sprite.Create(Art("Strike 2"), new Rect(0f, 0f, 1f, 1f), Vector2.zero) });
		return list;
	}
}
