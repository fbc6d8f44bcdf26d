/*
 * Holds the safe's four-digit code, optionally rerolls it, and shows it on the display that the
 * checklist mode selects; IsValid checks one digit at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class SafeCombination : MonoBehaviour 
{
	#region Fields
	[SerializeField]
	private bool _randomize = false;

	[Header("Old Version")]
	[SerializeField]
	private GameObject _oldObject = null;

	[SerializeField]
	private TextMesh _textMesh = null;

	[Header("New Version")]
	[SerializeField]
	private GameObject _newObject = null;

	[SerializeField]
	private Text _text = null;


	/// <summary>
	/// The 4 number combination.
	/// </summary>
	[SerializeField]
	private int _combination = 2569;
	#endregion

	#region Properties
	public string combinationString
	{
		get { return _combination.ToString(); }
	}

	public bool IsValid(int index, int value)
	{
		string s = combinationString;
		// Compares by position in the decimal string: with 2569, index 1 and value 5 gives true;
		// an out-of-range index gives false.
		if(index < 0 || index >= s.Length)
			return false;

		//Get the character index.
		return (int)char.GetNumericValue(s[index]) == value;
	}
	#endregion

	private void Start()
	{
		// OnEnable repeats this choice, so a changed mode takes effect when the object is next
		// enabled.
		if(Options.checklistMode == ChecklistMode.Old)
		{
			if(_oldObject)
				_oldObject.SetActive(true);
			if(_newObject)
				_newObject.SetActive(false);
		}
		else
		{
			if(_oldObject)
				_oldObject.SetActive(false);
			if(_newObject)
				_newObject.SetActive(true);
		}

		DoRandomize();
	}

	private void OnEnable()
	{
		if(Options.checklistMode == ChecklistMode.Old)
		{
			if(_oldObject)
				_oldObject.SetActive(true);
			if(_newObject)
				_newObject.SetActive(false);
		}
		else
		{
			if(_oldObject)
				_oldObject.SetActive(false);
			if(_newObject)
				_newObject.SetActive(true);
		}
	}

	[ContextMenu("Randomize")]
	public void DoRandomize()
	{
		if(_randomize)
		{
			// The integer Random.Range excludes its upper bound, giving 1000 to 9998, always four
			// digits.
			_combination = Random.Range(1000, 9999);
		}

		string theNumber = _combination.ToString();
		_textMesh.text = theNumber;
		if(_text)
			_text.text = theNumber;
	}
}
