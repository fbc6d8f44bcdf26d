/*
 * Delegate type GunHandler, for handlers that receive a GunController.
 */
using UnityEngine;

#region Lambda
public delegate void GunHandler (GunController gun);
#endregion
