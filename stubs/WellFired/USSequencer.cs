// Stand-in of WellFired uSequencer: USSequencer, which plays a timeline of its child USEventBase events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WellFired
{
	public class USSequencer : MonoBehaviour
	{
		[SerializeField]
		private float _duration = 10.0f;

		[NonSerialized]
		private float _runningTime;
		[NonSerialized]
		private bool _isPlaying;
		[NonSerialized]
		private List<USEventBase> _firedEvents = new List<USEventBase>();

		/// <summary>Length of the timeline in seconds, set by the scene.</summary>
		public float Duration
		{
			get { return _duration; }
			set { _duration = value; }
		}

		public float RunningTime
		{
			get { return _runningTime; }
		}

		public bool IsPlaying
		{
			get { return _isPlaying; }
		}

		public bool IsComplete
		{
			get { return !_isPlaying && _runningTime >= _duration; }
		}

		/// <summary>Starts or resumes; a complete sequence starts again from the beginning.</summary>
		public void Play()
		{
			if(IsComplete)
				Rewind();
			_isPlaying = true;
		}

		public void Pause()
		{
			_isPlaying = false;
		}

		/// <summary>Stops and goes back to the beginning; the events fire again on the next Play.</summary>
		public void Stop()
		{
			_isPlaying = false;
			Rewind();
		}

		private void Rewind()
		{
			_runningTime = 0.0f;
			_firedEvents.Clear();
		}

		private void Update()
		{
			if(!_isPlaying)
				return;
			_runningTime = Mathf.Min(_runningTime + Time.deltaTime, _duration);

			List<USEventBase> events = new List<USEventBase>(GetComponentsInChildren<USEventBase>());
			// Stable order: by fire time, then as they stand in the hierarchy.
			List<USEventBase> ordered = new List<USEventBase>();
			foreach(USEventBase e in events)
			{
				int index = ordered.FindIndex(o => o.FireTime > e.FireTime);
				ordered.Insert(index < 0 ? ordered.Count : index, e);
			}
			foreach(USEventBase e in ordered)
			{
				if(_runningTime < e.FireTime)
					continue;
				if(!_firedEvents.Contains(e))
				{
					_firedEvents.Add(e);
					e.FireEvent();
				}
				e.ProcessEvent(_runningTime - e.FireTime);
			}

			if(_runningTime >= _duration)
				_isPlaying = false;
		}
	}
}
