using System;
using UnityEngine;

/// <summary>
/// A wall clock: its hands show the time of day, or spin fast once freespin is set (the Halloween
/// sequence); DoChime plays the chime. The house pauses it by disabling it.
/// </summary>
public class Clock : MonoBehaviour
{
	[SerializeField] private Transform _hourHand;
	[SerializeField] private Transform _minuteHand;
	[SerializeField] private AudioSource _chimeSound;
	[SerializeField] private bool _freespin = false;
	/// <summary>
	/// Clock minutes a second while spinning freely.
	/// </summary>
	[SerializeField] private float _spinSpeed = 120.0f;

	private float _minutes;
	private Quaternion _hourRotation = Quaternion.identity;
	private Quaternion _minuteRotation = Quaternion.identity;

	public bool freespin
	{
		get { return _freespin; }
		set { _freespin = value; }
	}

	public AudioSource chimeSound
	{
		get { return _chimeSound; }
	}

	void Awake()
	{
		DateTime now = DateTime.Now;
		_minutes = (now.Hour % 12) * 60 + now.Minute + now.Second / 60.0f;
		if(_hourHand)
			_hourRotation = _hourHand.localRotation;
		if(_minuteHand)
			_minuteRotation = _minuteHand.localRotation;
	}

	void Update()
	{
		// Twelve hours are 720 minutes; the minute hand turns 6 degrees a minute, the hour hand 0.5.
		_minutes = Mathf.Repeat(_minutes + (_freespin ? _spinSpeed : 1.0f / 60.0f) * Time.deltaTime, 720.0f);
		if(_minuteHand)
			_minuteHand.localRotation = _minuteRotation * Quaternion.AngleAxis(_minutes * 6.0f, Vector3.forward);
		if(_hourHand)
			_hourHand.localRotation = _hourRotation * Quaternion.AngleAxis(_minutes * 0.5f, Vector3.forward);
	}

	public void DoChime()
	{
		if(_chimeSound)
			_chimeSound.Play();
	}
}
