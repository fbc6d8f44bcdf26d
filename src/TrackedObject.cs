/*
 * Stores the tag of whatever last touched this object. The property and SetContactBy both write
 * the same field.
 */
using UnityEngine;

public class TrackedObject : MonoBehaviour
{
	[SerializeField]
	private string _lastContactedBy;
	
	public string lastContactedBy
	{
		get { return _lastContactedBy; }
		set { _lastContactedBy = value; }
	}
	
	public void SetContactBy(string tag)
	{
		_lastContactedBy = tag;
	}
}
