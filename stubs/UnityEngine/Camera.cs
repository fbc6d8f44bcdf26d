// Stand-in of the engine: Camera and Light. Nothing is rendered; they hold their values, and the
// cameras of the scene answer Camera.main and Camera.current.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private float _fieldOfView = 60f;
		private float _depth;
		private float[] _layerCullDistances = new float[32];

		public float fieldOfView
		{
			get { return _fieldOfView; }
			set { _fieldOfView = value; }
		}

		/// <summary>The order the cameras render in: the lowest first.</summary>
		public float depth
		{
			get { return _depth; }
			set { _depth = value; }
		}

		/// <summary>A far distance per layer (0: the far clip plane); read and assigned as a copy of 32 floats.</summary>
		public float[] layerCullDistances
		{
			get { return (float[])_layerCullDistances.Clone(); }
			set
			{
				if(value == null || value.Length != 32)
				{
					Debug.LogError("Array needs to contain exactly 32 floats for layerCullDistances.");
					return;
				}
				_layerCullDistances = (float[])value.Clone();
			}
		}

		/// <summary>The first enabled camera of an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach(Camera camera in Engine.AllComponents<Camera>())
				{
					if(camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
						return camera;
				}
				return null;
			}
		}

		/// <summary>The camera that renders last in a frame: the enabled camera of an active object with
		/// the highest depth; null when there is none.</summary>
		public static Camera current
		{
			get
			{
				Camera last = null;
				foreach(Camera camera in Engine.AllComponents<Camera>())
				{
					if(camera.isActiveAndEnabled && (last == null || camera._depth >= last._depth))
						last = camera;
				}
				return last;
			}
		}
	}

	public class Light : Behaviour
	{
		private float _intensity = 1f;
		private Color _color = Color.white;
		private float _range = 10f;
		private float _spotAngle = 30f;

		public float intensity
		{
			get { return _intensity; }
			set { _intensity = value; }
		}

		public Color color
		{
			get { return _color; }
			set { _color = value; }
		}

		public float range
		{
			get { return _range; }
			set { _range = value; }
		}

		public float spotAngle
		{
			get { return _spotAngle; }
			set { _spotAngle = value; }
		}
	}
}
