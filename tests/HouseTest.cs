using UnityEngine;

/// <summary>
/// Base of the house tests: a floor and a thief built as the house scene builds him (standing at the
/// origin, facing +z, his camera at 1.6 on layer-8 "Interactive" targets), his GUI, and his Interact.
/// </summary>
public abstract class HouseTest : EngineTest
{
	protected const int Interactive = 8;
	protected ThiefController thief;
	protected GUIText actionText;

	protected HouseTest()
	{
		LayerMask.SetLayerName(Interactive, "Interactive");
	}

	/// <summary>Builds the floor, the thief and his GUI; called inside Engine.Build.</summary>
	protected void Thief()
	{
		Box(null, new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40));
		GameObject go = new GameObject("Thief");
		go.tag = "Player";
		go.transform.position = new Vector3(0, 1, 0);
		go.AddComponent<CharacterController>();
		go.AddComponent<Health>();
		Transform look = Child("Look", go.transform, new Vector3(0, 0.6f, 0));
		Child("Eye", look, Vector3.zero).gameObject.AddComponent<Camera>();
		ThiefAvatar avatar = Child("Avatar", go.transform, Vector3.zero).gameObject.AddComponent<ThiefAvatar>();
		Transform head = Child("Head", avatar.transform, new Vector3(0, 0.6f, 0));
		SetField(avatar, "_headTransform", head);
		SetField(avatar, "_shoulderTransform", Child("Shoulder", avatar.transform, new Vector3(0, 0.4f, 0)));
		SetField(avatar, "_shoulderPivot", Child("Arms", go.transform, new Vector3(0, 0.4f, 0)));
		GameObject list = Engine.Prefab("Checklist");
		ThiefChecklist checklist = list.AddComponent<ThiefChecklist>();
		SetField(checklist, "_newMode", Child("New", list.transform, Vector3.zero).gameObject);
		SetField(checklist, "_oldMode", Child("Old", list.transform, Vector3.zero).gameObject);
		SetField(checklist, "_targetItems", new ThiefChecklist.TargetItem[0]);
		thief = go.AddComponent<ThiefController>();
		thief.movement.movement.maxForwardSpeed = thief.walkSpeed;
		SetField(thief, "_lookTransform", look);
		SetField(thief, "_checklist", new ThiefController.Checklist { checklistPrefab = list, lookAtPoint = look, pocketPoint = look, leftHandJoint = look });
		SetField(thief, "_interaction", new ThiefController.Interaction { pickMask = 1 << Interactive, pickDistance = 2f });
		SetField(thief, "_death", new ThiefController.Death { bloodEffect = go.AddComponent<ScreenFader>(), headJoint = head });
		go.AddComponent<ThiefInput>();
		ThiefGUI gui = new GameObject("GUI").AddComponent<ThiefGUI>();
		foreach(string field in new[] { "_checklistHint", "_interactHint", "_moveHint", "_runHint", "_torchHint", "_actionText" })
			SetField(gui, field, actionText = gui.gameObject.AddComponent<GUIText>());
		SetField(gui, "_showHintDelay", 1000f);
	}

	protected static Transform Child(string name, Transform parent, Vector3 localPosition)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		t.localPosition = localPosition;
		return t;
	}

	/// <summary>A box collider; a tagged one is on the Interactive layer.</summary>
	protected static BoxCollider Box(string tag, Vector3 position, Vector3 size, Transform parent = null)
	{
		BoxCollider box = Child(tag ?? "Box", parent, position).gameObject.AddComponent<BoxCollider>();
		box.size = size;
		if(tag != null)
		{
			box.tag = tag;
			box.gameObject.layer = Interactive;
		}
		return box;
	}

	/// <summary>Turns the thief's eye to the target and presses Interact (Space) for a frame.</summary>
	protected void Interact(Component target)
	{
		thief.attachedCamera.transform.LookAt(target.transform.position);
		Engine.SetKey(KeyCode.Space, true);
		Engine.Step(0.02f);
		Engine.SetKey(KeyCode.Space, false);
		Engine.Step(0.02f);
	}

	/// <summary>The prompt the thief sees on the target, or null.</summary>
	protected string Prompt(Component target)
	{
		thief.attachedCamera.transform.LookAt(target.transform.position);
		Engine.Step(0.02f);
		return actionText.enabled ? actionText.text : null;
	}
}
