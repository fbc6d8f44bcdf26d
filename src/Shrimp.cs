using UnityEngine;

/// <summary>
/// taker is the object that took the stealable.
/// </summary>
public delegate void StealHandler(Stealable stealable, GameObject taker);
