using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Caps how many enemies attack at once; the rest wait in a queue, up to maxAIQueue, until an
/// attacker leaves.
/// </summary>
public abstract class AIRegulator : MonoBehaviour {
	public class ControllerInfo {
		public AIController controller;
		public float distance;

		public ControllerInfo(AIController con, float dist) {
			controller = con;
			distance = dist;
		}
	}

	public enum Ordering {
		FirstInFirst,
		LastInFirst,
		Randomised,
	}

	public enum ActiveConditions {
		Closest,
		Turn,
	}

	#region Variables
	[SerializeField]
	private int _maxAIQueue = 12;

	[SerializeField]
	private int _maxActive = 4;

	[SerializeField]
	private float _waitingDistance = 4f;

	[SerializeField]
	private float _minimumAttackDistance = 0.5f;

	[SerializeField]
	private Ordering _ordering;

	[SerializeField]
	private ActiveConditions _condition;

	[SerializeField]
	private float _updateFrequency = 0.5f;

	private float _lastUpdate;
	private int _currentAICount = 0;
	private int _totalAICount = 0;

	private List<AIController> _queue;
	private List<AIController> _active;
	#endregion

	private Transform _transform;

	#region Properties
	public float waitingDistance {
		get { return _waitingDistance; }
	}

	public float minimumAttackDistance {
		get { return _minimumAttackDistance; }
	}

	public Vector3 GetWaitingPosition(Vector3 position) {
		// Point on the line from this regulator toward position, waitingDistance away; position
		// equal to the centre gives the centre itself, as the zero vector normalizes to zero.
		return (position - this.position).normalized * _waitingDistance + this.position;
	}

	public Vector3 GetMinimumPosition(Vector3 position) {
		return (position - this.position).normalized * _minimumAttackDistance + this.position;
	}
	#endregion

	#region Unity Hooks
	void Awake () {
		if(_maxAIQueue <= 0) {
			throw new System.ArgumentException("Max Queue size has be be at least one!");
		}
		if (_maxActive <= 0) {
			throw new System.ArgumentException("Max Attackers has to be greater then zero!");
		}

		// Total capacity, e.g. 12 queued plus 4 active allows 16 registrations.
		_totalAICount = _maxAIQueue + _maxActive;

		_queue = new List<AIController>(_maxAIQueue);
		_active = new List<AIController>(_maxActive);
		_transform = transform;
	}

	void OnLevelWasLoaded() {
		Debug.Log("Clear Regulator on Level Loaded");
		_queue.Clear();
		_active.Clear();
		_currentAICount = 0;
	}

	public Vector3 position {
		get { return _transform.position; }
	}

	public bool CanAttack {
		get { return _active.Count < _maxActive; }
	}

	/// <summary>
	/// Registers the enemy to the Manager.
	/// </summary>
	/// <param name="controller">Ai Script to Register.</param>
	/// <returns>True if enemy could be added to the group. False if not.</returns>
	public bool Register(AIController controller) {
		// Check that we're not over our total limit
		if(_currentAICount >= _totalAICount) {
			return false;
		}

		// Check it doesn't already exist somewhere
		if(_queue.Contains(controller) || _active.Contains(controller)) {
			// Duplicates report success without being counted twice.
			return true;
		}

		// Add to add up of either the queue or the enemy group
		if(_active.Count < _maxActive) {
			_active.Add(controller);
		} else {
			_queue.Add(controller);
		}

		// Update the current total
		_currentAICount++;
		return true;
	}

	/// <summary>
	/// Determines whether is active the specified controller is currently Active (Group)
	/// </summary>
	/// <returns><c>true</c> if is active the specified controller; otherwise, <c>false</c>.</returns>
	/// <param name="controller">Controller.</param>
	public bool IsActive(AIController controller) {
		return _active.Contains(controller);
	}

	/// <summary>
	/// Makes From the queue a new active enemy.
	/// </summary>
	private void MakeNewActive() {
		// Callers must make sure the queue holds at least one entry.
		AIController con;
		switch (_ordering) {
			case Ordering.FirstInFirst: {
					con = _queue[0];
					_queue.RemoveAt(0);
					break;
				}
			case Ordering.LastInFirst: {
					con = _queue[_queue.Count - 1];
					_queue.RemoveAt(_queue.Count - 1);
					break;
				}
			case Ordering.Randomised: {
					int rand = UnityEngine.Random.Range(0, _queue.Count);
					con = _queue[rand];
					_queue.RemoveAt(rand);
					break;
				}
			default: return;
		}

		_active.Add(con);
	}

