using UnityEngine;

/// <summary>
/// A candlestick of the house; the house pauses it with the other props by disabling it.
/// </summary>
public class Candlestick : MonoBehaviour
{
}
