using UnityEngine;

/// <summary>
/// An item that a PlayerCollector picks up into an inventory (IInventoryDelegate). Only its type is
/// named by the game.
/// </summary>
public class Item : MonoBehaviour
{
}
