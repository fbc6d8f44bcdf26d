// Stand-in of the engine: Debug prints to the console (and keeps the lines in Engine.log); drawing does nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Write(message);
		}

		public static void Log(object message, Object context)
		{
			Write(message);
		}

		/// <summary>
		/// Warnings and errors are printed and kept in Engine.log exactly as Log does, with no
		/// level mark, and the context argument is ignored. Unity's console marks these messages as
		/// warnings and errors.
		/// </summary>
		public static void LogWarning(object message)
		{
			Write(message);
		}

		public static void LogWarning(object message, Object context)
		{
			Write(message);
		}

		public static void LogError(object message)
		{
			Write(message);
		}

		public static void LogError(object message, Object context)
		{
			Write(message);
		}

		public static void LogException(Exception exception)
		{
			Engine.LogException(exception, null, "");
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}

		public static void Break()
		{
		}

		private static void Write(object message)
		{
			string line = message == null ? "Null" : message.ToString();
			Engine.log.Add(line);
			Console.WriteLine(line);
		}
	}
}
