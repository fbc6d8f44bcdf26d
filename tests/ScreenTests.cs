/*
 * Tests the screen and effect components one at a time. Each is built inside Engine.Build with its
 * private fields set through SetField, then stepped with Run or Engine.Step and read back from its
 * state, its events or GUI.drawn. The two sequencers are timed through their OnNext events, with
 * Seconds rounding the clock. The other components each get a short script of calls and checks.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScreenTests : EngineTest
{
	/// <summary>
	/// A GUIText named by its text and showing it, so events and asserts can tell the lines apart.
	/// </summary>
	private static GUIText Text(string name)
	{
		GUIText text = new GameObject(name).AddComponent<GUIText>();
		text.text = name;
		return text;
	}

	/// <summary>The time to a tenth of a second; a fade may end a frame late.</summary>
	private static string Seconds()
	{
		// Adding a quarter of a tenth before flooring rounds 0.48 (4.8 + 0.25 = 5.05) and 0.52
		// (5.45) both to 0.5, so any time from 0.475 to just under 0.575 reads the same.
		return (Mathf.Floor(Time.time * 10f + 0.25f) / 10f).ToString("0.0");
	}

	private static GUITextSequencer TextSequencer(params GUIText[] texts)
	{
		GUITextSequencer sequencer = new GameObject("sequencer").AddComponent<GUITextSequencer>();
		GUITextSequencer.Text[] lines = new GUITextSequencer.Text[texts.Length];
		for(int i = 0; i < texts.Length; i++)
			lines[i] = new GUITextSequencer.Text { id = i, guiText = texts[i], delay = 0.5f, fadeLength = 0.5f };
		SetField(sequencer, "_texts", lines);
		return sequencer;
	}

	[Fact]
	public void TextSequencerShowsItsLinesInTurn()
	{
		GUIText[] texts = null;
		GUITextSequencer sequencer = null;
		Engine.Build(() =>
		{
			texts = new[] { Text("loot"), Text("time"), Text("rating") };
			sequencer = TextSequencer(texts);
		});
		List<string> next = new List<string>();
		sequencer.OnNext += (s, line) => next.Add(line.id + " " + line.guiText.text + " at " + Seconds());
		// A line stays disabled until its turn comes.
		Assert.False(texts[0].enabled);
		Assert.Equal(3f, sequencer.length);

		sequencer.Play();
		// At 0.7 s the first line is enabled but still fading in, and the second has not started.
		Run(0.7f);
		Assert.True(texts[0].enabled);
		Assert.True(texts[0].color.a < 1f);
		Assert.False(texts[1].enabled);
		Run(2.4f);
		// Lines start at 0.5, 1.5 and 2.5 s, because each second of the 3 s holds one line's delay
		// and fade.
		Assert.Equal(new[] { "0 loot at 0.5", "1 time at 1.5", "2 rating at 2.5" }, next);
		Assert.False(sequencer.isPlaying);
		Assert.All(texts, t => Assert.Equal(1f, t.color.a));
	}

	[Fact]
	public void SequenceSequencerPlaysItsSequencesInTurn()
	{
		GUITextSequencer first = null, second = null;
		SequenceSequencer sequence = null;
		Engine.Build(() =>
		{
			first = TextSequencer(Text("one"));
			second = TextSequencer(Text("two"));
			sequence = new GameObject("sequence").AddComponent<SequenceSequencer>();
			// The middle entry has no sequence and only delays. The expected 3 s length is the two
			// 1 s delays plus the second sequencer's own 1 s.
			SetField(sequence, "_sequences", new[]
			{
				new SequenceSequencer.Sequence { sequence = first, delayTilNext = 1f },
				new SequenceSequencer.Sequence { delayTilNext = 1f },
				new SequenceSequencer.Sequence { sequence = second }
			});
		});
		List<string> next = new List<string>();
		first.OnNext += (s, line) => next.Add("one at " + Seconds());
		second.OnNext += (s, line) => next.Add("two at " + Seconds());
		Assert.Equal(3f, sequence.length);

		sequence.Play();
		Run(1.5f);
		// The second sequencer starts at 2 s, after both delays, so its line fires at 2.5 s.
		Assert.Equal(new[] { "one at 0.5" }, next);
		Assert.True(sequence.isPlaying);
		Run(1.6f);
		Assert.Equal(new[] { "one at 0.5", "two at 2.5" }, next);
		Assert.False(sequence.isPlaying);
	}

	[Fact]
	public void CameraShakerShakesForItsLengthThenComesBackAndDisablesItself()
	{
		CameraShaker shaker = null;
		Engine.Build(() =>
		{
			shaker = new GameObject("camera").AddComponent<CameraShaker>();
			shaker.transform.localPosition = new Vector3(0f, 1.6f, 0f);
		});
		// A 1 s shake has moved the camera off its start by 0.5 s. By 1.3 s the camera is back
		// exactly where it began, and the shaker has disabled itself.
		shaker.Shake(1f, true);
		Run(0.5f);
		Assert.NotEqual(new Vector3(0f, 1.6f, 0f), shaker.transform.localPosition);
		Run(0.8f);
		Assert.Equal(new Vector3(0f, 1.6f, 0f), shaker.transform.localPosition);
		Assert.False(shaker.enabled);
	}

	[Fact]
	public void CameraCullDistancesSkipsALayerThatDoesNotExistAndSetsTheNext()
	{
		CameraCullDistances cull = null;
		Engine.Build(() =>
		{
			cull = new GameObject("camera").AddComponent<CameraCullDistances>();
			// A name with no layer must be skipped without stopping the next entry. Water is
			// Unity's built-in layer 4, hence the index that is checked.
			cull._Layers.Add(new CameraCullDistances.Layer { _LayerName = "No such layer" });
			cull._Layers.Add(new CameraCullDistances.Layer { _LayerName = "Water", _FarDistance = 30f });
		});
		Run(0.02f);
		Assert.Equal(30f, cull.camera.layerCullDistances[4]);
	}

	[Fact]
	public void ScreenFaderCoversAndUncoversOverItsLength()
	{
		ScreenFader fader = null;
		Engine.Build(() => fader = new GameObject("fader").AddComponent<ScreenFader>());
		// The fader starts faded in. With a length of 0.5 s it is midway at 0.3 s and done at 0.6
		// s, in each direction.
		fader.length = 0.5f;
		Assert.True(fader.isFadedIn);

		fader.FadeOut();
		Run(0.3f);
		Assert.False(fader.isFadedIn);
		Assert.False(fader.isFadedOut);
		// While fading, it draws a texture the full width of the screen; once faded back in, it
		// draws nothing.
		Assert.Contains(GUI.drawn, d => d.kind == "Texture" && d.rect.width == Screen.width);
		Run(0.3f);
		Assert.True(fader.isFadedOut);

		fader.FadeIn();
		Run(0.3f);
		Assert.False(fader.isFadedIn);
		Run(0.3f);
		Assert.True(fader.isFadedIn);
		Assert.Empty(GUI.drawn);
	}

	[Fact]
	public void ElementsFaderFadesTextsAndTexturesInAndOut()
	{
		GUIElementsFader fader = null;
		GUIText text = null;
		GUITexture texture = null;
		Engine.Build(() =>
		{
			text = Text("login");
			texture = new GameObject("logo").AddComponent<GUITexture>();
			fader = new GameObject("fader").AddComponent<GUIElementsFader>();
			// Starting in the Out direction leaves both elements disabled before any fade.
			SetField(fader, "_startTransition", TransitionDirection.Out);
			SetField(fader, "_textElements", new List<GUIText> { text });
			SetField(fader, "_textureElements", new List<GUITexture> { texture });
		});
		Assert.False(text.enabled);
		Assert.False(texture.enabled);

		// DoFadeIn enables the elements and raises their alpha over time: 0.1 s in, the text is
		// partly visible, and within 3 s it is fully visible.
		fader.DoFadeIn();
		Run(0.1f);
		Assert.True(text.enabled);
		Assert.True(text.color.a > 0f && text.color.a < 1f);
		Run(3f);
		Assert.Equal(1f, text.color.a);
		Assert.True(texture.enabled);
		Assert.Equal(1f, texture.color.a);

		// Fading out disables the elements once it is done.
		fader.DoFadeOut();
		Run(3f);
		Assert.False(text.enabled);
		Assert.False(texture.enabled);
	}

	[Fact]
	public void BlendFadesItsMaterialOutAndBackIn()
	{
		Material material = new Material(Shader.Find("Diffuse"));
		Engine.Build(() => SetField(new GameObject("blend").AddComponent<BlendTransitions>(), "_Blends", new[] { new BlendTransitions.Blending { _Material = material } }));
		// At 0.5 s and again at 1.5 s the alpha is midway, as the fade goes out and comes back in.
		Run(0.5f);
		Assert.InRange(material.color.a, 0.4f, 0.6f);
		Run(1f);
		Assert.InRange(material.color.a, 0.4f, 0.6f);
	}

	[Fact]
	public void SliderTakesItsValueFromAClickOnItsBar()
	{
		GUISlider slider = null;
		GUIText label = null;
		Engine.Build(() =>
		{
			GameObject go = new GameObject("volume");
			go.transform.position = new Vector3(0.5f, 0.5f, 0f);
			GUITexture bar = go.AddComponent<GUITexture>();
			bar.pixelInset = new Rect(0f, 0f, 200f, 10f);
			GUITexture handle = new GameObject("handle").AddComponent<GUITexture>();
			handle.transform.position = go.transform.position;
			label = Text("value");
			slider = go.AddComponent<GUISlider>();
			SetField(slider, "_sliderBar", bar);
			SetField(slider, "_sliderHandle", handle);
			SetField(slider, "_textValue", label);
			SetField(slider, "_width", 200f);
			SetField(slider, "_startValue", 1f);
		});
		int changed = 0;
		slider.OnValueChanged += (s, e) => changed++;
		// The start value of 1 is the bar's maximum.
		Assert.Equal(1f, slider.value);
		// The test screen's centre is at x 640, where the bar's 200 px inset starts. A click at x
		// 690 is 50 px in, giving 50 / 200 = 0.25, and one at x 630 is left of the bar and misses.
		Vector3 click = new Vector3(640f + 50f, 365f, 0f);
		Assert.True(slider.HitTest(click));
		Assert.False(slider.HitTest(new Vector3(630f, 365f, 0f)));

		// UpdatePosition sets the value and the label's "0.25", and raises OnValueChanged once.
		slider.UpdatePosition(click);
		Assert.Equal(0.25f, slider.value);
		Assert.Equal("0.25", label.text);
		Assert.Equal(1, changed);

		// Dragged on past the bar's end, the value stops at its maximum.
		slider.UpdatePosition(new Vector3(900f, 365f, 0f));
		Assert.Equal(1f, slider.value);
	}

	[Fact]
	public void TextToggleStepsThroughItsLabels()
	{
		GUITextToggle toggle = null;
		Engine.Build(() =>
		{
			toggle = new GameObject("invert").AddComponent<GUITextToggle>();
			SetField(toggle, "_labels", new[] { "Invert Y: Off", "Invert Y: On" });
		});
		// The first label shows on start. Next steps to the second label and, from the last, wraps
		// back to index 0.
		Assert.Equal("Invert Y: Off", toggle.guiText.text);
		toggle.Next();
		Assert.Equal("Invert Y: On", toggle.guiText.text);
		toggle.Next();
		Assert.Equal(0, toggle.selectedIndex);
		// SetSelectedIndex jumps straight to a label.
		toggle.SetSelectedIndex(1);
		Assert.Equal("Invert Y: On", toggle.guiText.text);
	}

	[Fact]
	public void AlarmBlinksAndSoundsUntilDisabled()
	{
		SilentAlarm alarm = null;
		Light light = null;
		AudioSource siren = null;
		Engine.Build(() =>
		{
			GameObject go = new GameObject("alarm");
			light = go.AddComponent<Light>();
			light.enabled = false;
			LightBlinker blinker = go.AddComponent<LightBlinker>();
			siren = go.AddComponent<AudioSource>();
			siren.clip = AudioClip.Create("siren", 10f);
			alarm = go.AddComponent<SilentAlarm>();
			SetField(alarm, "_blinker", blinker);
			SetField(alarm, "_activatedSound", siren);
		});
		List<string> events = new List<string>();
		alarm.OnActivated += a => events.Add("activated");
		alarm.OnDisabled += a => events.Add("disabled");

		// Activating starts the siren and turns the light on at once. The blinker turns the light
		// off by 0.6 s and on again by 1.1 s.
		alarm.DoActivate();
		Assert.True(siren.isPlaying);
		Assert.True(light.enabled);
		Run(0.6f);
		Assert.False(light.enabled);
		Run(0.5f);
		Assert.True(light.enabled);

		// DoDisable stops both. A later DoActivate still raises OnActivated but neither sounds nor
		// blinks, and isDisabled stays set.
		alarm.DoDisable();
		Assert.False(siren.isPlaying);
		Assert.False(light.enabled);
		alarm.DoActivate();
		Run(1f);
		Assert.False(siren.isPlaying);
		Assert.False(light.enabled);
		Assert.Equal(new[] { "activated", "disabled", "activated" }, events);
		Assert.True(alarm.isDisabled);
	}

	private LightningManager Lightning(float frequency)
	{
		LightningManager manager = null;
		// The bolt prefab handed to the manager; its clones are found by the name Bolt(Clone).
		GameObject bolt = Engine.Prefab("Bolt");
		Engine.Build(() =>
		{
			GameObject cam = new GameObject("camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			manager = new GameObject("lightning").AddComponent<LightningManager>();
			SetField(manager, "_straightLightning", bolt);
			SetField(manager, "_flasher", new GameObject("flash").AddComponent<LightningFlash>());
			SetField(manager, "_sounds", new AudioSource[0]);
			SetField(manager, "_materials", new Material[0]);
			SetField(manager, "_frequency", frequency);
			SetField(manager, "_variation", 0f);
		});
		return manager;
	}

	[Fact]
	public void LightningStrikesAtRandomWithinItsRange()
	{
		Lightning(2f);
		// With zero variation, no bolt exists by 1.9 s, and one appears within the next ten 0.02 s
		// frames.
		Run(1.9f);
		Assert.Null(GameObject.Find("Bolt(Clone)"));
		for(int i = 0; i < 10 && !GameObject.Find("Bolt(Clone)"); i++)
			Engine.Step(0.02f);
		GameObject bolt = GameObject.Find("Bolt(Clone)");
		// The bolt stands on the ground within 50 m of the origin, and it is gone 0.1 s later.
		Assert.InRange(bolt.transform.position.magnitude, 0f, 50f);
		Assert.Equal(0f, bolt.transform.position.y);
		Run(0.1f);
		Assert.False(bolt);
	}

	[Fact]
	public void CloseStrikeFlashesTheScreen()
	{
		// A frequency of 1000 keeps random strikes out of this test, so only StrikeAt makes bolts.
		LightningManager manager = Lightning(1000f);
		// A strike 20 m away draws no flash, and its bolt is already gone by 0.1 s.
		manager.StrikeAt(new Vector3(20f, 0f, 0f));
		Run(0.1f);
		Assert.Empty(GUI.drawn);
		Assert.Null(GameObject.Find("Bolt(Clone)"));
		// A strike at 3 m draws a full-screen flash on the next frame, with the bolt standing on
		// the exact point. The flash is gone within 3 s.
		manager.StrikeAt(new Vector3(3f, 0f, 0f));
		Engine.Step(0.02f);
		Assert.Contains(GUI.drawn, d => d.kind == "Texture" && d.rect.width == Screen.width);
		Assert.Equal(new Vector3(3f, 0f, 0f), GameObject.Find("Bolt(Clone)").transform.position);
		Run(3f);
		Assert.Empty(GUI.drawn);
	}
}
