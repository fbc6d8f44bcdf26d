// Stand-in of the engine: RectTransform and the UI components (UnityEngine.UI: Graphic, Image, Text).
// Nothing is drawn; they hold their values. An object made with typeof(RectTransform) among its
// components has a RectTransform as its transform, as UI objects do.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		private Vector2 _sizeDelta;
		private Vector2 _anchoredPosition;

		public Vector2 sizeDelta
		{
			get { return _sizeDelta; }
			set { _sizeDelta = value; }
		}

		public Vector2 anchoredPosition
		{
			get { return _anchoredPosition; }
			set { _anchoredPosition = value; }
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		private Color _color = Color.white;

		public Color color
		{
			get { return _color; }
			set { _color = value; }
		}

		/// <summary>The object's transform, a RectTransform on a UI object (null otherwise).</summary>
		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}
	}

	public class Image : Graphic
	{
		private Sprite _sprite;

		public Sprite sprite
		{
			get { return _sprite; }
			set { _sprite = value; }
		}
	}

	public class Text : Graphic
	{
		private string _text = "";

		public string text
		{
			get { return _text; }
			set { _text = value ?? ""; }
		}
	}
}
