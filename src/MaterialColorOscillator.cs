/*
 * Every frame, sets the alpha of a named colour property on the assigned material from an
 * animation curve. The timer wraps at _length and is passed through AnimUtil.RangeConvert with
 * ranges 0 to _length and 0 to 1 before the curve is evaluated.
 */
using UnityEngine;

public class MaterialColorOscillator : MonoBehaviour 
{	
	[SerializeField] private Material _material;
	[SerializeField] private string _colorName = "_MainColor";
	[SerializeField] private AnimationCurve _curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(.5f, .5f), new Keyframe(1, 1));
	[SerializeField] private float _length = 1.0f;
	private float _direction = 1.0f;

	private int _colorID;
	private Renderer _renderer;
	private float _timer;
	
	private void Awake()
	{
		// The property ID is resolved once, so changing _colorName later has no effect.
		_colorID = Shader.PropertyToID(_colorName);
		_renderer = renderer;
	}
	
	private void Update() 
	{
		_timer += Time.deltaTime;
		// Modulo keeps the timer in 0 to _length; with a length of 1, a timer of 1.3 becomes 0.3.
		_timer = _timer % _length;

		float t = AnimUtil.RangeConvert(0, _length, 0, 1, _timer);
		Color c = _material.GetColor(_colorID);
		c.a = _curve.Evaluate(t);
		_material.SetColor(_colorID, c);
	}
}
