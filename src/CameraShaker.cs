/*
 * Shakes this object's transform around its local start position. Every _Speed seconds it picks a
 * new random offset within plus or minus _ShakeX/Y/Z, times _Multiplier, and lerps toward it. This
 * lasts _Length seconds, or forever when infinite. For one more _Speed period it eases back to the
 * start, then it can disable itself. Shake restarts the cycle from the current local position.
 */
using UnityEngine;

public class CameraShaker : MonoBehaviour
{
	public Transform _Camera;
	public bool _DisableOnComplete = true;
	public enum Shaking
	{
		Smooth,
	}
	public Shaking _Shaking;
	public float _Speed = 0.2f;
	public float _ShakeX = 0.1f;
	public float _ShakeY = 0.1f;
	public float _ShakeZ = 0.1f;
	public float _Multiplier = 1.0f;
	public float _Length = 3.0f;
	public bool _InfinateShake;
	float _TotalShake;
	float _CurrentShake;
	Vector3 _ShakeVector = Vector3.zero;
	Vector3 _StartPosition;
	Vector3 _LastShakePosition;

	private void Awake()
	{
		_Camera = transform;
	}

	private void Start()
	{
		_StartPosition = _Camera.localPosition;
	}

	public void Shake(float length, bool immediately)
	{
		_Length = length;
		_TotalShake = 0.0f;
		_CurrentShake = 0.0f;
		_StartPosition = _Camera.localPosition;
		_LastShakePosition = _StartPosition;
		_ShakeVector = ShakeOffset;
		if(immediately)
		{
			// Only re-enables when _DisableOnComplete is set. Passing false for immediately leaves
			// the enabled state as it is.
			if(_DisableOnComplete && !enabled)
			{ enabled = true; }
		}
	}

	private Vector3 ShakeOffset
	{
		get { return new Vector3(Random.Range(-_ShakeX, _ShakeX) * _Multiplier, Random.Range(-_ShakeY, _ShakeY) * _Multiplier, Random.Range(-_ShakeZ, _ShakeZ) * _Multiplier); }
	}

	private void SmoothShake()
	{
		_CurrentShake += Time.deltaTime;
		// _TotalShake counts only while inside a window: the shake phase, then the return phase.
		// After both, neither branch adds to it.
		if(_InfinateShake || (!_InfinateShake && _TotalShake < _Length))
		{
			_TotalShake += Time.deltaTime;
			if(_CurrentShake >= _Speed)
			{
				_Camera.localPosition = _StartPosition + _ShakeVector;
				_LastShakePosition = _Camera.localPosition;
				_ShakeVector = ShakeOffset;
				_CurrentShake = 0.0f;
			}
			if(_CurrentShake != 0)
			{
				float t = _CurrentShake/_Speed;
				_Camera.localPosition = Vector3.Lerp(_LastShakePosition, _StartPosition + _ShakeVector, t);
			}
		}
		else if(_InfinateShake || (!_InfinateShake && _TotalShake < _Length + _Speed))
		{
			_TotalShake += Time.deltaTime;
			if(_CurrentShake == 0)
			{
				_Camera.localPosition = _LastShakePosition;
			}
			else
			{ 
				// Return fraction example: with _Length 3 and _Speed 0.2, a _TotalShake of 3.1
				// gives (3.1 - 3) / 0.2 = 0.5, so the camera is halfway back to the start.
				_Camera.localPosition = Vector3.Lerp(_LastShakePosition, _StartPosition, Mathf.Clamp((_TotalShake - _Length) / _Speed, 0, 1));
			}
		}
		else if(_DisableOnComplete)
		{
			//disable
			enabled = false;
		}
	}

	private void Update()
	{
		switch(_Shaking)
		{
		case Shaking.Smooth:
			SmoothShake();
			break;
		}
	}
}
