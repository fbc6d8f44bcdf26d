using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's loop: reads typed commands, one a line, passes them to the engine as input and steps
/// frames of a fixed length, as the engine's player would.
/// </summary>
public class Host
{
	public const float FrameLength = 0.02f;

	private readonly TextWriter _out;

	/// <summary>Lines that `look` prints after the screen's texts: where the player stands, and so on.</summary>
	public Func<IEnumerable<string>> extraLook;

	/// <summary>A scene's own commands: true when it took the command (its words).</summary>
	public Func<string[], bool> extraCommand;

	public Host(TextWriter output)
	{
		_out = output;
	}

	/// <summary>Runs commands until quit, the end of the input, or the game quits; quit and the end of
	/// the input close the game as closing its window would (Application.Quit).</summary>
	public void Run(TextReader input)
	{
		string line;
		while(!Engine.quitRequested && (line = input.ReadLine()) != null)
		{
			if(!Execute(line))
				break;
		}
		if(!Engine.quitRequested)
			Application.Quit();
	}

	/// <summary>Runs one command; false when it was `quit`.</summary>
	public bool Execute(string line)
	{
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0 || words[0].StartsWith("#"))
			return true;
		try
		{
			switch(words[0].ToLowerInvariant())
			{
				case "press":
					Hold(words[1], FrameLength);
					break;
				case "hold":
					Hold(words[1], Seconds(words, 2));
					break;
				case "down":
				case "up":
					SetHeld(words[1], words[0].ToLowerInvariant() == "down");
					Engine.Step(FrameLength);
					break;
				case "axis":
					string axis = string.Join(" ", words, 1, words.Length - 3);
					Engine.SetAxis(axis, Number(words[words.Length - 2]));
					Wait(Number(words[words.Length - 1]));
					Engine.SetAxis(axis, 0f);
					break;
				case "click":
					Engine.SetMousePosition(new Vector3(Number(words[1]), Number(words[2]), 0f));
					Engine.SetMouseButton(0, true);
					Engine.Step(FrameLength);
					Engine.SetMouseButton(0, false);
					Engine.Step(FrameLength);
					break;
				case "wait":
					Wait(Seconds(words, 1));
					break;
				case "look":
					foreach(string shown in Look())
						_out.WriteLine(shown);
					break;
				case "help":
					_out.WriteLine(Help);
					break;
				case "quit":
					return false;
				default:
					if(extraCommand != null && extraCommand(words))
						break;
					_out.WriteLine("Unknown command: " + words[0] + " (help lists them)");
					break;
			}
		}
		catch(Exception e) when(e is IndexOutOfRangeException || e is FormatException)
		{
			_out.WriteLine("Bad command: " + line + " (help lists them)");
		}
		return true;
	}

	public const string Help =
		"press <key|button>            press and release (keys: Space, Escape, W, E, Q, LeftShift, ...; buttons: Jump, Interact, Run, ...)\n" +
		"hold <key|button> <seconds>   hold, then release\n" +
		"down <key|button>, up ...     hold until up, other commands meanwhile (run: down LeftShift, axis Vertical 1 2, up LeftShift)\n" +
		"axis <name> <value> <seconds> set an axis (Horizontal, Vertical, Mouse X, Mouse Y) for a while\n" +
		"click <x> <y>                 click the left mouse button at a screen point (pixels, y up, screen 1280x720)\n" +
		"wait <seconds>                let time pass\n" +
		"look                          print what the screen shows\n" +
		"quit                          end";

	private void Hold(string name, float seconds)
	{
		SetHeld(name, true);
		Wait(seconds);
		SetHeld(name, false);
		Engine.Step(FrameLength);
	}

	private static void SetHeld(string name, bool held)
	{
		KeyCode key;
		if(Enum.TryParse(name, true, out key))
			Engine.SetKey(key, held);
		else
			Engine.SetButton(name, held);
	}

	private static void Wait(float seconds)
	{
		Engine.Run(seconds, FrameLength);
	}

	private static float Seconds(string[] words, int index)
	{
		return words.Length > index ? Number(words[index]) : FrameLength;
	}

	private static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>What the screen shows: the visible GUI texts and textures, the UI texts, the IMGUI
	/// drawings of the last frame, then the scene's own lines.</summary>
	public IEnumerable<string> Look()
	{
		List<string> lines = new List<string>();
		foreach(GUIText text in UnityEngine.Object.FindObjectsOfType<GUIText>())
		{
			if(text.enabled && text.color.a > 0.01f && !string.IsNullOrEmpty(text.text))
				lines.Add("text: " + text.text.Replace("\n", " / "));
		}
		foreach(GUITexture texture in UnityEngine.Object.FindObjectsOfType<GUITexture>())
		{
			if(texture.enabled && texture.color.a > 0.01f && texture.texture != null)
				lines.Add("image: " + texture.texture.name);
		}
		foreach(UnityEngine.UI.Text text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
		{
			if(text.enabled && !string.IsNullOrEmpty(text.text))
				lines.Add("ui: " + text.text.Replace("\n", " / "));
		}
		foreach(GUI.Drawing drawing in GUI.drawn)
			lines.Add("gui: " + drawing.kind.ToLowerInvariant() + " " + drawing.text);
		if(extraLook != null)
			lines.AddRange(extraLook());
		return lines;
	}
}
