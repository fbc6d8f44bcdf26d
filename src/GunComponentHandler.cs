/*
 * Delegate type for handlers that receive a GunComponent.
 */
using UnityEngine;

#region Lambda
public delegate void GunComponentHandler (GunComponent gunComponent);
#endregion
