using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This version of Priority queue uses indices in the graph instead of nodes
/// </summary>
public class DIndexPriorityQueue : IIndexPriorityQueue {
	private float[] _keys;
	private List<int> _data;
	
	public DIndexPriorityQueue( float[] keys ) {
		_keys = keys;
		_data = new List<int>(keys.Length);
	}
	
	public void Insert( int value ) {
		_data.Add(value);
		ReorderUp();
	}
	
	public void Clear() {
		_data.Clear();
	}
	
	/// <summary>
	/// Pops the lowest key in the priority queue
	/// </summary>
	public int Pop() {
		// Throws on an empty list; callers check IsEmpty first.
		int node = _data[0];
		if(_data.Count == 1) {
			_data.Clear();
		} else {
			// Moves the last entry to the front and removes the tail, so the removal never shifts
			// the whole list. ReorderDown then restores the order.
			_data[0] = _data[_data.Count - 1];
			_data.RemoveAt(_data.Count - 1);
			ReorderDown();
		}
		return node;
	}
	
	/// <summary>
	/// PushUp
	/// </summary>
	public void ReorderUp() {
		// Moves a newly appended entry forward until the key before it is no larger.
		for(int i = _data.Count - 1; i > 0; i--) {
			if( _keys[_data[i]] < _keys[_data[i - 1]] ) {
				// Swap Indices
				int temp = _data[i];
				_data[i] = _data[i - 1];
				_data[i - 1] = temp;
			}
			// Early exit if no swap is necessary
			else 
				return;
		}
	}

	/// <summary>
	/// PushDown
	/// </summary>
	public void ReorderDown() {
		for(int i = 0; i < (_data.Count - 1); i++) {
			if( _keys[_data[i]] > _keys[_data[i + 1]] ) {
				// Swap Indices
				int temp = _data[i];
				_data[i] = _data[i + 1];
				_data[i + 1] = temp;
			}
			// Early exit if no swap is necessary
			else 
				return;
		}
	}
	
	public bool IsEmpty {
		get {
			return _data.Count == 0;
		}
	}
}
