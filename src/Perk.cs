/*
 * Holds a serializable active flag for a perk, exposed through isActive.
 */
using UnityEngine;

[System.Serializable]
public class Perk {
    [SerializeField]
    private bool _active;
	
	public bool isActive {
		get { return _active; }
		set { _active = value; }
	}
}
