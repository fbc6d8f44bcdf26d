using UnityEngine;

/// <summary>
/// Raised with the safe puzzle that changed.
/// </summary>
public delegate void SafeCallback(SafePuzzle puzzle);