	/// <summary>
	/// Unregisters the enemy from the regulator.
	/// </summary>
	/// <param name="controller">Controller to unregister.</param>
	/// <returns>If enemy was part of the regulator it returns True. If not it returns False.</returns>
	public bool Unregister(AIController controller) {
		bool result = true;
		// Find it and remove it, should be in one list only
		if(_active.Contains(controller)) {
			_active.Remove(controller);
		} else if(_queue.Contains(controller)) {
			_queue.Remove(controller);
		} else {
			result = false;
		}

		//if we've successfully removed it, then decrement the total count
		if(result) {
			_currentAICount--;
		}

		// And as we have removed someone from the group we can let another enemy  in.
		if(result && _queue.Count > 0 && _active.Count < _maxActive) {
			MakeNewActive();
		}

		// If we need to sort them after removal then do so
		if(_condition == ActiveConditions.Closest) {
			SortByClosest();
		}
		return result;
	}
	#endregion

	/// <summary>
	/// Sorts the enemy by closest distance to open up space for more attackers.
	/// </summary>
	private void SortByClosest() {
		// With no more enemies than active slots everyone is already active, so ordering changes
		// nothing.
		if(_currentAICount <= _maxActive) {
			// No point sorting if we don't have too many
			return;
		}

		// Build a fresh list of ACs with their distances
		ControllerInfo[] cons = new ControllerInfo[_currentAICount];
		int k = 0;
		Vector3 p1 = _transform.position, p2;
		float dist;
		for(int i=0;i<_queue.Count;i++) {
			if(!_queue[i]) {
				continue;
			}
			p2 = _queue[i].transform.position;
			dist = Vector3.Distance(p1, p2);
			cons[k++] = new ControllerInfo(_queue[i], dist);
		}

		for (int i = 0; i < _active.Count; i++) {
			// Destroyed controllers compare as null in Unity and are dropped here, leaving gaps at
			// the end of the array.
			if(!_active[i]) {
				continue;
			}
			p2 = _active[i].transform.position;
			dist = Vector3.Distance(p1, p2);
			cons[k++] = new ControllerInfo(_active[i], dist);
		}

		// Don't hate - just basic bubble sorting too be precise
		ControllerInfo a;
		ControllerInfo b;
		// Only the k filled entries are sorted; swapping fields keeps the array slots while
		// reordering their contents.
		for(int i=0;i<k;i++) {
			a = cons[i];
			for(int j=i+1;j<k;j++) {
				b = cons[j];
				if(b.distance < a.distance) {
					AIController tc = a.controller;
					float td = a.distance;
					a.controller = b.controller;
					a.distance = b.distance;
					b.controller = tc;
					b.distance = td;
				}
			}
		}

		// Now transfer it back into the attackers and the enemy
		_active.Clear();
		_queue.Clear();
		for(int i=0;i<_currentAICount;i++) {
			a = cons[i];
			if(a == null) {
				continue;
			}
			// The closest maxActive become attackers and the rest are queued nearest first.
			if(i < _maxActive) {
				_active.Add(a.controller);
			} else if(i < _currentAICount) {
				_queue.Add(a.controller);
			}
			a.controller = null; // clear for GC
		}
		_currentAICount = _active.Count + _queue.Count; // recount after skipping destroyed controllers

		// clear it all for GC
		cons = null;
		a = null;
		b = null;
	}

	void LateUpdate() {
		// Make we're happy that we should update
		float t = Time.time;
		// Sorting runs at most once per updateFrequency seconds.
		if(t <= _lastUpdate + _updateFrequency) {
			return;
		}

		// Otherwise we can begin to shuffle our enemies around.
		switch(_condition) {
			case ActiveConditions.Closest: {
					SortByClosest();
					break;
				}
			default: break;
		}

		// Done
		_lastUpdate = Time.time;
	}

	void OnDrawGizmos() {
		Color cache = Gizmos.color;
		Gizmos.color = Color.cyan;
		AIHelper.DrawGizmoCircleY(transform.position, _waitingDistance, 16);
		Gizmos.color = Color.red;
		AIHelper.DrawGizmoCircleY(transform.position, _minimumAttackDistance, 16);
		Gizmos.color = cache;
	}
}
