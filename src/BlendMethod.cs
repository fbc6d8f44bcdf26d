/*
 * The blend curves; AnimUtil implements EaseIn, EaseOut and Deceleration.
 */
using UnityEngine;

public enum BlendMethod {
	EaseIn,
	EaseOut,
	Linear,
	Step,
	Cosine,
	SmoothStep,
	Acceleration,
	Deceleration
}
