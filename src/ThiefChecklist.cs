/*
 * Tracks a set of target items to steal, showing each one's name on a text mesh or UI text and
 * striking it out once it is taken. Awake can fill the list with random identities first. It then
 * builds a table from each identity to its first slot and counts the distinct identities.
 * HasFound, CanTake and DoStrikeOut all look items up through that table. DoStrikeOut marks the
 * item through HandleStrikeout, reports the steal to Achievements and lowers the remaining count.
 * The mode property switches between two display objects.
 */
using UnityEngine;

using System.Collections.Generic;

public class ThiefChecklist : MonoBehaviour
{
	[System.Serializable]
	public class TargetItem
	{
		public bool strikedOut;
		public TextMesh textMesh;
		public UnityEngine.UI.Text text;
		public UnityEngine.UI.Image strikeLine;
		public Stealable.Identity itemIdentity;
	}
	
	[SerializeField]
	ChecklistMode _mode;
	
	public ChecklistMode mode
	{
		get { return _mode; }
		set
		{
			// Setting the same mode again does nothing, so UpdateMode runs only on a real change;
			// Start applies the serialized value once.
			if (_mode == value)
				return;
			_mode = value;
			UpdateMode();
		}
	}
	
	void UpdateMode()
	{
		if (_mode == ChecklistMode.New)
		{
			_newMode.SetActive(true);
			_oldMode.SetActive(false);
		}
		else
		{
			_newMode.SetActive(false);
			_oldMode.SetActive(true);
		}
	}
	
	[SerializeField]
	GameObject _newMode;
	[SerializeField]
	GameObject _oldMode;
	
	[SerializeField]
	bool _randomize;
	
	[SerializeField]
	float _strikeOffset = 0.02f;
	
	[SerializeField]
	GameObject[] _strikePrefabs;
	[SerializeField]
	Sprite[] _strikeSprites;
	[SerializeField]
	TargetItem[] _targetItems;
	
	int _itemsRemaining;
	public int itemsRemaining { get { return _itemsRemaining; } }
	public int totalItems { get { return _targetItems == null ? 0 : _targetItems.Length; } }
	
	/// <summary>
	/// Maps each identity to the index of its first slot in _targetItems.
	/// </summary>
	Dictionary<Stealable.Identity, int> _identityTable = new Dictionary<Stealable.Identity, int>();
	
	bool HasTargetItem(Stealable.Identity identity)
	{
		foreach (var targetItem in _targetItems)
		{
			if (targetItem.itemIdentity == identity)
				return true;
		}
		return false;
	}
	
	public void GenerateRandomList()
	{	
		List<Stealable.Identity> stealables = Stealable.GetListOfStealables(true /* withSoulJar */);
		
		// Every slot but the last gets a distinct random identity, because each pick is removed
		// from the pool; with 5 slots, slots 0 to 3 are random.
		for (int i = 0; i < _targetItems.Length - 1; i++)
		{
			var iden = stealables[UnityEngine.Random.Range(0, stealables.Count)];
			_targetItems[i].itemIdentity = iden;
			stealables.Remove(iden);
		}

		// On Halloween, if the soul jar was not drawn, Range(0, 3) yields 0, 1 or 2, giving a
		// one-in-three chance that it overwrites the second-to-last slot.
		if (Seasonal.isHalloween && !HasTargetItem(Stealable.Identity.SoulInAJar) && UnityEngine.Random.Range(0, 3) == 0)
		{
			_targetItems[_targetItems.Length - 2].itemIdentity = Stealable.Identity.SoulInAJar;
		}

		_targetItems[_targetItems.Length - 1].itemIdentity = Stealable.Identity.Goldbar;
	}
	
	// Use this for initialization
	void Awake ()
	{
		if (_randomize)
		{
			GenerateRandomList();
		}
	
		// Runs after randomizing so that labels and lookups use the final identities.
		GenerateTargetTable();
	}
	
	void Start()
	{
		UpdateMode();
	}
	
