/// <summary>
/// An object holding an IAIState, and the hooks that such a state offers.
/// </summary>
public interface IAIObject
{
	IAIState CurrentState { get; }
	void SetState( IAIState state );
}

public interface IAIState
{
	void Prepare();
	void Begin( IAIObject obj );
	void Update( IAIObject obj );
	void End( IAIObject obj );
}
