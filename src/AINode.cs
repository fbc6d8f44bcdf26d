using System.Collections.Generic;
using UnityEngine;

/* Node interface */
public interface IAINode : IAITransform {
	/// <summary>
	/// Makes an edge that links fromNode to toNode.
	/// </summary>
	AIEdge CreateEdge(AINode fromNode, AINode toNode);
}
/// <summary>
/// Anything with a world position the AI can use.
/// </summary>
public interface IAITransform {
	Vector3 position { get; }
}

/// <summary>
/// One vertex of a navigation graph, placed in the scene. Its edges are the runtime adjacency that
/// the graph registers in Awake and that the path searches walk.
/// </summary>
public class AINode : MonoBehaviour, IAINode {
	private List<AIEdge> _edges = new List<AIEdge>();

	public Vector3 position {
		get {
			return transform.position;
		}
	}

	public int EdgeCount {
		get {
			return _edges.Count;
		}
	}

	public AIEdge GetEdge (int index) {
		return _edges[index];
	}

	/// <summary>
	/// Adds an edge to this node's adjacency; an edge already held is not added twice.
	/// </summary>
	public void AddEdge (AIEdge edge) {
		if (!_edges.Contains(edge)) {
			_edges.Add(edge);
		}
	}

	/// <summary>
	/// Drops one edge from this node's adjacency.
	/// </summary>
	public void RemoveEdge (AIEdge edge) {
		_edges.Remove(edge);
	}

	/// <summary>
	/// Drops this node's own edges; the nodes at their other ends keep theirs.
	/// </summary>
	public void ClearEdges () {
		_edges.Clear();
	}

	/// <summary>
	/// Links this node to another with a new edge held by both nodes. Returns null when the link
	/// can't be made: no other node, the node itself, or a link that already exists.
	/// </summary>
	public AIEdge Connect (AINode other) {
		if (other == null || other == this) {
			return null;
		}
		foreach (AIEdge edge in _edges) {
			if (edge.HasNode(other)) {
				return null;
			}
		}
		AIEdge created = CreateEdge(this, other);
		AddEdge(created);
		other.AddEdge(created);
		return created;
	}

	public AIEdge CreateEdge (AINode fromNode, AINode toNode) {
		return new AIEdge(fromNode, toNode);
	}
}
