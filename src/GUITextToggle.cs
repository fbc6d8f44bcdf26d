/*
 * Shows one of _labels on the attached GUIText. Next advances and wraps to 0 past the last label.
 */
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class GUITextToggle : MonoBehaviour {
	public int selectedIndex {
		get { return _currentIndex; }
	}

	[SerializeField] int _startIndex;
	[SerializeField] string[] _labels = null;

	private int _currentIndex;

	private void Awake () {
		_currentIndex = _startIndex;
		SetLabel();
	}

	public bool HitTest (Vector3 mousePos) {
		return guiText.HitTest(mousePos);
	}

	public void Next () {
		_currentIndex ++;
		SetLabel();
	}

	public void SetSelectedIndex (int index) {
		// The upper bound is Length, which SetLabel wraps. With 3 labels, 7 clamps to 3 and shows
		// label 0.
		_currentIndex = Mathf.Clamp(index, 0, _labels.Length);
		SetLabel();
	}

	private void SetLabel () {
		if( _currentIndex >= _labels.Length ) { _currentIndex = 0; }
		guiText.text = _labels[_currentIndex];
	}
}
