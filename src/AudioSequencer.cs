/*
 * Plays the non-null clips back to back on the required AudioSource from a single coroutine; Play
 * restarts from the first clip, and isPlaying stays true until the last clip has finished.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays its clips in order on its AudioSource, each after the one before has ended.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioSequencer : Sequencer
{
	[SerializeField] private AudioClip[] _clips = new AudioClip[0];

	private bool _isPlaying;
	private float _startTime;

	public override bool isPlaying { get { return _isPlaying; } }

	public override float length
	{
		get
		{
			float total = 0f;
			foreach (AudioClip clip in _clips)
			{
				if (clip)
					total += clip.length;
			}
			return total;
		}
	}

	/// <summary>
	/// Counts from Play and is capped at the summed clip lengths; for example, clips of 2 s and 3 s
	/// cap it at 5.
	/// </summary>
	public override float time { get { return _isPlaying ? Mathf.Min(Time.time - _startTime, length) : 0f; } }

	public override void Play()
	{
		// Stopping the earlier run keeps two sequences from fighting over the one source.
		StopAllCoroutines();
		_isPlaying = true;
		_startTime = Time.time;
		StartCoroutine(HandleSequence());
	}

	private IEnumerator HandleSequence()
	{
		AudioSource source = audio;
		foreach (AudioClip clip in _clips)
		{
			if (!clip)
				continue;
			source.clip = clip;
			source.Play();
			while (source.isPlaying)
				yield return null;
		}
		_isPlaying = false;
	}
}
