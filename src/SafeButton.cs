using UnityEngine;
using System.Collections;

public class SafeButton : MonoBehaviour 
{
	/// <summary>
	/// Digit members are declared in order so that casting Button_0..Button_9 to int yields 0..9;
	/// SafePuzzle relies on that cast.
	/// </summary>
	public enum Button
	{
		Button_0,
		Button_1,
		Button_2,
		Button_3,
		Button_4,
		Button_5,
		Button_6,
		Button_7,
		Button_8,
		Button_9,
		OK,
		Reset,
	}

	#region Fields

	private SafePuzzle _safePuzzle = null;

	[SerializeField]
	private Button _button = Button.Reset;

	[SerializeField]
	private float _pressOffset = 0.01f;

	[SerializeField]
	private float _pressLength = 0.1f;

	private Vector3 _original_position;
	private Transform _transform = null;
	#endregion

	#region Properties

	public void SetSafePuzzle(SafePuzzle safe)
	{
		_safePuzzle = safe;
	}

	/// <summary>
	/// The string value the button is representing.
	/// </summary>
	public string buttonString
	{
		get
		{
			switch(_button)
			{
			case Button.Button_0: return "0";
			case Button.Button_1: return "1";
			case Button.Button_2: return "2";
			case Button.Button_3: return "3";
			case Button.Button_4: return "4";
			case Button.Button_5: return "5";
			case Button.Button_6: return "6";
			case Button.Button_7: return "7";
			case Button.Button_8: return "8";
			case Button.Button_9: return "9";
			case Button.OK: return "Ok";
			}

			// Reset and any value not listed fall through to "Reset".
			return "Reset";
		}
	}

	/// <summary>
	/// Determines if this button is the reset button type.
	/// </summary>
	public bool isReset
	{
		get { return _button == Button.Reset; }
	}

	/// <summary>
	/// Determines if this button is the ok button type.
	/// </summary>
	public bool isOk
	{
		get { return _button == Button.OK; }
	}
	#endregion

	#region MonoBehaviour Methods

	private void Awake()
	{
		_transform = transform;
		_original_position = _transform.localPosition;
	}
	#endregion

	private IEnumerator HandlePress()
	{
		// Moves the button back along local Z by the offset, then restores the position cached in
		// Awake after the press length.
		_transform.localPosition += (Vector3.forward * -_pressOffset);
		yield return new WaitForSeconds(_pressLength);
		_transform.localPosition = _original_position;

		yield return null;
	}

	/// <summary>
	/// Perform a press action.
	/// </summary>
	public void DoPress()
	{
		//Do the action.
		_safePuzzle.HandleButton(_button);

		StartCoroutine(HandlePress());
	}
}
