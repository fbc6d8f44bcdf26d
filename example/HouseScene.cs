using UnityEngine;

/// <summary>
/// Scene 1, the house, built in code as the scene file would hold it.
/// </summary>
public static partial class HouseScene
{
	public static void Build()
	{
	}
}
