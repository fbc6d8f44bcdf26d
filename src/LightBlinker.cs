using UnityEngine;

/// <summary>
/// Blinks a light on and off, interval seconds each, from Play until Stop, which leaves it off.
/// </summary>
public class LightBlinker : MonoBehaviour
{
	[SerializeField] private Light _light;
	[SerializeField] private float _interval = 0.5f;

	private bool _isBlinking;
	private float _timer;

	public bool isBlinking { get { return _isBlinking; } }

	private void Awake()
	{
		if (!_light)
			_light = GetComponentInChildren<Light>();
	}

	public void Play()
	{
		_isBlinking = true;
		_timer = 0f;
		_light.enabled = true;
	}

	public void Stop()
	{
		_isBlinking = false;
		_light.enabled = false;
	}

	private void Update()
	{
		if (!_isBlinking)
			return;
		_timer += Time.deltaTime;
		if (_timer >= _interval)
		{
			_timer -= _interval;
			_light.enabled = !_light.enabled;
		}
	}
}
