// Stand-in of the engine: audio (AudioSource, AudioClip, AudioListener). Nothing is heard: a source
// plays from Play until its clip's length has passed in the engine's time (at its pitch), unless it
// loops, is paused or is stopped.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private float _length;

		private AudioClip()
		{
		}

		/// <summary>The clip's length in seconds.</summary>
		public float length
		{
			get { return _length; }
		}

		/// <summary>Host side: a clip of a name and a length in seconds (the scene's stand-in of a sound file).</summary>
		public static AudioClip Create(string name, float lengthSeconds)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip._length = lengthSeconds;
			return clip;
		}
	}

	public class AudioListener : Behaviour
	{
		/// <summary>The master volume, 0 to 1.</summary>
		public static float volume { get; set; }

		static AudioListener()
		{
			volume = 1f;
		}

		internal static void ResetState()
		{
			volume = 1f;
		}
	}

	public class AudioSource : Behaviour
	{
		private AudioClip _clip;
		private float _volume = 1f;
		private float _pitch = 1f;
		private bool _loop;
		private bool _playOnAwake = true;

		// The play state: the clip position (seconds) at _since (Time.time), advancing while playing.
		[NonSerialized] private bool _playing;
		[NonSerialized] private bool _paused;
		[NonSerialized] private float _position;
		[NonSerialized] private float _since;
		// One-shots: the time the last one ends (or, while paused, the seconds left of them).
		[NonSerialized] private float _oneShotsEnd;

		public AudioClip clip
		{
			get { return _clip; }
			set { _clip = value; }
		}

		public float volume
		{
			get { return _volume; }
			set { _volume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return _pitch; }
			set
			{
				_position = position;
				_since = Time.time;
				_pitch = value;
			}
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

		private float position
		{
			get { return _playing && !_paused ? _position + (Time.time - _since) * Mathf.Abs(_pitch) : _position; }
		}

		public bool isPlaying
		{
			get
			{
				if(!_paused && _oneShotsEnd > Time.time)
					return true;
				if(!_playing || _paused || _clip == null)
					return false;
				return _loop || position < _clip.length;
			}
		}

		/// <summary>The playback position in the clip, in seconds.</summary>
		public float time
		{
			get
			{
				if(!_playing || _clip == null)
					return 0f;
				float p = position;
				if(_loop && _clip.length > 0f)
					return p % _clip.length;
				return p < _clip.length ? p : 0f;
			}
			set
			{
				_position = Mathf.Max(0f, value);
				_since = Time.time;
			}
		}

		/// <summary>Plays the clip from the start; a paused source resumes where it was.</summary>
		public void Play()
		{
			if(_paused)
			{
				UnPause();
				return;
			}
			if(_clip == null)
				return;
			_playing = true;
			_position = 0f;
			_since = Time.time;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if(clip == null)
			{
				Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
				return;
			}
			float end = Time.time + clip.length / Mathf.Max(Mathf.Abs(_pitch), 0.0001f);
			_oneShotsEnd = Mathf.Max(_oneShotsEnd, end);
		}

		public void Stop()
		{
			_playing = false;
			_paused = false;
			_position = 0f;
			_oneShotsEnd = 0f;
		}

		public void Pause()
		{
			if(_paused || !isPlaying)
				return;
			_position = position;
			_oneShotsEnd = Mathf.Max(0f, _oneShotsEnd - Time.time);
			_paused = true;
		}

		public void UnPause()
		{
			if(!_paused)
				return;
			_paused = false;
			_since = Time.time;
			_oneShotsEnd = _oneShotsEnd > 0f ? Time.time + _oneShotsEnd : 0f;
		}

		/// <summary>Plays a clip at a point on a new object that is destroyed when the clip ends.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			PlayClipAtPoint(clip, position, 1f);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if(clip == null)
				return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go, clip.length);
		}

		internal override void EngineWake()
		{
			if(_playOnAwake && enabled)
				Play();
		}
	}
}
