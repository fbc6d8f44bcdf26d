/*
 * Delegate type for handlers that receive an AIGroup, passed as grp.
 */
using UnityEngine;

public delegate void AIGroupHandler (AIGroup grp);
