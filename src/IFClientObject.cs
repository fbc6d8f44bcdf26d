/// <summary>
/// An object that holds a current IFState and can be given another.
/// </summary>
public interface IFClientObject
{
	IFState CurrentState { get; }
	void SetState( IFState state );
}
