using UnityEngine;

/// <summary>
/// Four unsigned 32-bit fields, 16 bytes in all; field order sets the struct's layout.
/// </summary>
internal struct ABCDStruct {
	public uint A;
	public uint B;
	public uint C;
	public uint D;
}
/// <summary>
/// Names the curve used to blend between two values.
/// </summary>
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
/// <summary>
/// PingPong walks the route to the end and back; Loop jumps from the last point to the first.
/// </summary>
public enum PatrolMethod {
	PingPong,
	Loop
}
