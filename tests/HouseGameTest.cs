using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the tests that play the house, built by the example's own scene code and played with
/// the typed commands (Host.Execute), frames stepped as the host steps them.
/// </summary>
public abstract class HouseGameTest : EngineTest
{
	protected readonly Host host = new Host(new StringWriter());
	protected ThiefController thief;

	protected HouseGameTest()
	{
		// The options and the hints' switch are the process's, as the game keeps them; tests change them.
		Options.Default();
		Options.sensitivity = 1f;
		Options.headMotion = false;
		Options.checklistMode = ChecklistMode.New;
		ThiefGUI.WillShowHints = true;
		host.extraLook = HouseScene.Look;
		// The known list (HouseScene.ChecklistItems), not the drawn one.
		HouseScene.randomChecklist = false;
	}

	/// <summary>Loads the house as level 1 and runs until play begins. A holiday given is set as the
	/// seasonal controller's override (its scene data). The owner's spawner sends the named one of its
	/// spawns in the places of the reaper and the kangaroo, so that no date sends another; with the
	/// kangaroo named, the owner's own spawn stays, and the kangaroo's chance picks between them.</summary>
	protected void Begin(SeasonHoliday? holiday = null, string spawn = "_owner")
	{
		Game.MapInput();
		Engine.RegisterScene(1, HouseScene.Build);
		Engine.LoadLevel(1);
		if(holiday.HasValue)
		{
			SeasonalController controller = Object.FindObjectOfType<SeasonalController>();
			SetField(controller, "_override", true);
			SetField(controller, "_overrideHoliday", holiday.Value);
		}
		HomeOwnerSpawner spawner = Object.FindObjectOfType<HomeOwnerSpawner>();
		object sent = Get(spawner, spawn);
		SetField(spawner, "_reaper", sent);
		SetField(spawner, "_kangeroo", sent);
		for(int i = 0; i < 500 && House.Instance.playLength == 0f; i++)
			Engine.Step(Host.FrameLength);
		thief = ThiefController.Instance;
		// What chance decides from here on does not hang on the date's seasonal props.
		UnityEngine.Random.InitState(0);
	}

	protected void Do(params string[] commands)
	{
		foreach(string command in commands)
			host.Execute(command);
	}

	protected List<string> Look()
	{
		return new List<string>(host.Look());
	}

	/// <summary>Puts the thief at a standing place (as the layout gives it), facing the named thing,
	/// and steps a frame; the action prompt it shows, or null.</summary>
	protected string Aim(float x, float y, float z, string thing)
	{
		thief.transform.position = new Vector3(x, y, z);
		Engine.Step(Host.FrameLength);
		Vector3 to = GameObject.Find(thing).transform.position - thief.lookTransform.position;
		thief.transform.rotation = Quaternion.Euler(0f, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg, 0f);
		float pitch = -Mathf.Atan2(to.y, Mathf.Sqrt(to.x * to.x + to.z * to.z)) * Mathf.Rad2Deg;
		thief.Pitch(pitch - Mathf.DeltaAngle(0f, thief.lookTransform.localEulerAngles.x));
		Engine.Step(Host.FrameLength);
		string prompt = Look().Find(l => l.StartsWith("prompt: "));
		return prompt == null ? null : prompt.Substring(8);
	}

	/// <summary>Faces the thing from the place and presses Space; the prompt it showed.</summary>
	protected string Use(float x, float y, float z, string thing, float wait = 0.1f)
	{
		string prompt = Aim(x, y, z, thing);
		Do("press Space", "wait " + wait);
		return prompt;
	}

	protected void Take(float x, float y, float z, string thing)
	{
		Use(x, y, z, thing, 1f);
	}

	/// <summary>Keys in the combination from the note (2569) and OK at the keypad, then opens the safe's door.</summary>
	protected void OpenSafe()
	{
		foreach(string button in new[] { "2", "5", "6", "9", "OK" })
			Use(4.5f, 4f, 8.7f, "Button " + button);
		Take(4.3f, 4f, 8f, "Safe door panel");
	}

	/// <summary>Runs the commands signed in to the service (its login reads the name and token from the environment).</summary>
	protected void SignedIn(params string[] commands)
	{
		System.Environment.SetEnvironmentVariable("GAMEJOLT_USER", "thief");
		System.Environment.SetEnvironmentVariable("GAMEJOLT_TOKEN", "token");
		try { Do(commands); }
		finally
		{
			System.Environment.SetEnvironmentVariable("GAMEJOLT_USER", null);
			System.Environment.SetEnvironmentVariable("GAMEJOLT_TOKEN", null);
		}
	}

	/// <summary>Takes a thing where it stands: stands 1.1 m from it toward the middle of its room, faces
	/// it and presses Space. The prompt it showed.</summary>
	protected string TakeInRoom(GameObject thing)
	{
		thing.name = "Target " + Time.frameCount;
		Vector3 p = thing.transform.position;
		Bounds room = System.Array.Find(Object.FindObjectsOfType<HouseRoom>(), r => r.collider.bounds.Contains(p)).collider.bounds;
		Vector3 inwards = room.center - p;
		inwards.y = 0f;
		Vector3 at = p + inwards.normalized * 1.1f;
		string prompt = Aim(at.x, p.y < 2f ? 1f : 4f, at.z, thing.name);
		Do("press Space", "wait 0.1");
		return prompt;
	}
}
