// Stand-in of the engine: the screen elements (GUIElement, GUIText, GUITexture, GUILayer) and TextMesh.
// Nothing is drawn; they hold their text, colour and place. An element stands at its object's viewport
// point (transform.position x and y, 0 to 1 across the screen, y up); HitTest uses its screen rectangle.
namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
		/// <summary>True when a screen point (pixels, y up, as Input.mousePosition) is inside the element.</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			return GetScreenRect().Contains(screenPosition);
		}

		/// <summary>The element's rectangle in screen pixels (y up).</summary>
		public virtual Rect GetScreenRect()
		{
			return new Rect(0f, 0f, 0f, 0f);
		}

		internal Vector2 ScreenPoint()
		{
			Vector3 p = transform.position;
			return new Vector2(p.x * Screen.width, p.y * Screen.height);
		}
	}

	public class GUITexture : GUIElement
	{
		private Texture _texture;
		private Color _color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		private Rect _pixelInset;

		public Texture texture
		{
			get { return _texture; }
			set { _texture = value; }
		}

		/// <summary>The tint; 0.5 grey at 0.5 alpha shows the texture as it is.</summary>
		public Color color
		{
			get { return _color; }
			set { _color = value; }
		}

		/// <summary>The rectangle in pixels, relative to the viewport point.</summary>
		public Rect pixelInset
		{
			get { return _pixelInset; }
			set { _pixelInset = value; }
		}

		public override Rect GetScreenRect()
		{
			Vector2 p = ScreenPoint();
			return new Rect(p.x + _pixelInset.x, p.y + _pixelInset.y, _pixelInset.width, _pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		private string _text = "";
		private Color _color = Color.white;
		private int _fontSize;
		private TextAnchor _anchor = TextAnchor.UpperLeft;
		private Vector2 _pixelOffset;

		public string text
		{
			get { return _text; }
			set { _text = value ?? ""; }
		}

		public Color color
		{
			get { return _color; }
			set { _color = value; }
		}

		/// <summary>The font size in pixels; 0 means the font's own, 16.</summary>
		public int fontSize
		{
			get { return _fontSize; }
			set { _fontSize = value; }
		}

		/// <summary>Which point of the text stands at the viewport point.</summary>
		public TextAnchor anchor
		{
			get { return _anchor; }
			set { _anchor = value; }
		}

		public Vector2 pixelOffset
		{
			get { return _pixelOffset; }
			set { _pixelOffset = value; }
		}

		/// <summary>The text's rectangle: each character 0.6 of the font size wide, each line 1.2 of it
		/// high, placed by the anchor at the viewport point moved by the pixel offset.</summary>
		public override Rect GetScreenRect()
		{
			float size = _fontSize > 0 ? _fontSize : 16;
			string[] lines = _text.Split('\n');
			int longest = 0;
			foreach(string line in lines)
				longest = Mathf.Max(longest, line.TrimEnd('\r').Length);
			float width = longest * size * 0.6f;
			float height = _text.Length == 0 ? 0f : lines.Length * size * 1.2f;
			Vector2 p = ScreenPoint() + _pixelOffset;
			int column = (int)_anchor % 3;
			int row = (int)_anchor / 3;
			float x = p.x - width * column * 0.5f;
			float y = p.y - height * (2 - row) * 0.5f;
			return new Rect(x, y, width, height);
		}
	}

	public class GUILayer : Behaviour
	{
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public class TextMesh : Component
	{
		private string _text = "";
		private Color _color = Color.white;

		public string text
		{
			get { return _text; }
			set { _text = value ?? ""; }
		}

		public Color color
		{
			get { return _color; }
			set { _color = value; }
		}
	}
}
