using UnityEngine;

/// <summary>
/// playerObj is the player object placed at this start.
/// </summary>
public delegate void PlayerStartHandler(PlayerStart start, GameObject playerObj);
