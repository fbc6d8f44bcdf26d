// Stand-in of the engine: immediate-mode GUI (GUI, GUIContent, GUISkin, GUIStyle, ScaleMode). Nothing
// is drawn: each frame's OnGUI pass records what it draws in GUI.drawn (screen rectangles in GUI
// space, y down from the top), and GUI.Button is true for a click the host made on it: the left mouse
// button released this frame with the pointer inside its rectangle. Groups and scroll views move and
// clip what is inside them.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class GUI
	{
		/// <summary>Host side: one thing an OnGUI pass drew.</summary>
		public struct Drawing
		{
			/// <summary>Label, Box, Button or Texture.</summary>
			public string kind;
			/// <summary>Where, in screen pixels (GUI space: y down from the top).</summary>
			public Rect rect;
			/// <summary>The text, or the texture's name.</summary>
			public string text;
			public Color color;

			public override string ToString()
			{
				return kind + " \"" + text + "\" at " + rect.x + "," + rect.y + " " + rect.width + "x" + rect.height;
			}
		}

		private struct Clip
		{
			public Vector2 origin;
			public Rect visible;
		}

		/// <summary>Host side: what the last frame's OnGUI pass drew, in order; kept until the next pass.</summary>
		public static readonly List<Drawing> drawn = new List<Drawing>();

		private static readonly Stack<Clip> _clips = new Stack<Clip>();
		private static GUISkin _skin;
		private static GUISkin _defaultSkin;

		public static Color color { get; set; }
		public static bool enabled { get; set; }
		public static int depth { get; set; }

		/// <summary>The skin in use; the default one when none is set.</summary>
		public static GUISkin skin
		{
			get
			{
				if(_skin != null)
					return _skin;
				if(_defaultSkin == null)
					_defaultSkin = new GUISkin();
				return _defaultSkin;
			}
			set { _skin = value; }
		}

		static GUI()
		{
			color = Color.white;
			enabled = true;
		}

		#region Controls

		public static void Label(Rect position, string text)
		{
			Label(position, text, skin.label);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("Label", position, text);
		}

		public static void Box(Rect position, GUIContent content)
		{
			Record("Box", position, content == null ? "" : content.image != null ? content.image.name : content.text);
		}

		/// <summary>Draws a button; true when the host clicked on it this frame.</summary>
		public static bool Button(Rect position, string text)
		{
			Rect rect;
			if(!Record("Button", position, text, out rect) || !enabled || !Input.GetMouseButtonUp(0))
				return false;
			Vector3 mouse = Input.mousePosition;
			Vector2 point = new Vector2(mouse.x, Screen.height - mouse.y);
			return rect.Contains(point) && Current().visible.Contains(point);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			DrawTexture(position, image, ScaleMode.StretchToFill);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			if(image == null)
			{
				Debug.LogWarning("null texture passed to GUI.DrawTexture");
				return;
			}
			Record("Texture", position, image.name);
		}

		#endregion

		#region Groups

		/// <summary>Starts a group: what follows is placed from its corner and clipped to it.</summary>
		public static void BeginGroup(Rect position)
		{
			Push(position, Vector2.zero);
		}

		public static void EndGroup()
		{
			Pop();
		}

		/// <summary>Starts a scroll view showing the view rectangle through the position rectangle from
		/// the scroll position; returns the scroll position, kept inside the view.</summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0f, Mathf.Max(0f, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, Mathf.Max(0f, viewRect.height - position.height));
			Push(position, new Vector2(-scrollPosition.x - viewRect.x, -scrollPosition.y - viewRect.y));
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			Pop();
		}

		private static Clip Current()
		{
			if(_clips.Count > 0)
				return _clips.Peek();
			Clip screen = new Clip();
			screen.visible = new Rect(0f, 0f, Screen.width, Screen.height);
			return screen;
		}

		private static void Push(Rect position, Vector2 scroll)
		{
			Clip outer = Current();
			Rect area = new Rect(position.x + outer.origin.x, position.y + outer.origin.y, position.width, position.height);
			Clip clip = new Clip();
			clip.origin = new Vector2(area.x + scroll.x, area.y + scroll.y);
			clip.visible = Intersect(area, outer.visible);
			_clips.Push(clip);
		}

		private static void Pop()
		{
			if(_clips.Count == 0)
			{
				Debug.LogError("You are popping more GUIClips than you are pushing. Make sure they are balanced.");
				return;
			}
			_clips.Pop();
		}

		private static Rect Intersect(Rect a, Rect b)
		{
			float x = Mathf.Max(a.xMin, b.xMin), y = Mathf.Max(a.yMin, b.yMin);
			return new Rect(x, y, Mathf.Max(0f, Mathf.Min(a.xMax, b.xMax) - x), Mathf.Max(0f, Mathf.Min(a.yMax, b.yMax) - y));
		}

		#endregion

		#region Recording

		private static void Record(string kind, Rect position, string text)
		{
			Rect rect;
			Record(kind, position, text, out rect);
		}

		/// <summary>Records a drawing at its screen rectangle unless it is wholly clipped away; false then.</summary>
		private static bool Record(string kind, Rect position, string text, out Rect rect)
		{
			Clip clip = Current();
			rect = new Rect(position.x + clip.origin.x, position.y + clip.origin.y, position.width, position.height);
			Rect shown = Intersect(rect, clip.visible);
			if(shown.width <= 0f || shown.height <= 0f)
				return false;
			Drawing drawing = new Drawing();
			drawing.kind = kind;
			drawing.rect = rect;
			drawing.text = text ?? "";
			drawing.color = color;
			drawn.Add(drawing);
			return true;
		}

		#endregion

		#region Engine

		internal static void BeginFrame()
		{
			drawn.Clear();
			BeginScript();
		}

		/// <summary>Before each script's OnGUI: the state starts afresh, as in the engine.</summary>
		internal static void BeginScript()
		{
			if(_clips.Count > 0)
			{
				Debug.LogError("GUI Error: You are pushing more GUIClips than you are popping. Make sure they are balanced.");
				_clips.Clear();
			}
			color = Color.white;
			enabled = true;
			_skin = null;
		}

		internal static void EndFrame()
		{
			BeginScript();
		}

		internal static void ResetState()
		{
			drawn.Clear();
			_clips.Clear();
			BeginScript();
			depth = 0;
		}

		#endregion
	}

	public enum ScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}

	public class GUIContent
	{
		public GUIContent()
		{
			text = "";
		}

		public GUIContent(string text)
		{
			this.text = text;
		}

		public GUIContent(string text, Texture image)
		{
			this.text = text;
			this.image = image;
		}

		public string text { get; set; }
		public Texture image { get; set; }

		/// <summary>Empty content.</summary>
		public static GUIContent none
		{
			get { return new GUIContent(); }
		}
	}

	public class GUIStyle
	{
		public GUIStyle()
		{
			name = "";
		}

		public string name { get; set; }
	}

	public sealed class GUISkin : Object
	{
		private GUIStyle _label = new GUIStyle { name = "label" };
		private GUIStyle _box = new GUIStyle { name = "box" };
		private GUIStyle _button = new GUIStyle { name = "button" };
		private GUIStyle[] _customStyles = new GUIStyle[0];

		public GUIStyle label
		{
			get { return _label; }
			set { _label = value; }
		}

		public GUIStyle box
		{
			get { return _box; }
			set { _box = value; }
		}

		public GUIStyle button
		{
			get { return _button; }
			set { _button = value; }
		}

		/// <summary>The skin's own named styles (set by the scene).</summary>
		public GUIStyle[] customStyles
		{
			get { return _customStyles; }
			set { _customStyles = value ?? new GUIStyle[0]; }
		}

		/// <summary>The style of a name (any case), or null when the skin has none.</summary>
		public GUIStyle FindStyle(string styleName)
		{
			foreach(GUIStyle style in new GUIStyle[] { _label, _box, _button })
			{
				if(style != null && string.Equals(style.name, styleName, System.StringComparison.OrdinalIgnoreCase))
					return style;
			}
			foreach(GUIStyle style in _customStyles)
			{
				if(style != null && string.Equals(style.name, styleName, System.StringComparison.OrdinalIgnoreCase))
					return style;
			}
			return null;
		}
	}
}
