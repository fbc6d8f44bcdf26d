// Stand-in of the engine: placeholders of the components that the object model names; each is
// replaced by its own file as that part of the stand-in is written.
namespace UnityEngine
{
	public class NetworkView : Behaviour { }
}
