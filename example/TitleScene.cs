using System.Collections.Generic;
using UnityEngine;
using static SceneData;

/// <summary>
/// Scene 0, the title, built in code as the scene file would hold it: the start sequence (the title,
/// then the prompts), the exit sequence, the studio tag and the login prompt with their faders, and
/// the version label.
/// </summary>
public static class TitleScene
{
	/// <summary>Where the login prompt stands: a click there opens the login (screen pixels, y up).</summary>
	public static readonly Vector2 LoginPoint = new Vector2(640f, 72f);

	public static void Build()
	{
		GUIText title = Text("title", "The Thief", 0.5f, 0.6f, 48);
		GUIText spaceToStart = Text("space to start", "Press Space to start", 0.5f, 0.4f, 24);
		GUIText escapeToQuit = Text("escape to quit", "Escape to quit", 0.5f, 0.33f, 18);
		GUIText loading = Text("loading", "Loading...", 0.5f, 0.2f, 24);
		GUIText login = Text("login", "Login to GameJolt", LoginPoint.x / Screen.width, LoginPoint.y / Screen.height, 24);

		GUITexture tag = new GameObject("tag").AddComponent<GUITexture>();
		tag.transform.position = new Vector3(0.5f, 0.85f, 0f);
		tag.texture = new Texture2D(256, 64) { name = "StudioTag" };
		tag.pixelInset = new Rect(-128f, -32f, 256f, 64f);

		IntroController intro = new GameObject("intro").AddComponent<IntroController>();
		Set(intro, "_startSequencer", Sequence("start sequence", Line(title, 0f), Line(spaceToStart, 0.5f), Line(escapeToQuit, 0f)));
		Set(intro, "_exitSequencer", Sequence("exit sequence", Line(loading, 0.5f)));
		Set(intro, "_spaceToStart", spaceToStart);
		Set(intro, "_escapeToQuit", escapeToQuit);
		Set(intro, "_tagFader", Fader("tag fader", new List<GUIText>(), new List<GUITexture> { tag }));
		Set(intro, "_loginFader", Fader("login fader", new List<GUIText> { login }, new List<GUITexture>()));
		Set(intro, "_loginGameJolt", login);

		GUIText version = Text("version", "", 0.99f, 0.02f, 14);
		version.anchor = TextAnchor.LowerRight;
		Set(new GameObject("versioner").AddComponent<Versioner>(), "_versionText", version);
	}

	private static GUIText Text(string name, string text, float x, float y, int size)
	{
		GUIText guiText = new GameObject(name).AddComponent<GUIText>();
		guiText.transform.position = new Vector3(x, y, 0f);
		guiText.text = text;
		guiText.fontSize = size;
		guiText.anchor = TextAnchor.MiddleCenter;
		return guiText;
	}

	private static GUITextSequencer.Text Line(GUIText text, float delay)
	{
		return new GUITextSequencer.Text { guiText = text, delay = delay, fadeLength = 0.5f };
	}

	private static GUITextSequencer Sequence(string name, params GUITextSequencer.Text[] lines)
	{
		GUITextSequencer sequencer = new GameObject(name).AddComponent<GUITextSequencer>();
		Set(sequencer, "_texts", lines);
		return sequencer;
	}

	/// <summary>A fader whose elements start faded out.</summary>
	private static GUIElementsFader Fader(string name, List<GUIText> texts, List<GUITexture> textures)
	{
		GUIElementsFader fader = new GameObject(name).AddComponent<GUIElementsFader>();
		Set(fader, "_startTransition", TransitionDirection.Out);
		Set(fader, "_textElements", texts);
		Set(fader, "_textureElements", textures);
		return fader;
	}
}