	void GenerateTargetTable()
	{	
		_itemsRemaining = 0;
		_identityTable.Clear();
		
		for (int i = 0; i < _targetItems.Length; i++)
		{
			var targetItem = _targetItems[i];
			
			// Later slots with a repeated identity are neither labeled nor counted, so
			// itemsRemaining counts distinct identities.
			if (_identityTable.ContainsKey(targetItem.itemIdentity))
				continue;
			
			string nicename = Stealable.GetNicename(targetItem.itemIdentity);
			
			if (targetItem.textMesh)
				targetItem.textMesh.text = nicename;
			if (targetItem.text)
				targetItem.text.text = nicename;
			
			if (targetItem.strikeLine)
				targetItem.strikeLine.enabled = false;
			
			_identityTable.Add(targetItem.itemIdentity, i);
			_itemsRemaining++;
		}
	}
	
	[ContextMenu("Test Strikeout")]
	public void TestStrikeout()
	{
		// Strikes a random slot without touching itemsRemaining or achievements.
		HandleStrikeout(_targetItems[Random.Range(0, _targetItems.Length)]);
	}
	
	public bool HasFound(Stealable.Identity itemIdentity)
	{
		if (!_identityTable.ContainsKey(itemIdentity))
			return false;
		return _targetItems[_identityTable[itemIdentity]].strikedOut;
	}
	
	public bool CanTake(Stealable.Identity itemIdentity)
	{
		if (!_identityTable.ContainsKey(itemIdentity))
			return false;
		return !_targetItems[_identityTable[itemIdentity]].strikedOut;
	}
	
	public bool DoStrikeOut(Stealable.Identity itemIdentity)
	{
		if (!_identityTable.ContainsKey(itemIdentity))
			return false;
		
		if (HandleStrikeout(_targetItems[_identityTable[itemIdentity]]))
		{
			Achievements.DoSteal(itemIdentity);

			// itemsRemaining equals the array length only before the first strike and only when no
			// identities repeat, so the award needs the gold bar to be stolen first.
			if (!Achievements.HasAchieved(Achievements.Identity.SafetyFirst) &&
				_itemsRemaining == _targetItems.Length &&
			    itemIdentity == Stealable.Identity.Goldbar)
			{
				Achievements.DoAchieve(Achievements.Identity.SafetyFirst);
			}

			_itemsRemaining--;
			// Keeps the count from going below zero.
			if (_itemsRemaining < 0)
				_itemsRemaining = 0;
			
			return true;
		}
		else
			return false;
	}
	
	bool HandleStrikeout(TargetItem targetItem)
	{
		// An item that is already struck returns false, so DoStrikeOut never reports it or
		// decrements for it twice.
		if (targetItem.strikedOut)
			return false;
		
		targetItem.strikedOut = true;
		
		GameObject go = targetItem.textMesh.gameObject;
		Transform t = go.transform;
		var strike = Instantiate(_strikePrefabs[Random.Range(0, _strikePrefabs.Length)], t.position, t.rotation) as GameObject;
		strike.transform.parent = t;
		// Moves the strike by -_strikeOffset (0.02 by default) on local z relative to the text.
		strike.transform.localPosition = new Vector3(0f, 0f, -_strikeOffset);

		if (targetItem.strikeLine)
		{
			var strikeSprite = _strikeSprites[UnityEngine.Random.Range(0, _strikeSprites.Length)];
			targetItem.strikeLine.sprite = strikeSprite;
			targetItem.strikeLine.enabled = true;
			var sizeDelta = targetItem.strikeLine.rectTransform.sizeDelta;
			// A negative x in sizeDelta shrinks the line by 10 to 13 units against its anchors, so
			// each strike has a slightly different length.
			targetItem.strikeLine.rectTransform.sizeDelta = new Vector2(-(10f + UnityEngine.Random.Range(0f, 3f)), sizeDelta.y);
		}
		
		return true;
	}
}
