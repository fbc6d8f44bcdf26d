using UnityEngine;

[System.Serializable]
public class AIEdge {
	[SerializeField]
	private AINode _node1;
	[SerializeField]
	private AINode _node2;
	[SerializeField]
	private float _cost;

	public AIEdge (AINode node1, AINode node2) : this(node1, node2, 1.0f) {}

	/// <summary>
	/// The cost is stored as given; nothing here limits its range or sign.
	/// </summary>
	public AIEdge (AINode node1, AINode node2, float cost) {
		_node1 = node1;
		_node2 = node2;
		_cost = cost;
	}

	public AINode Node1 {
		get {
			return _node1;
		}
		set {
			_node1 = value;
		}
	}

	public AINode Node2 {
		get {
			return _node2;
		}
		set {
			_node2 = value;
		}
	}

	public float Cost {
		get {
			return _cost;
		}
		set {
			_cost = value;
		}
	}

	public bool IsNullEdge {
		get {
			// True only when both ends are null; an edge with one end missing is not a null edge.
			return _node1 == null && _node2 == null;
		}
	}

	/// <summary>
	/// Disposes of this instance. Use this to make sure references are
	/// cleaned up.
	/// </summary>
	public void Dispose () {
		// Dispose clears the fields but leaves the edge in any node or graph edge list that still
		// holds it.
		_node1 = null;
		_node2 = null;
		_cost = 0f;
	}

	/// <summary>
	/// Determines the AINode that follows the given node on this AIEdge.
	/// If the node isn't attached to this edge, then null is returned.
	/// </summary>
	/// <param name="node">A node to start from.</param>
	/// <returns></returns>
	public AINode NextFrom (AINode node) {
		// If both ends are the same node, this returns that node again.
		if (_node1 == node) {
			return _node2;
		}
		if (_node2 == node) {
			return _node1;
		}
		// When node is on neither end, callers get null and must check for it before using the
		// result.
		return null;
	}

	/// <summary>
	/// Evaluates if the given node is in this AIEdge.
	/// </summary>
	/// <param name="node"></param>
	/// <returns></returns>
	public bool HasNode (AINode node) {
		return _node1 == node || _node2 == node;
	}

	/// <summary>
	/// Gets the squared length of this AIEdge.
	/// </summary>
	/// <value>The length sqr.</value>
	public float lengthSqr {
		get {
			// Both properties throw if either end node is null, for example after Dispose.
			return (_node2.position - _node1.position).sqrMagnitude;
		}
	}

	/// <summary>
	/// Gets the length of this AIEdge.
	/// </summary>
	public float Length {
		get {
			return Vector3.Distance(_node1.position, _node2.position);
		}
	}
}
