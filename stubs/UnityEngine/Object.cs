// Stand-in of the engine: the base of every engine object (name, the "destroyed is null" test,
// Instantiate with a deep copy of a GameObject tree, Destroy, DontDestroyOnLoad and the scene queries).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string _name = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// Gives the short type name, as in "Cube (GameObject)", where Unity writes the
		/// namespace-qualified one, "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static implicit operator bool(Object obj)
		{
			return !ReferenceEquals(obj, null) && !obj.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if(aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return GetInstanceID();
		}

		#region Instantiate

		public static Object Instantiate(Object original)
		{
			return Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, (Vector3?)position, (Quaternion?)rotation);
		}

		private static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if(original is GameObject)
				return Engine.InstantiateGameObject((GameObject)original, position, rotation);
			if(original is Component)
			{
				GameObject copy = Engine.InstantiateGameObject(((Component)original).gameObject, position, rotation);
				return copy.GetComponent(original.GetType());
			}
			throw new ArgumentException("The Object you want to instantiate is null or not a GameObject.");
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		#endregion

		#region Destroy

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if(!obj)
				return;
			Engine.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if(!obj)
				return;
			Engine.DestroyNow(obj);
		}

		/// <summary>
		/// Unity accepts only a root GameObject, or a component on one, and just logs a warning
		/// otherwise; this stub flags the root of the target's hierarchy instead, so passing a
		/// child flags its root.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if(!go && target is Component)
				go = ((Component)target).gameObject;
			if(go)
				go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		#endregion

		#region Queries

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach(GameObject go in Engine.SceneObjects())
			{
				if(!go.activeInHierarchy)
					continue;
				if(type.IsAssignableFrom(typeof(GameObject)))
					found.Add(go);
				foreach(Component c in go.components)
				{
					if(c && type.IsInstanceOfType(c))
						found.Add(c);
				}
			}
			Array result = Array.CreateInstance(type, found.Count);
			for(int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}

		#endregion
	}

	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSave = 4,
		NotEditable = 8,
		HideAndDontSave = 13
	}
}
