// Stand-in of the engine: placeholders of the components that the object model names; each is
// replaced by its own file as that part of the stand-in is written.
namespace UnityEngine
{
	public class Camera : Behaviour { }
	public class Light : Behaviour { }
	public class AudioSource : Behaviour { }
	public class Renderer : Component { }
	public class NetworkView : Behaviour { }
	public class GUIText : Behaviour { }
	public class GUITexture : Behaviour { }
	public class ParticleSystem : Component { }
	public class Animation : Behaviour { }

	public static partial class GUI
	{
		internal static void BeginFrame() { }
		internal static void EndFrame() { }
		internal static void ResetState() { }
	}
}
