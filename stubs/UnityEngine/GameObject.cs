// Stand-in of the engine: GameObject (components, activation, tags and layers, messages by name).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool prefabRoot;
		internal bool dontDestroyOnLoad;
		internal bool awake;
		private Transform _transform;
		private string _tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, new Type[0])
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			awake = !Engine.deferring;
			Engine.Register(this);
			_transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			AttachComponent(_transform);
			foreach(Type type in components)
			{
				if(type != typeof(RectTransform))
					AddComponent(type);
			}
		}

		#region Properties

		public Transform transform
		{
			get { return _transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return _tag; }
			set { _tag = value ?? "Untagged"; }
		}

		public int layer { get; set; }

		public bool activeSelf
		{
			get { return activeSelfFlag; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if(destroyed || !activeSelfFlag)
					return false;
				Transform parent = _transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		/// <summary>Part of a prefab: outside the scene, no messages.</summary>
		internal bool isPrefab
		{
			get { return _transform == null ? prefabRoot : _transform.root.gameObject.prefabRoot; }
		}

		/// <summary>A live object of the scene: not a prefab, not destroyed, its messages running.</summary>
		internal bool isLive
		{
			get { return !isPrefab && !destroyed && awake; }
		}

		#endregion

		#region Activation

		public void SetActive(bool value)
		{
			if(activeSelfFlag == value)
				return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			bool now = activeInHierarchy;
			if(was != now && !isPrefab && awake)
				Engine.ActiveChanged(this, now);
		}

		#endregion

		#region Components

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach(RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach(Type required in require.types)
				{
					if(required != null && GetComponent(required) == null)
						AddComponent(required);
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			AttachComponent(component);
			if(!isPrefab && awake)
				Engine.ComponentAdded(component);
			return component;
		}

		internal void AttachComponent(Component component)
		{
			component.attachedTo = this;
			components.Add(component);
		}

		public Component GetComponent(Type type)
		{
			foreach(Component c in components)
			{
				if(!c.destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach(Component c in components)
			{
				if(!c.destroyed && c.GetType().Name == type)
					return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach(Component c in components)
			{
				if(!c.destroyed && c is T)
					found.Add((T)(object)c);
			}
			return found.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> found = new List<Component>();
			foreach(Component c in components)
			{
				if(!c.destroyed && type.IsInstanceOfType(c))
					found.Add(c);
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			CollectInChildren(found, includeInactive);
			return found.ToArray();
		}

		private void CollectInChildren<T>(List<T> found, bool includeInactive)
		{
			if(!includeInactive && !isPrefab && !activeInHierarchy)
				return;
			if(!includeInactive && isPrefab && !activeSelfFlag)
				return;
			foreach(Component c in components)
			{
				if(!c.destroyed && c is T)
					found.Add((T)(object)c);
			}
			foreach(Transform child in _transform.children)
				child.gameObject.CollectInChildren(found, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for(Transform t = _transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if(found != null)
					return found;
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>()
		{
			List<T> found = new List<T>();
			for(Transform t = _transform; t != null; t = t.parent)
				found.AddRange(t.gameObject.GetComponents<T>());
			return found.ToArray();
		}

		#endregion

		#region Shortcuts

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		#endregion

		#region Tags and finding

		/// <summary>
		/// Compares the strings exactly, so an undefined tag simply gives false here, where Unity
		/// logs an error for a tag that is not defined.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return _tag == tag;
		}

		/// <summary>
		/// Matches the whole name exactly, so a path such as "Parent/Child" finds nothing here,
		/// where Unity walks the hierarchy along a path with slashes.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach(GameObject go in Engine.SceneObjects())
			{
				if(go.activeInHierarchy && go.name == name)
					return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// An undefined or null tag just yields an empty array here, where Unity throws a
		/// UnityException for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach(GameObject go in Engine.SceneObjects())
			{
				if(go.activeInHierarchy && go._tag == tag)
					found.Add(go);
			}
			return found.ToArray();
		}

		#endregion

		#region Messages

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach(Component c in components.ToArray())
			{
				if(c is MonoBehaviour && c)
					received |= Engine.Send(c, methodName, value);
			}
			if(!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object value)
		{
			BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		/// <summary>
		/// The options argument is ignored: each object is sent the message with
		/// DontRequireReceiver, so no error is logged when nothing in the hierarchy receives it,
		/// where Unity logs one under RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach(GameObject go in _transform.HierarchyObjects())
			{
				if(go.activeInHierarchy)
					go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			}
		}

		#endregion
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
