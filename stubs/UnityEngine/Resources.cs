// Stand-in of the engine: Resources. There is no Resources folder: the host registers the objects
// that Load finds under their paths.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> _registry = new Dictionary<string, Object>();

		/// <summary>The object registered under the path, if it is of the type; else null.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object obj;
			if(path == null || !_registry.TryGetValue(path, out obj) || !obj || !systemTypeInstance.IsInstanceOfType(obj))
				return null;
			return obj;
		}

		/// <summary>Host side: registers an object (usually a prefab, see Engine.Prefab) under a path.</summary>
		public static void Register(string path, Object obj)
		{
			_registry[path] = obj;
		}

		internal static void ResetState()
		{
			_registry.Clear();
		}
	}
}
