using UnityEngine;

public delegate void BreakHandler(Breakable breakable);

/// <summary>
/// An object that breaks when it hits something at _breakSpeed or faster (a thrown or dropped
/// bottle): it leaves its broken prefab in its place, raises OnBreak and is destroyed.
/// </summary>
public class Breakable : MonoBehaviour
{
	[SerializeField] private float _breakSpeed = 4.0f;
	[SerializeField] private GameObject _brokenPrefab;

	private bool _isBroken = false;

	public event BreakHandler OnBreak;

	void OnCollisionEnter(Collision collision)
	{
		if(collision.relativeVelocity.magnitude >= _breakSpeed)
			DoBreak();
	}

	[ContextMenu("Break")]
	public void DoBreak()
	{
		if(_isBroken)
			return;
		_isBroken = true;
		if(_brokenPrefab)
			Instantiate(_brokenPrefab, transform.position, transform.rotation);
		if(OnBreak != null)
			OnBreak(this);
		Destroy(gameObject);
	}
}
