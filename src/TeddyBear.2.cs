using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// prev is the kit the bear had before the change.
/// </summary>
public delegate void TeddyHandler(TeddyBear bear, TeddyBear.Kit prev);
