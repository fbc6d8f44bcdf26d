using UnityEngine;

/// <summary>
/// While enabled, sets its AudioSource's pitch from a curve that repeats every length seconds;
/// the pitch it had comes back when disabled.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioPitchOscilator : MonoBehaviour
{
	[SerializeField] private AnimationCurve _curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(.5f, .8f), new Keyframe(1, 1));
	[SerializeField] private float _length = 1.0f;

	private AudioSource _source;
	private float _pitch;
	private float _timer;

	private void OnEnable()
	{
		_source = audio;
		_pitch = _source.pitch;
		_timer = 0f;
	}

	private void OnDisable()
	{
		_source.pitch = _pitch;
	}

	private void Update()
	{
		_timer = (_timer + Time.deltaTime) % _length;
		_source.pitch = _curve.Evaluate(_timer / _length);
	}
}
