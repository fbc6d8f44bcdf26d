using UnityEngine;

/// <summary>
/// Raised with the item the collector picked up.
/// </summary>
public delegate void PlayerCollectorHandler(PlayerCollector collector, Item item);

/// <summary>
/// Picks up Items (PlayerCollectorHandler). Only its type is named by the game.
/// </summary>
public class PlayerCollector : MonoBehaviour
{
}
