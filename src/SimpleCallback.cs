using UnityEngine;

/**
 *	Simple callback for functions with no parameters and no return value
 */
public delegate void SimpleCallback ();
