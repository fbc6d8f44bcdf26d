// Stand-in of the engine: placeholders of the components that the object model names; each is
// replaced by its own file as that part of the stand-in is written.
namespace UnityEngine
{
	public class Rigidbody : Component { }
	public class Collider : Component { }
	public class NetworkView : Behaviour { }

	public static partial class Physics
	{
		internal static void Simulate(float deltaTime) { }
		internal static void ResetState() { }
	}
}
