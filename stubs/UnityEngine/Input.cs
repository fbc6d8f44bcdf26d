// Stand-in of the engine: Input. The host sets keys, buttons, axes and the mouse; Down and Up come
// from the change between two frames. A button is held when it is set or when a key mapped to it is.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
		private static readonly HashSet<string> _buttons = new HashSet<string>();
		private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
		private static readonly Dictionary<string, List<KeyCode>> _buttonKeys = new Dictionary<string, List<KeyCode>>();
		private static readonly bool[] _mouse = new bool[3];

		private static HashSet<KeyCode> _frameKeys = new HashSet<KeyCode>();
		private static HashSet<KeyCode> _lastKeys = new HashSet<KeyCode>();
		private static HashSet<string> _frameButtons = new HashSet<string>();
		private static HashSet<string> _lastButtons = new HashSet<string>();
		private static bool[] _frameMouse = new bool[3];
		private static bool[] _lastMouse = new bool[3];

		public static Vector3 mousePosition { get; internal set; }

		#region Host side

		internal static void SetKey(KeyCode key, bool held)
		{
			if(held)
				_keys.Add(key);
			else
				_keys.Remove(key);
		}

		internal static void SetButton(string button, bool held)
		{
			if(held)
				_buttons.Add(button);
			else
				_buttons.Remove(button);
		}

		internal static void SetAxis(string axis, float value)
		{
			_axes[axis] = value;
		}

		internal static void SetMouseButton(int button, bool held)
		{
			_mouse[button] = held;
		}

		internal static void MapButton(string button, KeyCode key)
		{
			List<KeyCode> keys;
			if(!_buttonKeys.TryGetValue(button, out keys))
				_buttonKeys[button] = keys = new List<KeyCode>();
			if(!keys.Contains(key))
				keys.Add(key);
		}

		/// <summary>Takes this frame's state; the last frame's is kept for Down and Up.</summary>
		internal static void NextFrame()
		{
			_lastKeys = _frameKeys;
			_lastButtons = _frameButtons;
			_lastMouse = _frameMouse;
			_frameKeys = new HashSet<KeyCode>(_keys);
			_frameButtons = new HashSet<string>(_buttons);
			foreach(KeyValuePair<string, List<KeyCode>> pair in _buttonKeys)
			{
				foreach(KeyCode key in pair.Value)
				{
					if(_keys.Contains(key))
						_frameButtons.Add(pair.Key);
				}
			}
			_frameMouse = (bool[])_mouse.Clone();
		}

		internal static void Reset()
		{
			_keys.Clear();
			_buttons.Clear();
			_axes.Clear();
			_buttonKeys.Clear();
			for(int i = 0; i < _mouse.Length; i++)
				_mouse[i] = false;
			_frameKeys = new HashSet<KeyCode>();
			_lastKeys = new HashSet<KeyCode>();
			_frameButtons = new HashSet<string>();
			_lastButtons = new HashSet<string>();
			_frameMouse = new bool[3];
			_lastMouse = new bool[3];
			mousePosition = Vector3.zero;
		}

		#endregion

		/// <summary>
		/// An axis the host never set gives 0 here, where Unity throws an ArgumentException for an
		/// axis not set up in the input settings; the value also comes back exactly as set, with no
		/// smoothing.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return _axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			return GetAxis(axisName);
		}

		/// <summary>
		/// A name that was never set or mapped gives false here, where Unity throws an
		/// ArgumentException for a button missing from the input settings.
		/// </summary>
		public static bool GetButton(string buttonName)
		{
			return _frameButtons.Contains(buttonName);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return _frameButtons.Contains(buttonName) && !_lastButtons.Contains(buttonName);
		}

		public static bool GetButtonUp(string buttonName)
		{
			return !_frameButtons.Contains(buttonName) && _lastButtons.Contains(buttonName);
		}

		public static bool GetKey(KeyCode key)
		{
			return _frameKeys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return _frameKeys.Contains(key) && !_lastKeys.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !_frameKeys.Contains(key) && _lastKeys.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return _frameMouse[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return _frameMouse[button] && !_lastMouse[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return !_frameMouse[button] && _lastMouse[button];
		}

		public static bool anyKey
		{
			get { return _frameKeys.Count > 0 || _frameButtons.Count > 0 || _frameMouse[0] || _frameMouse[1] || _frameMouse[2]; }
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}
}
