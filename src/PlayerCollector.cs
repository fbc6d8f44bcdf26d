using UnityEngine;

/// <summary>
/// Raised with the item the collector picked up.
/// </summary>
public delegate void PlayerCollectorHandler(PlayerCollector collector, Item item);
