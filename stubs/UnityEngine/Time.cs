// Stand-in of the engine: Time, simulated by the host's frame steps.
namespace UnityEngine
{
	public static class Time
	{
		private static float _time;
		private static float _fixedTime;

		internal static bool inFixedStep;

		/// <summary>The time of this frame; inside FixedUpdate, the time of the fixed step.</summary>
		public static float time
		{
			get { return inFixedStep ? _fixedTime : _time; }
			internal set { _time = value; }
		}

		public static float fixedTime
		{
			get { return _fixedTime; }
			internal set { _fixedTime = value; }
		}

		public static float deltaTime { get; internal set; }

		public static float smoothDeltaTime
		{
			get { return deltaTime; }
		}

		public static float fixedDeltaTime { get; set; }

		public static float timeScale { get; set; }

		public static int frameCount { get; internal set; }

		public static float timeSinceLevelLoad
		{
			get { return _time; }
		}

		public static float realtimeSinceStartup
		{
			get { return _time; }
		}

		static Time()
		{
			Reset();
		}

		internal static void Reset()
		{
			_time = 0f;
			_fixedTime = 0f;
			inFixedStep = false;
			deltaTime = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
