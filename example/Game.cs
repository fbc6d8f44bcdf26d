using UnityEngine;

/// <summary>
/// The game as the engine's player starts it: the input settings, the two scenes of the build
/// (0 the title, 1 the house) registered for Application.LoadLevel, and level 0 loaded.
/// </summary>
public static class Game
{
	public static void Start(Host host)
	{
		MapInput();
		Engine.RegisterScene(0, TitleScene.Build);
		Engine.RegisterScene(1, HouseScene.Build);
		Engine.LoadLevel(0);
	}

	/// <summary>The input settings that typed commands can't reach otherwise: the scripts read the other
	/// buttons beside their own keys, and `press <button>` sets a button by name.</summary>
	public static void MapInput()
	{
		Engine.MapButton("Jump", KeyCode.Space);
	}
}
