using UnityEngine;

/// <summary>
/// playerObj is the player object placed at this start.
/// </summary>
public delegate void PlayerStartHandler(PlayerStart start, GameObject playerObj);

/// <summary>
/// A place where a player object is started (PlayerStartHandler). Only its type is named by the game.
/// </summary>
public class PlayerStart : MonoBehaviour
{
}
