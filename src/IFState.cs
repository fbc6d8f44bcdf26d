/// <summary>
/// State hooks: Prepare takes nothing; Begin, Update and End take the IFClientObject.
/// </summary>
public interface IFState
{
	void Prepare();
	void Begin( IFClientObject obj );
	void Update( IFClientObject obj );
	void End( IFClientObject obj );
}
