/*
 * Spawns the thief prefab at this object's position and rotation, replacing any instance this
 * spawner created earlier.
 */
using UnityEngine;

public class ThiefSpawner : MonoBehaviour
{
	[SerializeField]
	private GameObject _thiefPrefab;
	
	private GameObject _thiefInstance;
	
	public void DoSpawn()
	{
		if(_thiefInstance)
		{
			Destroy(_thiefInstance);
			_thiefInstance = null;
		}
		
		Transform tf = transform;
		
		_thiefInstance = Instantiate(_thiefPrefab, tf.position, tf.rotation) as GameObject;
	}
}
