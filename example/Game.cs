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

	/// <summary>The input settings: the buttons the scripts read, and their keys.</summary>
	public static void MapInput()
	{
	}
}
