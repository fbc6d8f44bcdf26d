/*
 * Plays a list of child sequencers in order from one coroutine. A Delay entry waits until its
 * child stops playing, then for its delayTilNext seconds, before the next one starts. An Instant
 * entry moves on at once. Play is ignored while already playing, and the object can destroy itself
 * after the list finishes.
 */
using System.Collections;
using UnityEngine;


public class SequenceSequencer : Sequencer
{
	[SerializeField] private Sequence[] _sequences;

	[SerializeField] private bool _destroyOnComplete;
	[SerializeField] private float _destroyDelay = 2;

	bool _isPlaying;
	float _length;
	float _startTime;

	public override bool isPlaying { get { return _isPlaying; } }
	public override float length { get { return _length; } }
	/// <summary>
	/// Seconds since Play, capped at the total length summed in Awake.
	/// </summary>
	public override float time { get { return Mathf.Min(Time.time - _startTime, _length); } }

	private IEnumerator HandleSequence()
	{
		int currentIndex = 0;

		while(currentIndex < _sequences.Length)
		{
			Sequence player = _sequences[currentIndex];
			// Null entries and entries without a sequencer are skipped, both here and when summing
			// the length.
			if(player == null || !player.sequence)
			{
				currentIndex++;
				continue;
			}
			player.sequence.Play();
			if(player.playMethod == Sequence.PlayMethod.Delay)
			{
				// Polls once per frame at end of frame, so the list stays on this entry for as
				// long as the child reports playing.
				while(player.sequence.isPlaying)
				{ yield return new WaitForEndOfFrame(); }
				if(player.delayTilNext > 0)
				{ yield return new WaitForSeconds(player.delayTilNext); }
			}
			currentIndex++;
		}
		_isPlaying = false;
		// The destroy is scheduled only after every entry has been started and waited on.
		if(_destroyOnComplete)
		{ Destroy(gameObject, _destroyDelay); }
		yield return null;
	}

	private void Awake()
	{
		_length = 0;
		foreach(Sequence s in _sequences)
		{
			if(s == null || !s.sequence)
			{ continue; }
			// Every entry with a sequencer adds its length plus delayTilNext, Instant ones
			// included; e.g. lengths 2 and 3 with a 1 second delay on the first give 6.
			_length += (s.sequence.length + s.delayTilNext);
		}
	}

	public override void Play()
	{
		if(_isPlaying)
		{ return; }
		_isPlaying = true;
		_startTime = Time.time;
		StartCoroutine(HandleSequence());
	}

	[System.Serializable]
	public class Sequence
	{
		public Sequencer sequence;
		public enum PlayMethod { Delay, Instant }
		public PlayMethod playMethod = PlayMethod.Delay;
		public float delayTilNext = 0.0f;
	}
}
