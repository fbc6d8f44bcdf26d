using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A* search over an IAIGraph: the cheapest route by edge cost, led by the straight-line distance to
/// the target. That distance is scaled by the lowest cost per unit of length among the edges, so the
/// estimate never exceeds the cost still to pay and the route found is the cheapest one.
/// </summary>
public class AStarAlgorithm : IAIAlgorithm {
	private IAIGraph _graph;
	private Dictionary<AINode, int> _nodeIndices;
	private float[] _costToNode;
	private AIEdge[] _cameBy;
	private bool[] _opened;
	private bool[] _closed;
	private List<int> _open = new List<int>();

	public AStarAlgorithm (IAIGraph graph) {
		_graph = graph;
		Refresh();
	}

	public void Refresh () {
		int count = _graph.NodeCount;
		_costToNode = new float[count];
		_cameBy = new AIEdge[count];
		_opened = new bool[count];
		_closed = new bool[count];
		_nodeIndices = _graph.CreateNodeIndexList();
	}

	/// <summary>
	/// Fills path start first. Endpoints not in the graph are replaced by the nearest graph node. When
	/// the target can't be reached, path is left empty and false is returned.
	/// </summary>
	public bool GetPath (AINode start, AINode target, ref AIPath path) {
		path.Clear();
		if (!Resolve(ref start) || !Resolve(ref target)) {
			return false;
		}
		if (start == target) {
			path.Add(start);
			return true;
		}
		if (!Search(start, target)) {
			return false;
		}
		AINode node = target;
		path.Add(node);
		while (node != start) {
			node = _cameBy[_nodeIndices[node]].NextFrom(node);
			path.Add(node);
		}
		path.Reverse();
		return true;
	}

	/// <summary>
	/// The first part of the cheapest route: at most length + 1 steps from the start, as Dijkstra's
	/// limited search gives.
	/// </summary>
	public bool GetPath (AINode start, AINode target, int length, ref AIPath path) {
		if (!GetPath(start, target, ref path)) {
			return false;
		}
		int keep = Mathf.Max(1, length + 2);
		if (path.Count > keep) {
			path.RemoveRange(keep, path.Count - keep);
		}
		return true;
	}

	private bool Resolve (ref AINode node) {
		if (node != null && !_graph.Contains(node)) {
			node = _graph.GetNearest(node.position);
		}
		return node != null;
	}

	private bool Search (AINode start, AINode target) {
		// Nodes attached since the last refresh get their slots.
		if (_graph.NodeCount != _costToNode.Length) {
			Refresh();
		}
		for (int i = 0; i < _costToNode.Length; i++) {
			_cameBy[i] = null;
			_opened[i] = false;
			_closed[i] = false;
		}
		_open.Clear();

		float perLength = CostPerLength();
		Vector3 goal = target.position;
		int first = _nodeIndices[start];
		_costToNode[first] = 0f;
		_opened[first] = true;
		_open.Add(first);

		while (_open.Count > 0) {
			// Take the open node with the lowest cost so far plus estimate.
			int best = 0;
			float bestScore = float.MaxValue;
			for (int i = 0; i < _open.Count; i++) {
				int index = _open[i];
				float score = _costToNode[index] + perLength * Vector3.Distance(_graph.GetNode(index).position, goal);
				if (score < bestScore) {
					bestScore = score;
					best = i;
				}
			}
			int current = _open[best];
			_open.RemoveAt(best);
			AINode node = _graph.GetNode(current);
			if (node == target) {
				return true;
			}
			_closed[current] = true;

			for (int i = 0; i < node.EdgeCount; i++) {
				AIEdge edge = node.GetEdge(i);
				AINode next = edge.NextFrom(node);
				int nextIndex;
				if (next == null || !_nodeIndices.TryGetValue(next, out nextIndex) || _closed[nextIndex]) {
					continue;
				}
				float cost = _costToNode[current] + edge.Cost;
				if (!_opened[nextIndex]) {
					_opened[nextIndex] = true;
					_open.Add(nextIndex);
				} else if (cost >= _costToNode[nextIndex]) {
					continue;
				}
				_costToNode[nextIndex] = cost;
				_cameBy[nextIndex] = edge;
			}
		}
		return false;
	}

	/// <summary>
	/// The lowest edge cost per unit of edge length in the graph (zero when an edge costs nothing).
	/// </summary>
	private float CostPerLength () {
		float lowest = float.MaxValue;
		for (int i = 0; i < _graph.NodeCount; i++) {
			AINode node = _graph.GetNode(i);
			if (node == null) {
				continue;
			}
			for (int j = 0; j < node.EdgeCount; j++) {
				AIEdge edge = node.GetEdge(j);
				if (edge.Node1 == null || edge.Node2 == null) {
					continue;
				}
				if (edge.Cost <= 0f) {
					return 0f;
				}
				float length = edge.Length;
				if (length > 0f) {
					lowest = Mathf.Min(lowest, edge.Cost / length);
				}
			}
		}
		return lowest == float.MaxValue ? 0f : lowest;
	}
}
