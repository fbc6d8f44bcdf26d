/*
 * Callback for the end of an animation, passed a string parameter.
 */
using UnityEngine;

public interface IAnimationDelegate {
	void OnAnimationEnd(string param);
}
