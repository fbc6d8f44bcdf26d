using UnityEngine;

/// <summary>
/// A MonoBehaviour of which the game keeps one, found or made on first use and kept across level
/// loads. Subclasses declare their own Awake: nothing here relies on one.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	private static T g_instance;

	private bool _isQuitting;

	/// <summary>
	/// The one instance: the one already made, else one found in the scene, else a new one.
	/// </summary>
	public static T Instance
	{
		get
		{
			if (!Find())
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				g_instance = go.AddComponent<T>();
			}
			return g_instance;
		}
	}

	/// <summary>
	/// True when an instance is there; never makes one.
	/// </summary>
	public static bool exists
	{
		get { return Find(); }
	}

	public static void EnsureExistance()
	{
		T instance = Instance;
	}

	private static bool Find()
	{
		if (!g_instance)
			g_instance = FindObjectOfType<T>();
		return g_instance;
	}

	/// <summary>
	/// False once the application is quitting.
	/// </summary>
	protected bool isRunning
	{
		get { return !_isQuitting; }
	}

	protected virtual void OnApplicationQuit()
	{
		_isQuitting = true;
	}
}
