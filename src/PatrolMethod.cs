/// <summary>
/// Names the two patrol methods a patrol can use: PingPong and Loop.
/// </summary>
public enum PatrolMethod {
	PingPong,
	Loop
}
