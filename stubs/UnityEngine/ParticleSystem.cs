// Stand-in of the engine: ParticleSystem. No particles: a system plays from Play until its duration has
// passed in the engine's time (unless it loops), and can be paused and stopped. Play, Stop and Pause act
// on the child systems too, as the engine's do by default.
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private float _duration = 5f;
		private bool _loop = true;
		private bool _playOnAwake = true;
		private bool _enableEmission = true;
		private float _emissionRate = 10f;

		// The play state: the elapsed seconds at _since (Time.time), advancing while playing.
		[NonSerialized] private bool _playing;
		[NonSerialized] private bool _paused;
		[NonSerialized] private float _elapsed;
		[NonSerialized] private float _since;

		/// <summary>The length of one cycle in seconds (set by the scene).</summary>
		public float duration
		{
			get { return _duration; }
			set { _duration = value; }
		}

		public bool loop
		{
			get { return _loop; }
			set { _loop = value; }
		}

		public bool playOnAwake
		{
			get { return _playOnAwake; }
			set { _playOnAwake = value; }
		}

		public bool enableEmission
		{
			get { return _enableEmission; }
			set { _enableEmission = value; }
		}

		public float emissionRate
		{
			get { return _emissionRate; }
			set { _emissionRate = value; }
		}

		/// <summary>The seconds since Play, within the cycle.</summary>
		public float time
		{
			get
			{
				float t = _playing && !_paused ? _elapsed + Time.time - _since : _elapsed;
				return _loop && _duration > 0f ? t % _duration : Mathf.Min(t, _duration);
			}
		}

		public bool isPlaying
		{
			get { return _playing && !_paused && (_loop || _elapsed + Time.time - _since < _duration); }
		}

		public bool isPaused
		{
			get { return _playing && _paused; }
		}

		public bool isStopped
		{
			get { return !isPlaying && !isPaused; }
		}

		public void Play()
		{
			Play(true);
		}

		/// <summary>Starts the system; a paused one resumes where it was, a playing one goes on.</summary>
		public void Play(bool withChildren)
		{
			foreach(ParticleSystem system in Systems(withChildren))
			{
				if(system.isPlaying)
					continue;
				if(!system.isPaused)
					system._elapsed = 0f;
				system._playing = true;
				system._paused = false;
				system._since = Time.time;
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			foreach(ParticleSystem system in Systems(withChildren))
			{
				system._playing = false;
				system._paused = false;
				system._elapsed = 0f;
			}
		}

		public void Pause()
		{
			Pause(true);
		}

		public void Pause(bool withChildren)
		{
			foreach(ParticleSystem system in Systems(withChildren))
			{
				if(!system.isPlaying)
					continue;
				system._elapsed += Time.time - system._since;
				system._paused = true;
			}
		}

		private ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}

		internal override void EngineWake()
		{
			if(_playOnAwake)
				Play(false);
		}
	}
}
