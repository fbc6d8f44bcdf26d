// Stand-in of the engine: Texture, Texture2D and Sprite. No pixels: a texture is a name and a size.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int _width;
		internal int _height;

		public int width
		{
			get { return _width; }
		}

		public int height
		{
			get { return _height; }
		}
	}

	public class Texture2D : Texture
	{
		private readonly TextureFormat _format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		/// <summary>
		/// Ignores mipmap; the engine would build mip levels for true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			_width = width;
			_height = height;
			_format = format;
		}

		public TextureFormat format
		{
			get { return _format; }
		}
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public sealed class Sprite : Object
	{
		private Texture2D _texture;
		private Rect _rect;

		private Sprite()
		{
		}

		public Texture2D texture
		{
			get { return _texture; }
		}

		public Rect rect
		{
			get { return _rect; }
		}

		/// <summary>
		/// Ignores pivot, which the engine's Sprite keeps as its pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite sprite = new Sprite();
			sprite._texture = texture;
			sprite._rect = rect;
			if(texture != null)
				sprite.name = texture.name;
			return sprite;
		}
	}
}
