// Stand-in of the engine: the host side, the stand-in's own members (not Unity's). It registers scene
// builders, loads levels, steps frames (fixed steps and physics, Update, coroutines, LateUpdate, OnGUI,
// end of frame, the destroy queue), sends the messages by reflection and resets everything for tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private static readonly Dictionary<int, Action> _scenes = new Dictionary<int, Action>();
		private static readonly List<GameObject> _objects = new List<GameObject>();
		private static readonly List<GameObject> _pending = new List<GameObject>();
		private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
		private static readonly List<KeyValuePair<Object, float>> _destroyQueue = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		private static int _levelToLoad = -1;
		private static bool _stepping;

		internal static bool deferring;

		/// <summary>Every line that Debug printed since the last Reset.</summary>
		public static readonly List<string> log = new List<string>();

		/// <summary>Exceptions that a message or coroutine threw since the last Reset (logged, as the engine does).</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		/// <summary>Set by Application.Quit: the host loop stops.</summary>
		public static bool quitRequested { get; private set; }

		public static int loadedLevel { get; private set; }

		static Engine()
		{
			loadedLevel = -1;
		}

		#region Scenes

		/// <summary>Registers the code that builds the scene of a level index, for Application.LoadLevel.</summary>
		public static void RegisterScene(int index, Action builder)
		{
			_scenes[index] = builder;
		}

		/// <summary>Loads a level now: destroys every object but the DontDestroyOnLoad ones, builds the
		/// new scene, wakes it and sends OnLevelWasLoaded.</summary>
		public static void LoadLevel(int index)
		{
			Action builder;
			if(!_scenes.TryGetValue(index, out builder))
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach(GameObject go in _objects.ToArray())
			{
				if(go && go.transform.parent == null && !go.dontDestroyOnLoad && !go.isPrefab)
					DestroyNow(go);
			}
			loadedLevel = index;
			Build(builder);
			foreach(MonoBehaviour behaviour in LiveBehaviours(false))
				Call(behaviour, "OnLevelWasLoaded", index);
		}

		internal static void RequestLoadLevel(int index)
		{
			if(_stepping)
				_levelToLoad = index;
			else
				LoadLevel(index);
		}

		/// <summary>Runs a builder with the messages held back: the objects it makes get Awake and OnEnable
		/// when it ends, after their fields are set, as a loaded scene does.</summary>
		public static void Build(Action builder)
		{
			bool outer = deferring;
			deferring = true;
			try
			{
				builder();
			}
			finally
			{
				deferring = outer;
			}
			if(!outer)
				WakePending();
		}

		/// <summary>Makes a prefab: an object outside the scene that gets no messages and that
		/// Instantiate copies. Children parented under it are part of it.</summary>
		public static GameObject Prefab(string name)
		{
			bool outer = deferring;
			deferring = true;
			GameObject go = new GameObject(name);
			go.prefabRoot = true;
			deferring = outer;
			return go;
		}

		private static void WakePending()
		{
			List<GameObject> woken = new List<GameObject>();
			foreach(GameObject go in _pending)
			{
				if(go.destroyed || go.isPrefab)
					continue;
				go.awake = true;
				woken.Add(go);
			}
			_pending.Clear();
			foreach(GameObject go in woken)
			{
				if(!go.activeInHierarchy)
					continue;
				foreach(Component c in go.components.ToArray())
					WakeComponent(c);
			}
		}

		#endregion

		#region Registry

		internal static void Register(GameObject go)
		{
			_objects.Add(go);
			if(deferring)
				_pending.Add(go);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach(GameObject go in _objects.ToArray())
			{
				if(!go.destroyed && go.awake && !go.isPrefab)
					yield return go;
			}
		}

		private static IEnumerable<MonoBehaviour> LiveBehaviours(bool enabledOnly)
		{
			foreach(GameObject go in SceneObjects())
			{
				if(!go.activeInHierarchy)
					continue;
				foreach(Component c in go.components.ToArray())
				{
					MonoBehaviour behaviour = c as MonoBehaviour;
					if(behaviour == null || behaviour.destroyed || !behaviour.awoken || behaviour.attachedTo != go)
						continue;
					if(enabledOnly && !behaviour.enabled)
						continue;
					if(!go.activeInHierarchy)
						break;
					yield return behaviour;
				}
			}
		}

		/// <summary>Every live component of a type in the scene, active or not (for the stand-in's own systems).</summary>
		internal static List<T> AllComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach(GameObject go in SceneObjects())
			{
				foreach(Component c in go.components)
				{
					if(c is T && !c.destroyed)
						found.Add((T)c);
				}
			}
			return found;
		}

		internal static void ComponentAdded(Component component)
		{
			if(component.attachedTo.activeInHierarchy)
				WakeComponent(component);
		}

		private static void WakeComponent(Component c)
		{
			if(c.destroyed || c.awoken)
				return;
			c.awoken = true;
			if(!(c is MonoBehaviour))
			{
				c.EngineWake();
				return;
			}
			Call(c, "Awake");
			if(!c.destroyed && ((Behaviour)c).enabled && c.attachedTo.activeInHierarchy)
				Call(c, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if(!go.activeSelfFlag)
				return;
			if(nowActive)
			{
				foreach(Component c in go.components.ToArray())
				{
					if(!c.awoken)
						WakeComponent(c);
					else if(c is MonoBehaviour && ((Behaviour)c).enabled)
						Call(c, "OnEnable");
				}
			}
			else
			{
				foreach(Component c in go.components.ToArray())
				{
					if(c.awoken && c is MonoBehaviour && ((Behaviour)c).enabled)
						Call(c, "OnDisable");
					if(c is MonoBehaviour)
						StopCoroutines((MonoBehaviour)c, null, null);
				}
			}
			foreach(Transform child in go.transform.children.ToArray())
				ActiveChanged(child.gameObject, nowActive);
		}

		#endregion

		#region Instantiate

		internal static GameObject InstantiateGameObject(GameObject original, Vector3? position, Quaternion? rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			bool outer = deferring;
			deferring = true;
			GameObject copy;
			try
			{
				copy = CloneTree(original, null, map, pairs);
			}
			finally
			{
				deferring = outer;
			}
			copy.name = original.name + "(Clone)";
			foreach(KeyValuePair<Component, Component> pair in pairs)
				Serialization.CopyFields(pair.Key, pair.Value, map);
			Transform t = copy.transform;
			t.localScale = original.transform.localScale;
			t.position = position ?? original.transform.position;
			t.rotation = rotation ?? original.transform.rotation;
			if(!outer)
				WakePending();
			return copy;
		}

		private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = original.transform is RectTransform ? new GameObject(original.name, typeof(RectTransform)) : new GameObject(original.name);
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.activeSelfFlag = original.activeSelfFlag;
			map[original] = copy;
			Transform t = copy.transform;
			map[original.transform] = t;
			if(parent != null)
				t.SetParent(parent, false);
			t.localPosition = original.transform.localPosition;
			t.localRotation = original.transform.localRotation;
			t.localScale = original.transform.localScale;
			if(t is RectTransform)
				pairs.Add(new KeyValuePair<Component, Component>(original.transform, t));
			foreach(Component c in original.components)
			{
				if(c is Transform || c.destroyed)
					continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.AttachComponent(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach(Transform child in original.transform.children)
				CloneTree(child.gameObject, t, map, pairs);
			return copy;
		}

		#endregion

		#region Destroy

		internal static void QueueDestroy(Object obj, float delay)
		{
			_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if(!obj)
				return;
			GameObject go = obj as GameObject;
			if(go != null)
			{
				List<GameObject> all = new List<GameObject>(go.transform.HierarchyObjects());
				foreach(GameObject g in all)
				{
					foreach(Component c in g.components.ToArray())
						DisableForDestroy(c);
				}
				foreach(GameObject g in all)
				{
					foreach(Component c in g.components.ToArray())
						DestroyComponent(c);
					g.destroyed = true;
					_objects.Remove(g);
				}
				if(go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				return;
			}
			Component component = obj as Component;
			if(component != null)
			{
				DisableForDestroy(component);
				DestroyComponent(component);
				if(component.attachedTo != null)
					component.attachedTo.components.Remove(component);
				return;
			}
			obj.destroyed = true;
		}

		private static void DisableForDestroy(Component c)
		{
			if(c.destroyed || !c.awoken || !(c is MonoBehaviour) || c.attachedTo == null || !c.attachedTo.isLive)
				return;
			if(((Behaviour)c).enabled && c.attachedTo.activeInHierarchy)
				Call(c, "OnDisable");
		}

		private static void DestroyComponent(Component c)
		{
			if(c.destroyed)
				return;
			if(c.awoken && c is MonoBehaviour && c.attachedTo != null && c.attachedTo.isLive)
				Call(c, "OnDestroy");
			if(c is MonoBehaviour)
			{
				StopCoroutines((MonoBehaviour)c, null, null);
				CancelInvoke((MonoBehaviour)c, null);
			}
			c.destroyed = true;
		}

		private static void RunDestroyQueue()
		{
			for(int i = 0; i < _destroyQueue.Count; i++)
			{
				KeyValuePair<Object, float> entry = _destroyQueue[i];
				if(entry.Value > Time.time)
					continue;
				_destroyQueue.RemoveAt(i--);
				DestroyNow(entry.Key);
			}
		}

		#endregion

		#region Frames

		/// <summary>Steps one frame of the given length.</summary>
		public static void Step(float deltaTime)
		{
			_stepping = true;
			try
			{
				Input.NextFrame();
				Time.frameCount++;
				Time.time += deltaTime;
				RunStarts();
				float fixedStep = Time.fixedDeltaTime;
				// Nothing caps the number of fixed steps here. For example, Step(1) with
				// fixedDeltaTime 0.02 runs about 50 FixedUpdate and physics steps in one frame,
				// with the 1e-5 slack absorbing float drift. Unity limits the time a frame may
				// cover by Time.maximumDeltaTime.
				while(Time.fixedTime + fixedStep <= Time.time + 1e-5f)
				{
					Time.fixedTime += fixedStep;
					Time.inFixedStep = true;
					Time.deltaTime = fixedStep;
					foreach(MonoBehaviour behaviour in LiveBehaviours(true))
						Call(behaviour, "FixedUpdate");
					Physics.Simulate(fixedStep);
					Time.inFixedStep = false;
					RunCoroutines(Phase.FixedUpdate);
				}
				Time.deltaTime = deltaTime;
				RunStarts();
				foreach(MonoBehaviour behaviour in LiveBehaviours(true))
					Call(behaviour, "Update");
				RunCoroutines(Phase.Update);
				RunInvokes();
				// Each active, enabled Animator gets one OnAnimatorIK(0) call a frame on the
				// enabled behaviours of its own object, whatever its layers are. In Unity the call
				// comes only for layers with IK Pass set.
				foreach(Animator animator in AllComponents<Animator>())
				{
					if(!animator.isActiveAndEnabled)
						continue;
					foreach(MonoBehaviour behaviour in animator.GetComponents<MonoBehaviour>())
					{
						if(behaviour.isActiveAndEnabled)
							Call(behaviour, "OnAnimatorIK", 0);
					}
				}
				foreach(MonoBehaviour behaviour in LiveBehaviours(true))
					Call(behaviour, "LateUpdate");
				GUI.BeginFrame();
				// Here OnGUI runs once a frame for each enabled behaviour, with GUI.BeginScript
				// before each call. Unity calls OnGUI several times a frame, once for each GUI
				// event such as layout and repaint.
				foreach(MonoBehaviour behaviour in LiveBehaviours(true))
				{
					GUI.BeginScript();
					Call(behaviour, "OnGUI");
				}
				GUI.EndFrame();
				RunCoroutines(Phase.EndOfFrame);
				RunDestroyQueue();
			}
			finally
			{
				_stepping = false;
			}
			if(_levelToLoad >= 0)
			{
				int level = _levelToLoad;
				_levelToLoad = -1;
				LoadLevel(level);
			}
		}

		/// <summary>Steps frames of the given length for about the given number of seconds.</summary>
		public static void Run(float seconds, float deltaTime)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / deltaTime));
			for(int i = 0; i < frames && !quitRequested; i++)
				Step(deltaTime);
		}

		private static void RunStarts()
		{
			foreach(MonoBehaviour behaviour in LiveBehaviours(true))
			{
				if(behaviour.started)
					continue;
				behaviour.started = true;
				IEnumerator routine = Call(behaviour, "Start") as IEnumerator;
				if(routine != null)
					StartCoroutine(behaviour, routine, "Start");
			}
		}

		internal static void Quit()
		{
			foreach(MonoBehaviour behaviour in LiveBehaviours(false))
				Call(behaviour, "OnApplicationQuit");
			PlayerPrefs.Save();
			quitRequested = true;
		}

		#endregion

		#region Messages

		/// <summary>Sends a message to one component, as the engine does: any access level, the most
		/// derived declaration; an exception is logged and the frame goes on.</summary>
		internal static object Call(Component target, string message, params object[] args)
		{
			MethodInfo method = FindMethod(target.GetType(), message);
			if(method == null)
				return null;
			ParameterInfo[] parameters = method.GetParameters();
			object[] callArgs = parameters.Length == 0 ? null : new object[parameters.Length];
			for(int i = 0; i < parameters.Length; i++)
				callArgs[i] = args != null && i < args.Length ? args[i] : (parameters[i].HasDefaultValue ? parameters[i].DefaultValue : null);
			try
			{
				return method.Invoke(target, callArgs);
			}
			catch(TargetInvocationException e)
			{
				LogException(e.InnerException ?? e, target, message);
			}
			catch(ArgumentException e)
			{
				LogException(e, target, message);
			}
			return null;
		}

		/// <summary>SendMessage: true when the component has the method.</summary>
		internal static bool Send(Component target, string message, object value)
		{
			if(FindMethod(target.GetType(), message) == null)
				return false;
			Call(target, message, value);
			return true;
		}

		/// <summary>Calls a method by name (Invoke, StartCoroutine(string)).</summary>
		internal static object Invoke(Component target, string methodName, object value)
		{
			return Call(target, methodName, value);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if(!_methods.TryGetValue(type, out byName))
				_methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo method;
			if(byName.TryGetValue(name, out method))
				return method;
			for(Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(m.Name == name && !m.IsAbstract && !m.IsGenericMethodDefinition && (method == null || m.GetParameters().Length > method.GetParameters().Length))
						method = m;
				}
				if(method != null)
					break;
			}
			byName[name] = method;
			return method;
		}

		internal static void LogException(Exception e, Object context, string where)
		{
			exceptions.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + " (in " + (context != null ? context.GetType().Name + "." : "") + where + ")\n" + e.StackTrace);
		}

		#endregion

		#region Coroutines

		private enum Phase
		{
			Update,
			FixedUpdate,
			EndOfFrame
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if(routine == null)
				return null;
			if(!owner.gameObject.activeInHierarchy)
			{
				// Objects that are inactive in the hierarchy refuse new coroutines and return
				// null, matching Unity's error text. Coroutines that are already running are
				// stopped instead by ActiveChanged or by RunCoroutines.
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine();
			coroutine.owner = owner;
			coroutine.methodName = methodName;
			coroutine.routine = routine;
			coroutine.stack.Push(routine);
			_coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine)
		{
			foreach(Coroutine c in _coroutines)
			{
				if(c.owner != owner)
					continue;
				if(methodName != null && c.methodName != methodName)
					continue;
				if(routine != null && c.routine != routine)
					continue;
				c.stopped = true;
			}
		}

		private static void Advance(Coroutine c)
		{
			while(!c.stopped && c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch(Exception e)
				{
					LogException(e, c.owner, c.methodName ?? "coroutine");
					c.stopped = true;
					break;
				}
				if(!moved)
				{
					c.stack.Pop();
					continue;
				}
				object current = top.Current;
				if(current is IEnumerator)
				{
					c.stack.Push((IEnumerator)current);
					continue;
				}
				c.waiting = current;
				c.resumeTime = current is WaitForSeconds ? Time.time + ((WaitForSeconds)current).seconds : 0f;
				c.resumeFrame = Time.frameCount + (current is WaitForEndOfFrame && !_inEndOfFrame ? 0 : 1);
				return;
			}
			c.done = true;
		}

		private static bool _inEndOfFrame;

		private static void RunCoroutines(Phase phase)
		{
			_inEndOfFrame = phase == Phase.EndOfFrame;
			foreach(Coroutine c in _coroutines.ToArray())
			{
				if(c.done || c.stopped)
					continue;
				if(!c.owner || !c.owner.gameObject.activeInHierarchy)
				{
					c.stopped = true;
					continue;
				}
				if(!IsDue(c, phase))
					continue;
				Advance(c);
			}
			_coroutines.RemoveAll(c => c.done || c.stopped);
			_inEndOfFrame = false;
		}

		private static bool IsDue(Coroutine c, Phase phase)
		{
			object w = c.waiting;
			if(w is WaitForFixedUpdate)
				return phase == Phase.FixedUpdate;
			if(w is WaitForEndOfFrame)
				return phase == Phase.EndOfFrame && Time.frameCount >= c.resumeFrame;
			if(phase != Phase.Update)
				return false;
			if(w is WaitForSeconds)
				return Time.time >= c.resumeTime;
			if(w is Coroutine)
				return ((Coroutine)w).done || ((Coroutine)w).stopped;
			return Time.frameCount >= c.resumeFrame;
		}

		#endregion

		#region Invoke

		private class InvokeEntry
		{
			public MonoBehaviour owner;
			public string methodName;
			public float time;
			public float repeatRate;
			public bool cancelled;
		}

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay, float repeatRate)
		{
			InvokeEntry entry = new InvokeEntry();
			entry.owner = owner;
			entry.methodName = methodName;
			entry.time = Time.time + delay;
			entry.repeatRate = repeatRate;
			_invokes.Add(entry);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string methodName)
		{
			foreach(InvokeEntry entry in _invokes)
			{
				if(entry.owner == owner && (methodName == null || entry.methodName == methodName))
					entry.cancelled = true;
			}
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			return _invokes.Exists(e => !e.cancelled && e.owner == owner && e.methodName == methodName);
		}

		private static void RunInvokes()
		{
			foreach(InvokeEntry entry in _invokes.ToArray())
			{
				if(entry.cancelled || !entry.owner)
				{
					entry.cancelled = true;
					continue;
				}
				if(entry.time > Time.time || !entry.owner.gameObject.activeInHierarchy)
					continue;
				Call(entry.owner, entry.methodName);
				if(entry.repeatRate > 0f)
					entry.time += entry.repeatRate;
				else
					entry.cancelled = true;
			}
			_invokes.RemoveAll(e => e.cancelled);
		}

		#endregion

		#region Input

		/// <summary>Holds or releases a key (and every button mapped to it).</summary>
		public static void SetKey(KeyCode key, bool held)
		{
			Input.SetKey(key, held);
		}

		public static void SetButton(string button, bool held)
		{
			Input.SetButton(button, held);
		}

		public static void SetAxis(string axis, float value)
		{
			Input.SetAxis(axis, value);
		}

		public static void SetMousePosition(Vector3 position)
		{
			Input.mousePosition = position;
		}

		public static void SetMouseButton(int button, bool held)
		{
			Input.SetMouseButton(button, held);
		}

		/// <summary>Maps a button of the input settings to a key, as the engine's input settings do.</summary>
		public static void MapButton(string button, KeyCode key)
		{
			Input.MapButton(button, key);
		}

		#endregion

		#region Reset

		/// <summary>Forgets every object, scene, coroutine and input, and sets time back to zero (for tests).</summary>
		public static void Reset()
		{
			foreach(GameObject go in _objects)
			{
				go.destroyed = true;
				foreach(Component c in go.components)
					c.destroyed = true;
			}
			_objects.Clear();
			_pending.Clear();
			_coroutines.Clear();
			_invokes.Clear();
			_destroyQueue.Clear();
			_scenes.Clear();
			_levelToLoad = -1;
			_stepping = false;
			deferring = false;
			loadedLevel = -1;
			quitRequested = false;
			log.Clear();
			exceptions.Clear();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
			Physics.ResetState();
			GUI.ResetState();
			RenderSettings.ResetState();
			AudioListener.ResetState();
			Resources.ResetState();
			Network.ResetState();
			// Seeding with 0 on every Reset makes each test draw the same Random sequence. Unity
			// seeds Random differently on each run.
			Random.InitState(0);
		}

		#endregion
	}
}
