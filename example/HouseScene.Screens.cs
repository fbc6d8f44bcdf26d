/*
 * Builds the thief's on-screen GUI under one "GUI" object: the action prompt, the hint lines and
 * three screens (pause, failed, escape), each handed to its component by private field name
 * through Set. Every text is a GUIText on a node whose position is a viewport point, and Text,
 * Slider and Toggle are the shared builders. Each screen collects its elements into lists and
 * gives them to a GUIElementsFader that starts in the Out transition. Slider and Toggle append to
 * the caller's lists, so whatever they build is faded along with the rest of that screen.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The thief's GUI: the action prompt and the hints, and the pause, failed and escape screens with
/// their widgets. Screen elements stand at viewport points (x and y 0 to 1, y up).
/// </summary>
public static partial class HouseScene
{
	private static void Screens()
	{
		ThiefGUI gui = new GameObject("GUI").AddComponent<ThiefGUI>();
		// The action text is also kept in _prompt, so it can be reached outside this component.
		Set(gui, "_actionText", _prompt = Text("Action", gui.transform, 0.5f, 0.42f, ""));
		Set(gui, "_moveHint", Text("Move hint", gui.transform, 0.5f, 0.25f, "W A S D to move, the mouse to look"));
		Set(gui, "_runHint", Text("Run hint", gui.transform, 0.5f, 0.2f, "Hold Shift to run, Control to crouch"));
		// The checklist hint shares the move hint's spot (y 0.25), and the torch hint shares the
		// run hint's spot (y 0.2).
		Set(gui, "_checklistHint", Text("Checklist hint", gui.transform, 0.5f, 0.25f, "Hold Q to read your checklist"));
		Set(gui, "_torchHint", Text("Torch hint", gui.transform, 0.5f, 0.2f, "Press E for the torch"));
		Set(gui, "_interactHint", Text("Interact hint", gui.transform, 0.5f, 0.35f, "Press Space to take or use"));
		Set(gui, "_pauseScreen", PauseScreen(gui.transform));
		Set(gui, "_failedScreen", FailedScreen(gui.transform));
		Set(gui, "_escapeScreen", EscapeScreen(gui.transform));
	}

	private static GUIText Text(string name, Transform parent, float x, float y, string text, TextAnchor anchor = TextAnchor.MiddleCenter)
	{
		// The node's position is read as a viewport point (x, y) with z 0.
		GUIText guiText = Node(name, parent, new Vector3(x, y, 0f)).gameObject.AddComponent<GUIText>();
		guiText.text = text;
		guiText.anchor = anchor;
		return guiText;
	}

	private static GUIElementsFader Fader(GameObject go, List<GUIText> texts, List<GUITexture> textures)
	{
		GUIElementsFader fader = go.AddComponent<GUIElementsFader>();
		// Fading Out at the start suggests the screen begins hidden until its component fades it
		// in.
		Set(fader, "_startTransition", TransitionDirection.Out);
		Set(fader, "_textElements", texts);
		Set(fader, "_textureElements", textures);
		return fader;
	}

	/// <summary>The pause menu: options as sliders and toggles (a click changes them; they are saved
	/// when the game goes on), the trophies or login link, the best time and how to quit.</summary>
	private static PauseScreen PauseScreen(Transform parent)
	{
		Transform t = Node("Pause screen", parent, Vector3.zero);
		// This list and the texture list below grow as Slider and Toggle append their pieces.
		List<GUIText> texts = new List<GUIText> { Text("Paused", t, 0.5f, 0.8f, "Paused") };
		List<GUITexture> textures = new List<GUITexture>();
		PauseScreen screen = t.gameObject.AddComponent<PauseScreen>();
		Set(screen, "_volumeSlider", Slider("Volume", t, 0.6f, 0f, 1f, 1f, texts, textures));
		Set(screen, "_sensitivity", Slider("Sensitivity", t, 0.53f, 0.1f, 5f, 1f, texts, textures));
		// The deadzone runs from 0 to 0.5 and starts at 0.05; sensitivity runs from 0.1 to 5 and
		// starts at 1.
		Set(screen, "_deadzone", Slider("Deadzone", t, 0.46f, 0f, 0.5f, 0.05f, texts, textures));
		Set(screen, "_yAxisInvert", Toggle("Invert Y", t, 0.38f, texts, "Invert Y: Off", "Invert Y: On"));
		Set(screen, "_checklistFix", Toggle("Checklist look", t, 0.33f, texts, "Checklist: New", "Checklist: Old"));
		// The trophies, exit and best-time texts stay out of the lists, so this fader never fades
		// them.
		Set(screen, "_showTrophies", Text("Trophies", t, 0.5f, 0.25f, "Show Trophies"));
		Set(screen, "_exitGame", Text("Exit", t, 0.5f, 0.15f, "Hold Escape to quit"));
		Set(screen, "_bestTime", Text("Best time", t, 0.5f, 0.72f, ""));
		Set(screen, "_elements", Fader(t.gameObject, texts, textures));
		return screen;
	}

	/// <summary>A slider: its label, its bar (200 pixels from the viewport x 0.4), the handle and the value.</summary>
	private static GUISlider Slider(string name, Transform parent, float y, float min, float max, float start, List<GUIText> texts, List<GUITexture> textures)
	{
		// The label is right-anchored at x 0.38, so it ends just left of the bar at 0.4.
		texts.Add(Text(name + " label", parent, 0.38f, y, name, TextAnchor.MiddleRight));
		Transform t = Node(name, parent, new Vector3(0.4f, y, 0f));
		GUITexture bar = t.gameObject.AddComponent<GUITexture>();
		bar.texture = Art("Slider bar");
		// Pixel insets are relative to the node's point: the 10-pixel bar is centred on y by
		// starting at -5.
		bar.pixelInset = new Rect(0f, -5f, 200f, 10f);
		// The handle begins at the bar's left end; the 8×20 inset at -10 centres it vertically on
		// the bar.
		GUITexture handle = Node(name + " handle", t, t.position).gameObject.AddComponent<GUITexture>();
		handle.texture = Art("Slider handle");
		handle.pixelInset = new Rect(0f, -10f, 8f, 20f);
		GUIText value = Text(name + " value", t, 0.58f, y, "", TextAnchor.MiddleLeft);
		textures.Add(bar);
		textures.Add(handle);
		texts.Add(value);
		GUISlider slider = t.gameObject.AddComponent<GUISlider>();
		Set(slider, "_sliderBar", bar);
		Set(slider, "_sliderHandle", handle);
		Set(slider, "_textValue", value);
		Set(slider, "_minValue", min);
		Set(slider, "_maxValue", max);
		Set(slider, "_startValue", start);
		// The width matches the bar's 200-pixel inset.
		Set(slider, "_width", 200f);
		return slider;
	}

	private static GUITextToggle Toggle(string name, Transform parent, float y, List<GUIText> texts, params string[] labels)
	{
		// The first label is the starting text, so at least one label is required; an empty array
		// throws here.
		GUIText text = Text(name, parent, 0.5f, y, labels[0]);
		texts.Add(text);
		GUITextToggle toggle = text.gameObject.AddComponent<GUITextToggle>();
		Set(toggle, "_labels", labels);
		return toggle;
	}

	private static FailedScreen FailedScreen(Transform parent)
	{
		Transform t = Node("Failed screen", parent, Vector3.zero);
		// The message starts empty and is filled in by the FailedScreen component.
		GUIText message = Text("Failed message", t, 0.5f, 0.5f, "");
		FailedScreen screen = t.gameObject.AddComponent<FailedScreen>();
		Set(screen, "_failedMessage", message);
		// The fader gets the heading, the message and the retry line; the texture list is empty.
		Set(screen, "_elementsFader", Fader(t.gameObject, new List<GUIText> { Text("Failed", t, 0.5f, 0.6f, "Caught!"), message, Text("Retry", t, 0.5f, 0.3f, "Press Space to try again") }, new List<GUITexture>()));
		return screen;
	}

	/// <summary>The escape screen: its lines come in one after another (the rating, the loot, the time:
	/// line id 1), then the best time and the preorder link.</summary>
	private static EscapeScreen EscapeScreen(Transform parent)
	{
		Transform t = Node("Escape screen", parent, Vector3.zero);
		GUIText rating = Text("Rating", t, 0.5f, 0.6f, "");
		GUIText loot = Text("Loot", t, 0.5f, 0.53f, "");
		GUIText time = Text("Escape time", t, 0.5f, 0.46f, "");
		GUITextSequencer sequencer = t.gameObject.AddComponent<GUITextSequencer>();
		// Escaped and rating share id 0, then time (1), loot (2) and the replay line (3).
		Set(sequencer, "_texts", new[] {
			new GUITextSequencer.Text { id = 0, guiText = Text("Escaped", t, 0.5f, 0.7f, "You escaped!") },
			new GUITextSequencer.Text { id = 0, guiText = rating },
			new GUITextSequencer.Text { id = 2, guiText = loot },
			new GUITextSequencer.Text { id = 1, guiText = time },
			new GUITextSequencer.Text { id = 3, guiText = Text("Again", t, 0.5f, 0.25f, "Press Space to play again") } });
		GUITexture preorder = Node("Preorder", t, new Vector3(0.5f, 0.05f, 0f)).gameObject.AddComponent<GUITexture>();
		preorder.texture = Art("Preorder");
		// The 200×50 inset starting at -100 centres the image horizontally, with its bottom edge
		// at viewport y 0.05.
		preorder.pixelInset = new Rect(-100f, 0f, 200f, 50f);
		preorder.gameObject.AddComponent<LinkButton>();
		EscapeScreen screen = t.gameObject.AddComponent<EscapeScreen>();
		Set(screen, "_ratingText", rating);
		Set(screen, "_lootResultText", loot);
		Set(screen, "_escapeTimeText", time);
		// The best-time and new-best lines are not in the sequencer; the EscapeScreen component
		// holds them directly.
		Set(screen, "_bestTimeText", Text("Best time", t, 0.5f, 0.39f, ""));
		Set(screen, "_newBestText", Text("New best", t, 0.5f, 0.34f, "New best time!"));
		Set(screen, "_preorderTexture", preorder);
		Set(screen, "_textSequencer", sequencer);
		return screen;
	}
}
