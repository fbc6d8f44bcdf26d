using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shortest-path search over an IAIGraph, working on node indices so that per-node state lives in
/// flat arrays sized to the graph's node count.
/// </summary>
public class Dijkstra : IAIAlgorithm {
	private IAIGraph _graph;
	/// <summary>
	/// Settled edge per node index: the edge that reached that node on its final shortest route.
	/// Null means the node was not settled.
	/// </summary>
	private AIEdge[] _SPT;
	/// <summary>
	/// Search frontier: the best edge found so far into each node index. Null means the node was
	/// never reached.
	/// </summary>
	private AIEdge[] _SF;
	/// <summary>
	/// Cost from the search start to each node index. The priority queue reads these same values as
	/// its keys.
	/// </summary>
	private float[] _costToNode;
	
	private Dictionary<AINode, int> _NodeIndices;
	private IIndexPriorityQueue _IndexPQ;
	
	public Dijkstra( IAIGraph graph ) {
		_graph = graph;
		Refresh();
	}
	/// <summary>
	/// Call after nodes are added or removed. Every array and the index map are sized by NodeCount,
	/// so stale sizes would index out of range.
	/// </summary>
	public void Refresh() {
		_SPT = new AIEdge[_graph.NodeCount];
		_SF = new AIEdge[_graph.NodeCount];
		_costToNode = new float[_graph.NodeCount];
		
		// The queue holds a reference to _costToNode, so cost updates made here change queue
		// ordering without being copied in.
		_IndexPQ = new PIndexPriorityQueue(_costToNode);
		
		_NodeIndices = _graph.CreateNodeIndexList();
	}
	
	#region Search
	
	/// <summary>
	/// Resets every per-node slot so that null frontier entries mean "unvisited" for this search
	/// only.
	/// </summary>
	private void NewSearch() {
		_IndexPQ.Clear();
		for(int i = 0; i < _graph.NodeCount; i++) {
			_SPT[i] = null;
			_SF[i] = null;
			_costToNode[i] = 0;
		}
	}
	
	private void Search( AINode start, AINode target ) {
		NewSearch();
		_IndexPQ.Insert(_NodeIndices[start]); // Add the starting node to the queue

		// Get the indices
		var tI = _NodeIndices[target];
		int index = 0;
		AINode node = null;
		
		do {
			// Get the next shortest path
			index = _IndexPQ.Pop();
			node = _graph.GetNode(index);

			// Add the index to the shortest-path tree
			_SPT[index] = _SF[index];
			
			// Check if we're at the end
			if( index == tI )
				return;
			
			// We weren't at the end, check neighbors..
			for(int i = 0; i < node.EdgeCount; i++ ) {
				AIEdge edge = node.GetEdge(i);
				
				// NextFrom gives the edge's other endpoint, so each edge can be walked in either
				// direction.
				int nextIndex = _NodeIndices[edge.NextFrom(node)];
				float travelCost = _costToNode[index] + edge.Cost;
				
				// If node neighbor is not on in the shortest path..
				if( _SF[nextIndex] == null ) {
					_costToNode[nextIndex] = travelCost;
					
					_IndexPQ.Insert(nextIndex);
					_SF[nextIndex] = edge;
				}
				// if there's a better path..
				else if( ( travelCost < _costToNode[nextIndex] ) && ( _SPT[nextIndex] == null )) {
					_costToNode[nextIndex] = travelCost;
					
					// The cost was lowered in place through the shared key array, so the queue is
					// asked to reorder after the change.
					_IndexPQ.ReorderUp();
					_SF[nextIndex] = edge;
				}
			}
		} while( !_IndexPQ.IsEmpty );
	}
	
	#endregion
	
	
	/// <summary>
	/// Returns the route from start to target. Endpoints not in the graph are replaced by the
	/// nearest graph node. A start that equals the target yields a one-node path; a target that
	/// can't be reached returns false.
	/// </summary>
	public bool GetPath( AINode start, AINode target, ref AIPath path ) {
		path.Clear();
		
		AINode _start = start;
		AINode _target = target;
		
		if(!_graph.Contains(_start)) _start = _graph.GetNearest(_start.position);
		if(!_graph.Contains(_target)) _target = _graph.GetNearest(_target.position);
		
		if(_start == _target) {
			path.Add(_start);
			return true;
		}
		
		Search(_start, _target);
		
		var tI = _NodeIndices[_target];
		var sI = _NodeIndices[_start];
		path.Add(_target);
			
		AINode nextNode = _target;
		
		// Walks tree edges back from the target. It stops at the start, or at a node with no tree
		// edge when the target was never reached.
		while( tI != sI && _SPT[tI] != null ) {
			AIEdge edge = _SPT[tI];
				
			// Get the next node from the current one
			nextNode = edge.NextFrom(nextNode);
			tI = _NodeIndices[nextNode];
			
			path.Add(nextNode);
		}
		
		// The walk collected nodes from target to start, so reversing gives start-first order.
		path.Reverse();
		
		return tI == sI;
	}
	
