/*
 * Delegate type for handlers that receive the GJHWindow that raised them.
 */
using UnityEngine;
public delegate void GJHWindowHandler (GJHWindow window);
