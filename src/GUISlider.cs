/*
 * Drives a horizontal slider built from GUITexture and GUIText elements by moving the handle's
 * pixelInset.x away from its starting inset, within a span of _width pixels. Awake records that
 * inset and applies _startValue. SetValue places the handle from a value. UpdatePosition works
 * from a mouse x, sets both the handle and the value, then raises OnValueChanged. HitTest lets a
 * caller check whether a press lands on the bar.
 */
using UnityEngine;

public class GUISlider : MonoBehaviour {
	[SerializeField]
	private GUITexture _sliderBar = null;
	[SerializeField]
	private GUITexture _sliderHandle = null;
	[SerializeField]
	private GUIText _textValue = null;

	// Property
	[SerializeField]
	private float _minValue = 0f;
	[SerializeField]
	private float _maxValue = 1f;
	[SerializeField]
	private float _startValue = 0f;
	[SerializeField]
	private float _width = 100f;
	[SerializeField]
	private float _value = 0f;
	public float value{
		get{
			return _value;
		}
	}

	// Offset to default position
	private float _originX = 0f;
	private float _originY = 0f;

	private bool _isSelecting = false;



	// cache
	private Transform _transform;

	public event System.EventHandler OnValueChanged;


	// Change value
	public void SetValue(float value){
		// Out-of-range input is clamped, so SetValue(2) with a max of 1 stores 1; unlike
		// UpdatePosition, this never raises OnValueChanged.
		_value = Mathf.Clamp(value,_minValue,_maxValue);
		var px = _sliderHandle.pixelInset;
		px.x = AnimUtil.RangeConvert(
			_minValue,_maxValue,
			0, _width,
			_value) + _originX;

		_sliderHandle.pixelInset = px;

		if(_textValue){
			_textValue.text = string.Format("{0:0.0#}",_value);
		}

	}

	void Awake(){
		_transform = transform;

		// Must be read before SetValue runs, since every handle position is offset from _originX.
		_originX = _sliderHandle.pixelInset.x;
		_originY = _sliderHandle.pixelInset.y;

		SetValue(_startValue);


	}

	

	public bool HitTest(Vector3 mousePosition){

		return _sliderBar.HitTest(mousePosition);
	}

	public void UpdatePosition(Vector3 mousePosition){
		var px = _sliderHandle.pixelInset;
		// The bar's left edge in pixels treats position.x as a fraction of the screen width, e.g.
		// 0.25 on an 800-pixel screen with an origin of 10 gives 210.
		var rangeX = Screen.width * _transform.position.x  + _originX;
		var rangeMaxX = rangeX + _width;
		px.x = AnimUtil.RangeConvert(
			rangeX,rangeMaxX,
			0, _width,
			Mathf.Clamp(mousePosition.x, rangeX, rangeMaxX)
			)+ _originX;

		_sliderHandle.pixelInset = px;
		_value = AnimUtil.RangeConvert(
			rangeX,rangeMaxX,
			_minValue, _maxValue,
			Mathf.Clamp(mousePosition.x, rangeX, rangeMaxX)
			);


		// Update Value Text
		if(_textValue){
			
			_textValue.text = string.Format("{0:0.0#}",_value);

		}



		// Invoke
		if (OnValueChanged != null) {
			OnValueChanged (this, System.EventArgs.Empty);
		}
	}
}
