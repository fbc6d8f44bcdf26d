using UnityEngine;

/// <summary>
/// In is -1 and Out is +1, so the value can be used as a sign when stepping a transition.
/// </summary>
public enum TransitionDirection {
	In = -1,
	Out = 1
}

/// <summary>
/// param names the animation that ended.
/// </summary>
public interface IAnimationDelegate {
	void OnAnimationEnd(string param);
}
