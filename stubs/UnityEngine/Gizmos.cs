// Stand-in of the engine: Gizmos and GL. Nothing is drawn; Gizmos.color and Gizmos.matrix keep their values.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static Matrix4x4 matrix { get; set; }

		static Gizmos()
		{
			color = Color.white;
			matrix = Matrix4x4.identity;
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawIcon(Vector3 center, string name)
		{
		}
	}

	public static class GL
	{
		public const int LINES = 1;

		public static void PushMatrix()
		{
		}

		public static void PopMatrix()
		{
		}

		/// <summary>
		/// Ignores the matrix, unlike Unity, which multiplies it into the current model matrix.
		/// </summary>
		public static void MultMatrix(Matrix4x4 mat)
		{
		}

		public static void Begin(int mode)
		{
		}

		public static void End()
		{
		}

		public static void Color(Color c)
		{
		}

		public static void Vertex(Vector3 v)
		{
		}
	}
}
