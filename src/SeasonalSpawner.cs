/*
 * Spawns prefab copies at start when Seasonal.IsSeason reports the configured holiday, and again
 * whenever DoSpawn is run from the context menu. With no locations, one random prefab is placed
 * under this object. Otherwise random locations are drawn without repeats, up to _spawnCount of
 * them. In OneOfEach mode the prefabs are also drawn without repeats. Each copy is parented to its
 * location.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeasonalSpawner : MonoBehaviour {

	public enum PrefabSelectionMode {
		RandomSelection,
		OneOfEach,
	}

	[SerializeField] private PrefabSelectionMode _selectionMode = default(PrefabSelectionMode);
	[SerializeField] private GameObject[] _prefabs = default(GameObject[]);
	[SerializeField] private Transform[] _locations = default(Transform[]);
	[SerializeField] private SeasonHoliday _seasonHoliday = SeasonHoliday.Christmas;
	[SerializeField] private int _spawnCount = 1;

	public Transform[] locations {
		get { return _locations; }
		set { _locations = value; }
	}

	// Use this for initialization
	void Start () {
		if( _prefabs.Length > 0 && Seasonal.IsSeason(_seasonHoliday) ) {
			DoSpawn();
		}
	}
	
	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
	/// Length-1.
	/// </summary>
	GameObject GetPrefab() {
		if( _prefabs.Length == 1 ) {
			return _prefabs[0];
		}
		return _prefabs[Random.Range(0, _prefabs.Length)];
	}

	/// <summary>
	/// The location is moved under its placement target before spawning, so the copy parented to it
	/// ends up under that target as well.
	/// </summary>
	void CreateObject(GameObject prefab, Transform location) {
		if( location.GetComponent<PlacementLocation>() ) {
			var target = location.GetComponent<PlacementLocation>();
			if( target.parentTarget ) {
				location.parent = target.parentTarget;
			}
		}
		var spawned = Instantiate(prefab, location.position, location.rotation) as GameObject;
		spawned.transform.parent = location;
	}

	[ContextMenu("Spawn")]
	public void DoSpawn() {
		if( _prefabs.Length == 0 ) { return; }
		switch( _selectionMode ) {
		case PrefabSelectionMode.OneOfEach:
			if( _locations.Length == 0 ) {
				CreateObject(GetPrefab(), this.transform);
			} else {
				List<GameObject> prefabs = new List<GameObject>(_prefabs);
				List<Transform> locations = new List<Transform>(_locations);
				// The loop stops at whichever runs out first: locations, _spawnCount or unused
				// prefabs. For example, 4 locations, _spawnCount 3 and 2 prefabs give 2 spawns.
				for( int i = 0; i < _locations.Length && i < _spawnCount && prefabs.Count > 0; ++i ) {
					Transform location = locations[Random.Range(0, locations.Count)];
					GameObject randomObject = prefabs[Random.Range(0, prefabs.Count)];
					Debug.Log(randomObject.name);
					CreateObject(randomObject, location);
					// The picks are removed from the working copies so they are not drawn again,
					// while the serialized arrays stay as they are.
					prefabs.Remove(randomObject);
					locations.Remove(location);
				}
			}
			break;
		case PrefabSelectionMode.RandomSelection:
			if( _locations.Length == 0 ) {
				CreateObject(GetPrefab(), this.transform);
			} else {
				List<Transform> locations = new List<Transform>(_locations);
				// Prefabs may repeat here, so this gives min(location count, _spawnCount) spawns.
				for( int i = 0; i < _locations.Length && i < _spawnCount; ++i ) {
					Transform location = locations[Random.Range(0, locations.Count)];
					CreateObject(GetPrefab(), location);
					locations.Remove(location);
				}
			}
			break;
		}
	}

}
