using UnityEngine;

public delegate void BreakHandler(Breakable breakable);