	/// <summary>
	/// The search is run from target toward start, so walking the tree from start yields nodes in
	/// start-to-target order without reversing. At most length + 1 steps are taken; for example,
	/// length 2 allows 3 edges.
	/// </summary>
	public bool GetPath( AINode start, AINode target, int length, ref AIPath path ) {
		path.Clear();
		
		// One more than length, because the loop decrements once per edge added after the first
		// node.
		int count = (length + 1);
		
		AINode _target = target;
		AINode _start = start;
		
		if(!_graph.Contains(_target)) _target = _graph.GetNearest(_target.position);
		if(!_graph.Contains(_start)) _start = _graph.GetNearest(_start.position);
		
		if(_target == _start) {
			path.Add(_target);
			return true;
		}
		
		Search(_target, _start);
		
		var tI = _NodeIndices[_start];
		var sI = _NodeIndices[_target];
		path.Add(_start);
			
		AINode prevNode = _start;
		
		while( tI != sI && _SPT[tI] != null && count > 0 ) {
			AIEdge edge = _SPT[tI];
				
			// Get the next node from the current one
			prevNode = edge.NextFrom(prevNode);
			tI = _NodeIndices[prevNode];
			
			path.Add(prevNode);
			
			count--;
		}
		return _SPT[_NodeIndices[_start]] != null;
	}
}

/// <summary>
/// This version of Priority queue uses indices in the graph instead of nodes
/// </summary>
public class PIndexPriorityQueue : IIndexPriorityQueue {
	private float[] _keys;
	private int[] _indices;
	private int _Count;
	
	public PIndexPriorityQueue( float[] keys ) {
		_keys = keys;
		// Capacity equals the key count, so each graph index can be inserted at most once per
		// search.
		_indices = new int[keys.Length];
	}
	
	public void Insert( int value ) {
		_indices[_Count] = value;
		_Count++;
		ReorderUp();
	}
	
	/// <summary>
	/// Pops the lowest key in the priority queue
	/// </summary>
	public int Pop() {
		// An empty queue returns 0, which is indistinguishable from node index 0.
		if(_Count == 0) return 0;
		
		int node = _indices[0];
		if(_Count > 1) {
			// The last entry moves to the front, then sinks by adjacent swaps to restore the
			// order.
			_indices[0] = _indices[_Count - 1];
			_Count--;
			ReorderDown();
		} else {
			_Count--;
		}
		
		return node;
	}
	
	public void Clear() {
		for(int i = 0; i < _Count; i++) 
			_indices[i] = 0;
		
		_Count = 0;
	}
	
	/// <summary>
	/// PushUp
	/// </summary>
	public void ReorderUp() {
		// One pass from the back toward the front by adjacent swaps: it moves any one entry whose
		// key dropped (the last inserted, or one lowered in place) up to its place.
		for(int i = _Count - 1; i > 0; i--) {
			if( _keys[_indices[i]] < _keys[_indices[i - 1]] ) {
				// Swap Indices
				var temp = _indices[i];
				_indices[i] = _indices[i - 1];
				_indices[i - 1] = temp;
			}
		}
	}

	/// <summary>
	/// PushDown
	/// </summary>
	public void ReorderDown() {
		// Sinks the front entry toward the back while its key is larger than the next one.
		for(int i = 0; i < (_Count - 1); i++) {
			if( _keys[_indices[i]] > _keys[_indices[i + 1]] ) {
				// Swap Indices
				var temp = _indices[i];
				_indices[i] = _indices[i + 1];
				_indices[i + 1] = temp;
			}
			// Early exit if no swap is necessary
			else 
				return;
		}
	}
	
	public bool IsEmpty {
		get {
			return _Count == 0;
		}
	}
}
