using UnityEngine;

/// <summary>
/// A candle whose flame light flickers; the house pauses it by disabling it.
/// </summary>
public class Candlestick : MonoBehaviour
{
	[SerializeField] private Light _flame;
	/// <summary>
	/// The share of the light's intensity that the flicker takes away at most.
	/// </summary>
	[SerializeField] private float _flicker = 0.3f;
	[SerializeField] private float _speed = 4.0f;

	private float _intensity;
	private float _target = 1.0f;
	private float _current = 1.0f;

	void Awake()
	{
		if(!_flame)
			_flame = GetComponentInChildren<Light>();
		if(_flame)
			_intensity = _flame.intensity;
	}

	void Update()
	{
		if(!_flame)
			return;
		_current = Mathf.MoveTowards(_current, _target, _speed * Time.deltaTime);
		if(_current == _target)
			_target = Random.Range(1.0f - _flicker, 1.0f);
		_flame.intensity = _intensity * _current;
	}
}
