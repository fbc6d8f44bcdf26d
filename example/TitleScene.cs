using UnityEngine;

/// <summary>
/// Scene 0, the title, built in code as the scene file would hold it.
/// </summary>
public static class TitleScene
{
	public static void Build()
	{
	}
}
