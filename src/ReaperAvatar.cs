/*
 * At Start, spawns the scythe prefab at the attach point's position and rotation and parents it
 * there, unless either reference is unassigned.
 */
using UnityEngine;

public class ReaperAvatar : MonoBehaviour 
{
	[SerializeField]
	private GameObject _scythePrefab;

	[SerializeField]
	private Transform _scytheAttachPoint;

	private void Start()
	{
		if(_scythePrefab && _scytheAttachPoint)
		{
			GameObject scythe = Instantiate(_scythePrefab, _scytheAttachPoint.position, _scytheAttachPoint.rotation) as GameObject;
			scythe.transform.parent = _scytheAttachPoint;
		}
	}
}
