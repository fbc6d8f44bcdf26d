using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Raised with the safe puzzle that changed.
/// </summary>
public delegate void SafeCallback(SafePuzzle puzzle);

public class SafePuzzle : MonoBehaviour 
{
	public enum InternalState
	{
		Valid,
		Error,
	}

	public event SafeCallback OnUnlock;

	#region Fields
	private Door _door;

	[SerializeField]
	private SafeCombination _combination;

	[SerializeField]
	private SilentAlarm _alarmSystem;

	[SerializeField]
	private bool _triggerAlarm = false;

	[SerializeField]
	private AudioSource _buttonSound = null;

	[SerializeField]
	private AudioSource _successSound = null;

	[SerializeField]
	private AudioSource _errorSound = null;

	[SerializeField]
	private TextMesh _combinationDisplay = null;

	[SerializeField]
	private bool _resetAfterError = false;

	[SerializeField]
	private int _maxErrors = 1;

	//Sentenal values.
	private bool _valid = true;
	private bool _error = false;

	//Unlocks the box.
	private bool _unlocked = false;

	private int _errorCount = 0; //How many times did you fuck up.
	private int _currentIndex = 0; //What are we on again?
	#endregion

	#region Properties

	/// <summary>
	/// Gets a value indicating whether this <see cref="SafePuzzle"/> is unlocked.
	/// </summary>
	/// <value><c>true</c> if is unlocked; otherwise, <c>false</c>.</value>
	public bool isUnlocked
	{
		get { return _unlocked; }
	}
	#endregion

	#region MonoBehaviour Methods

	private void Awake()
	{
		//We give ownership of these buttons to the body.
		var buttons = GetComponentsInChildren<SafeButton>();
		for(int i = 0; i < buttons.Length; ++i)
			buttons[i].SetSafePuzzle(this);
		_door = GetComponentInChildren<Door>();
		// Requires a Door among the children; the door stays locked until the full code is
		// accepted.
		_door.isLocked = true;
		_combinationDisplay.text = "****";
	}
	#endregion

	#region Handle Methods
	/// <summary>
	/// Handles the digit buttons 0-9.
	/// </summary>
	/// <param name="button">Button.</param>
	public void DoDigit(SafeButton.Button button)
	{
		// A fifth digit counts as an error rather than being ignored.
		if(_currentIndex == 4)
		{
			DisplayError();
			return;
		}

		if(_buttonSound)
			_buttonSound.Play();

		// A wrong digit is recorded but not revealed until OK, so the player cannot tell which
		// digit failed.
		if(!_combination.IsValid(_currentIndex, (int)button))
			_valid = false;

		//Set the value to the display.
		char[] chars = _combinationDisplay.text.ToCharArray();
		// Writes over the asterisk at this position, e.g. "****" after pressing 2 becomes "2***".
		// This needs the display to hold four characters, which DisplayError's "ERROR" does.
		chars[_currentIndex] = ((int)button).ToString()[0];
		_combinationDisplay.text = new string(chars);

		//Increment index.
		_currentIndex++;
	}

	/// <summary>
	/// Handles the ok button.
	/// </summary>
	public void DoOK()
	{
		// OK needs exactly four digits, all matching.
		if(!_valid || _currentIndex < 4)
		{
			DisplayError();
			return;
		}

		//Success.
		if(_triggerAlarm && _alarmSystem && !_alarmSystem.isDisabled)
			_alarmSystem.DoActivate();

		_door.isLocked = false;
		_unlocked = true;
		_combinationDisplay.text = "OPEN";
		if(OnUnlock != null)
			OnUnlock(this);

		_successSound.Play();
	}

	private void DisplayError()
	{
		if(_errorSound)
			_errorSound.Play();

		_combinationDisplay.text = "ERROR";
		_errorCount++;
		_error = true;


		// The alarm fires once the error count reaches the maximum; the count is never reset, so
		// later errors fire it again.
		if(_errorCount >= _maxErrors && _triggerAlarm && _alarmSystem && !_alarmSystem.isDisabled)
			_alarmSystem.DoActivate();
	}

	/// <summary>
	/// Handles the reset button.
	/// </summary>
	public void DoReset()
	{
		_currentIndex = 0;
		_valid = true;
		_error = false; //This resets the error message.
		if(_buttonSound)
			_buttonSound.Play();
		_combinationDisplay.text = "****";
	}

	/// <summary>
	/// Handles the button.
	/// </summary>
	/// <param name="button">Button.</param>
	public void HandleButton(SafeButton.Button button)
	{
		// Once unlocked every button is ignored.
		if(!_door.isLocked)
			return;

		// Clears the "ERROR" text before handling this press, so a digit can be written into
		// "****" again.
		if(_resetAfterError && _error)
			DoReset();

		switch(button)
		{
		case SafeButton.Button.OK:
			{
				DoOK();
			}break;

		case SafeButton.Button.Reset:
			{
				DoReset();
			}break;

		default:
			{
				DoDigit(button);
			}break;
		}
	}
	#endregion
}
