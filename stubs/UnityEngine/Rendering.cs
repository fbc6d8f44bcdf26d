// Stand-in of the engine: Renderer, MeshRenderer, Material, Shader and RenderSettings. Nothing is drawn;
// they hold their values. Reading Renderer.material(s) gives the renderer its own copy of a shared
// material, as the engine does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool _enabled = true;
		private Material[] _materials = new Material[0];
		// The materials this renderer made as its own copies (so they are not copied again).
		[NonSerialized] private readonly List<Material> _owned = new List<Material>();

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public Material sharedMaterial
		{
			get { return _materials.Length > 0 ? _materials[0] : null; }
			set { SetFirst(value); }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])_materials.Clone(); }
			set { _materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		/// <summary>The first material, made this renderer's own copy on first read.</summary>
		public Material material
		{
			get { return _materials.Length > 0 ? Own(0) : null; }
			set { SetFirst(value); }
		}

		/// <summary>A new array of the materials, each made this renderer's own copy.</summary>
		public Material[] materials
		{
			get
			{
				Material[] result = new Material[_materials.Length];
				for(int i = 0; i < result.Length; i++)
					result[i] = Own(i);
				return result;
			}
			set { sharedMaterials = value; }
		}

		private void SetFirst(Material value)
		{
			if(_materials.Length == 0)
				_materials = new Material[1];
			_materials[0] = value;
		}

		private Material Own(int index)
		{
			Material shared = _materials[index];
			if(shared == null || _owned.Contains(shared))
				return shared;
			Material copy = new Material(shared);
			copy.name = shared.name + " (Instance)";
			_owned.Add(copy);
			_materials[index] = copy;
			return copy;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		private static readonly int ColorID = Shader.PropertyToID("_Color");
		private static readonly int MainTexID = Shader.PropertyToID("_MainTex");

		private Shader _shader;
		private readonly Dictionary<int, Color> _colors = new Dictionary<int, Color>();
		private Vector2 _mainTextureOffset;

		/// <summary>A material of a shader, with its main colour (_Color) white and a main texture (_MainTex).</summary>
		public Material(Shader shader)
		{
			_shader = shader;
			_colors[ColorID] = Color.white;
		}

		/// <summary>A copy of a material: its shader and every value.</summary>
		public Material(Material source)
		{
			name = source.name;
			_shader = source._shader;
			_colors = new Dictionary<int, Color>(source._colors);
			_mainTextureOffset = source._mainTextureOffset;
		}

		public Shader shader
		{
			get { return _shader; }
			set { _shader = value; }
		}

		public Color color
		{
			get { return GetColor(ColorID); }
			set { SetColor(ColorID, value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return _mainTextureOffset; }
			set { _mainTextureOffset = value; }
		}

		/// <summary>True when the material has the property: _MainTex, or a colour it holds (_Color, or one
		/// set with SetColor, as the scene does for the properties of its shaders).</summary>
		public bool HasProperty(string propertyName)
		{
			return HasProperty(Shader.PropertyToID(propertyName));
		}

		public bool HasProperty(int nameID)
		{
			return nameID == MainTexID || _colors.ContainsKey(nameID);
		}

		public Color GetColor(string propertyName)
		{
			return GetColor(Shader.PropertyToID(propertyName));
		}

		/// <summary>The colour of a property; clear black when the material has none.</summary>
		public Color GetColor(int nameID)
		{
			Color value;
			return _colors.TryGetValue(nameID, out value) ? value : new Color(0f, 0f, 0f, 0f);
		}

		public void SetColor(string propertyName, Color color)
		{
			SetColor(Shader.PropertyToID(propertyName), color);
		}

		public void SetColor(int nameID, Color color)
		{
			_colors[nameID] = color;
		}
	}

	public sealed class Shader : Object
	{
		// Ids and shaders live for the whole process, as the engine's do (scripts keep ids in static fields).
		private static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
		private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

		private Shader()
		{
		}

		/// <summary>The shader of a name (one object per name).</summary>
		public static Shader Find(string name)
		{
			Shader shader;
			if(!_shaders.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				_shaders[name] = shader;
			}
			return shader;
		}

		/// <summary>A stable id per property name.</summary>
		public static int PropertyToID(string name)
		{
			lock(_ids)
			{
				int id;
				if(!_ids.TryGetValue(name, out id))
				{
					id = _ids.Count + 1;
					_ids[name] = id;
				}
				return id;
			}
		}
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static Color ambientLight { get; set; }

		static RenderSettings()
		{
			ResetState();
		}

		internal static void ResetState()
		{
			fog = false;
			fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			fogDensity = 0.01f;
			ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		}
	}
}
