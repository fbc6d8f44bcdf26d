using UnityEngine;

/**
 * Events handler for Melee strkies.
 * */
public delegate void StrikeHandler(MeleeStrike strike, StrikeInfo info);
