using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// AIGraph is the base class for the AI Pathfinding framework brought in with uSequencer
/// 1.5.2.  You can create your own AIGraph-based types, as they are used to find
/// the possible routes from one object to another (ie. the route AI takes).
/// </summary>
public class AIGraph : AINavMap, IAIGraph {
	/// <summary>
	/// Enumeration of the algorithms provided by AIGraph as standard.
	/// You can create your own AIGraph and pathfinding system, and provide
	/// your own IAIAlgorithm.
	/// </summary>
	public enum Algorithms {
		AStar,
		Dijkstra
	}

	[SerializeField]
	private Algorithms _pathAlgorithm;
	// We use an IAIAlgorithm interface, so developers can make their own
	// search algorithms.
	private IAIAlgorithm _algorithm;
	[SerializeField]
	private float _minCost;
	// We allow for naming to provide easy references for AIController to create
	// customized paths.  Don't expect this to be used all that much outside of
	// specialized graphs.
	[SerializeField]
	private string _referenceName = "graph";
	[SerializeField]
	private float _maxCost = 1.0f;
	[HideInInspector]
	[SerializeField]
	private List<AINode> _nodes = new List<AINode>();

	[SerializeField]
	[HideInInspector]
	private List<AIGoal> _goals = new List<AIGoal>();
	/// <summary>
	/// This table is filled only in Awake during play mode, so GetGoals returns null for every
	/// label in the editor.
	/// </summary>
	private Dictionary<string, AIGoalGroup> _goalTable = new Dictionary<string, AIGoalGroup>();
	[SerializeField]
	private List<AIEdge> _edges = new List<AIEdge>();
	[SerializeField]
	private DebugFeedback _debugFeedback = new DebugFeedback();

  public AIGraph() {

  }

	public string ReferenceName {
		get {
			return _referenceName;
		}
	}

	/// <summary>
	/// Gets the selected pathfinding algorithm set for this instance.  If you
	/// are overriding this class, and have your own algorithm method, this will
	/// probably be useless.. unless you fashion it to work with your solution,
	/// but hey, that's your problem.
	/// </summary>
	public Algorithms pathAlgorithm {
		get {
			return _pathAlgorithm;
		}
	}

	/// <summary>
	/// Minimum cost out of all edges for this graph.
	/// </summary>
	public float minCost {
		get {
			return _minCost;
		}
	}

	/// <summary>
	/// Maximum cost out of all edges for this graph.
	/// </summary>
	public float maxCost {
		get {
			return _maxCost;
		}
	}

	public AIGoalGroup GetGoals (string label) {
		// An unknown label returns null instead of an empty group.
		if (!_goalTable.ContainsKey(label)) {
			return null;
		}
		return _goalTable[label];
	}

	/// <summary>
	/// Gets an array of all the AIEdges attached to this AINavigation instance.
	/// </summary>
	public AIEdge[] edges {
		get {
			if (_edges == null) {
				return null;
			}
			// Returns a copy, so changes to the returned array never touch the graph's own edge
			// list.
			return _edges.ToArray();
		}
	}

	/// <summary>
	/// Gets the debug stuffs.
	/// </summary>
	/// <value>The debug feedback.</value>
	public DebugFeedback debugFeedback {
		get {
			return _debugFeedback;
		}
	}

	public IAIAlgorithm Algorithm {
		get {
			return _algorithm;
		}
	}

	public AINode this[int index] {
		get{
			return _nodes[index];
		}
	}

	/// <summary>
	/// How many nodes are in this AIGraph instance.
	/// </summary>
	public int NodeCount {
		get {
			return _nodes.Count;
		}
	}
	
	/// <summary>
	/// How many edges are in this AIGraph instance.
	/// </summary>
	public int EdgeCount {
		get {
			return _edges.Count;
		}
	}

	/// <summary>
	/// Gets the AINode at the provided index.
	/// </summary>
	/// <param name="index">The index</param>
	public AINode GetNode (int index) {
		return _nodes[index];
	}

	/// <summary>
	/// Determines if the given object is referenced by this AIGraph.
	/// </summary>
	/// <param name="node">The AINode to look for.</param>
	/// <returns></returns>
	public bool Contains (AINode node) {
		// This is only a null check, since a null reference fails an is test.
		if (!(node is AINode)) {
			return false;
		}
		return _nodes.Contains(node);
	}

	/// <summary>
	/// Attaches an AINode to this instance.  This is used internally to add
	/// an AINode to this graph.
	/// </summary>
	/// <param name="node"></param>
	public void Attach (AINode node) {
		if (_nodes.Contains(node)) {
			return;
		}

		_nodes.Add(node);
	}

	#region Unity Methods
	void Awake () {
		// Goal grouping and edge repair run only in play mode, so edit-time Awake never alters the
		// serialized lists.
		if (Application.isPlaying) {
			// Gather any children goals.
			AIGoal[] goals = GetComponentsInChildren<AIGoal>(true);
			// Store these as children are subject to change.
			_goals.AddRange(goals);
			// Sort our goals into groups, or create groups for them.
			foreach (AIGoal goal in goals) {
				// Goals with a null or empty label still go into _goals but are placed in no
				// group.
				if (!string.IsNullOrEmpty(goal.label)) {
					AIGoalGroup group;
					if (!_goalTable.TryGetValue(goal.label, out group)) {
						group = new AIGoalGroup(goal.label);
						_goalTable.Add(goal.label, group);
					}
					group.goals.Add(goal);
				}
			}
			
			// Gather any children nodes not assigned, and connect any
			// interrupted edges.
			List<AIEdge> junks = new List<AIEdge>();
			foreach (AIEdge edge in _edges) {
				AINode node1 = edge.Node1;
				AINode node2 = edge.Node2;
				// Edges that have lost an end are only collected here and removed after the loop,
				// because removing from _edges while enumerating it would throw.
				if (node1 == null || node2 == null) {
					junks.Add(edge);
					continue;
				}
				
				if (!_nodes.Contains(node1)) {
					_nodes.Add(node1);
				}
				
				if (!_nodes.Contains(node2)) {
					_nodes.Add(node2);
				}
				
				// Each surviving edge is registered on both of its nodes, which gives the nodes
				// their runtime adjacency that MakeRandomPath walks.
				node1.AddEdge(edge);
				node2.AddEdge(edge);
			}
			
			// Clean up those interrupted edges!
			foreach (AIEdge junk in junks) {
				_edges.Remove(junk);
			}
		}

		// The algorithm is built after the node list is repaired, and any value other than
		// Dijkstra falls back to A*.
		switch (_pathAlgorithm) {
		case Algorithms.Dijkstra:
			_algorithm = new Dijkstra(this);
			break;
			
		default:
			_algorithm = new AStarAlgorithm(this);
			break;
		}
	}

	void OnDestroy () {
		// Clearing on destroy drops the edges held by nodes that may outlive this graph.
		ClearAll();
	}
	#endregion

	#region Connection Methods

	/// <summary>
	/// Connects two AINodes together.  This is similar to AddEdge, however
	/// it also ties the AINodes together themselves as a reference.  It
	/// may return null if the edge cannot be made.
	/// </summary>
	/// <param name="node1"></param>
	/// <param name="node2"></param>
	public bool Connect (AINode node1, AINode node2) {
		return Connect(node1, node2, 1.0f);
	}

	/// <summary>
	/// Connects two AINodes together with the provided cost.
	/// </summary>
	/// <param name="node1"></param>
	/// <param name="node2"></param>
	/// <param name="cost"></param>
	public bool Connect (AINode node1, AINode node2, float cost) {
		// In play mode the node builds the edge itself and may refuse; the cost is only applied
		// when an edge comes back.
		if (Application.isPlaying) {
			AIEdge edge = node1.Connect(node2);
			// We are using a function that returns null or an edge, to quickly see if the connection is valid.
			if (edge != null) {
				edge.Cost = cost;
				// We must assume that its valid, otherwise the function wouldn't return anything.
				_edges.Add(edge);
				// A successful runtime connect does not call Refresh; only the refused branch
				// below does.
				return true;
			} else {
				// The pathfinding algorithm needs to have the DB refreshed if we aren't returning
				// an edge, otherwise we may just be using old data of the last successful edge
				// created.
				if (_algorithm != null) {
					_algorithm.Refresh();
				}
			}
		} else if (Application.isEditor) {
			// In the editor an existing link in either direction counts as success, so no
			// duplicate edge is added.
			if(IsConnected(node1, node2)) {
				return true;
			}
			AIEdge edge = new AIEdge (node1, node2, cost);
			_edges.Add(edge);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Gets all the edges attached to the provided node.
	/// </summary>
	/// <param name="node"></param>
	public AIEdge[] GetEdges (AINode node) {
		List<AIEdge> temp = new List<AIEdge>();
		foreach (AIEdge edge in _edges) {
			if (edge.HasNode(node)) {
				temp.Add(edge);
			}
		}
		return temp.ToArray();
	}

	/// <summary>
	/// Disconnects all edges attached to the provided node.
	/// </summary>
	/// <param name="node"></param>
	public void Disconnect( AINode node ) {
		AIEdge[] edges = GetEdges(node);
		// The node's own edge list is cleared, and the nodes at the far ends of those edges drop
		// them too.
		node.ClearEdges();
		foreach ( AIEdge edge in edges ) {
			edge.NextFrom(node).RemoveEdge(edge);
			_edges.Remove(edge);
		}
	}

	/// <summary>
	/// Determines whether the two given nodes are already connected.
	/// </summary>
	/// <param name="node1"></param>
	/// <param name="node2"></param>
	private bool IsConnected (AINode node1, AINode node2) {
		foreach (AIEdge edge in _edges) {
			// Matches either orientation, so A to B and B to A count as the same link.
			if ((edge.Node1 == node1 && edge.Node2 == node2) ||
				(edge.Node1 == node2 && edge.Node2 == node1)) {
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Clears all nodes attached to this AIGraph.
	/// </summary>
	public void ClearNodes () {
		foreach (AINode node in _nodes) {
			node.ClearEdges();
		}
		_nodes.Clear();

		_goals.Clear();
		_goalTable.Clear();
	}

	/// <summary>
	/// Clears all edges attached to this AIGraph, and must specifically clean up
	/// what exists in the AINodes.
	/// </summary>
	public void ClearEdges () {
		if (_nodes.Count > 0) {
			foreach (AINode node in _nodes) {
				// A destroyed node compares equal to null through Unity's overloaded == even
				// though the list still holds it.
				if (node == null) { // node can be null after scene changes when node is destroyed
					continue;
				}
				node.ClearEdges();
			}
		}
		
		foreach (AIEdge edge in _edges) {
			if (edge == null) { // edge can be null after scene changes when node is destroyed
				continue;
			}
			edge.Dispose();
		}
		_edges.Clear();
	}
		
	/// <summary>
	/// Clears all nodes and their edges from this AIGraph.  Be careful!
	/// </summary>
	[ContextMenu("Clear All Data")]
	public void ClearAll() {
		// Nodes are cleared first, so ClearEdges finds an empty node list and only disposes and
		// drops the edges.
		ClearNodes();
		ClearEdges();
	}
	#endregion

	#region Path Finding
	/// <summary>
	/// Gets a random node assigned to this graph.
	/// </summary>
	public AINode GetRandomNode() {
		if (_nodes == null || _nodes.Count == 0) {
			throw new UnityException("There are no nodes in the AIGraph to return!");
		}
		// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
		// Count - 1.
		return _nodes[Random.Range(0, _nodes.Count)];
	}

	/// <summary>
	/// Gets a path from the specified start AINode to the target AINode.
	/// </summary>
	/// <param name="path"></param>
	/// <param name="start"></param>
	/// <param name="target"></param>
	public bool GetPath (ref AIPath path, AINode start, AINode target) {
		if (_algorithm == null) {
			return false;
		}
		return _algorithm.GetPath(start, target, ref path);
	}

	/// <summary>
	/// Gets a path from the specified start Position to the target Position
	/// that is only a certain length or shorter.  This is useful when the AI needs
	/// a short-term goal, and will utilize intermediate goals to prevent itself from
	/// never finding a solution, or otherwise reduce the iterations it may take
	/// to find a suitable path.
	/// </summary>
	/// <param name="path"></param>
	/// <param name="start"></param>
	/// <param name="target"></param>
	/// <param name="length"></param>
	public bool GetPath (ref AIPath path, Vector3 start, Vector3 target, int length) {
		// This overload skips the null algorithm check that the other GetPath overloads make, so
		// it throws if Awake has not run.
		return _algorithm.GetPath(
			GetNearest(start),
			GetNearest(target),
			length,
			ref path);
	}

	/// <summary>
	/// Gets a path from the specified start Position to the target Position
	/// that is limited by it's evaluation similar to NavMesh.
	/// </summary>
	/// <param name="path">Reference to the AIPath to store our nodes in.</param>
	/// <param name="start">Start position.</param>
	/// <param name="target">Target position.</param>
	public override bool GetPath (ref AIPath path, Vector3 start, Vector3 target) {
		if (_algorithm == null) {
			return false;
		}
		AINode sNode = GetNearest(start);
		AINode tNode = GetNearest(target);
		// If the graph has no nodes, or its first node is destroyed, both ends come back null and
		// are passed to the algorithm as they are.
		return _algorithm.GetPath(sNode, tNode, ref path);
	}

	/// <summary>
	/// Gets a path from a (semi) random starting AINode to a random target AINode
	/// that is only a certain length or shorter.  The nodes encountered follow
	/// the edges evenly and randomly, to a provided length, creating a random
	/// set of edges followed.
	/// </summary>
	/// <param name="length">Total number of nodes the path has.</param>
	/// <param name="backtrack">Disallows the AI to travel back to the last node.</param>
	/// <param name="path">The resulting path.</param>
	public bool MakeRandomPath (int length, bool backtrack, ref AIPath path) {
		return MakeRandomPath(GetRandomNode(), length, backtrack, ref path);
	}

	/// <summary>
	/// Gets a path from the provided start position to a random target AINode
	/// that is only a certain length or shorter.  The nodes encountered follow
	/// the edges evenly and randomly, to a provided length, creating a random
	/// set of edges followed.
	/// </summary>
	/// <param name="start">Starting AINode.</param>
	/// <param name="length">Total number of nodes the path has.</param>
	/// <param name="backtrack">Disallows the AI to travel back to the last node.</param>
	/// <param name="path">The resulting path.</param>
	public bool MakeRandomPath (AINode start, int length, bool backtrack, ref AIPath path) {
		// The start node is added even when this returns false, so a failed call still leaves path
		// partly filled.
		path.Add(start);

		if (start.EdgeCount == 0) {
			return false;
		}

		AINode previous = null;
		AINode current = start;
		// This runs length - 1 steps after the start, so a successful path holds length nodes; for
		// example, length 3 gives 3 nodes.
		for (int i=1; i < length; i++) {
			// Edges are picked uniformly by index among those on the current node.
			AIEdge edge = current.GetEdge(Random.Range(0, current.EdgeCount));
			AINode next = edge.NextFrom(current);
			// Can't go anywhere!
			if (next.EdgeCount == 0) {
				return false;
			}
			// Not backtracking, and have bounced to the same node.
			if (!backtrack && next == previous) {
				// Does this node have more edges than the one we just used?
				if (next.EdgeCount == 1) {
					edge = current.GetEdge(Random.Range(0, current.EdgeCount));
					next = edge.NextFrom(current);
				} else {
					// We could stuck in a loop if the AINode doesn't have any way out.
					int counter = 20;
					// Gives up after 20 redraws that keep returning to the previous node, so a
					// node whose only way out leads back fails rather than looping forever.
					while (next == previous) {
						// Can't use it.
						if (counter == 0) {
							return false;
						}

						edge = current.GetEdge(Random.Range(0, current.EdgeCount));
						next = edge.NextFrom(current);
						counter--;
					}
				}
			}
			
			path.Add(next);
			// Advance pointers.
			previous = current;
			current = next;
		}
		
		return true;
	}

	/// <summary>
	/// Finds the nearest AINode to the given Position.  If no AINodes
	/// are assigned to this AIGraph, it returns null.
	/// </summary>
	/// <param name="position">The Position to reference.</param>
	public AINode GetNearest (Vector3 position) {
		return FindNearest(position);
	}
	
	private AINode FindNearest (Vector3 position) {
		if (_nodes.Count == 0) {
			return null;
		}
		
		AINode near = _nodes[0];
		// A destroyed first node makes the whole search return null, even when other nodes are
		// alive.
		if (!near) {
			return null;
		}
		
		if (_nodes.Count == 1) {
			return near;
		}
		
		float nearDist = Vector3.Distance(position, near.position);
		
		for (int i=1; i < _nodes.Count; i++) {
			// Later destroyed entries are not skipped and would throw on position.
			float newDist = Vector3.Distance(_nodes[i].position, position);
			if (newDist < nearDist) {
				nearDist = newDist;
				near = _nodes[i];
			}
		}
		
		return near;
	}

	/// <summary>
	/// Gets the nearest AINode to the position of the given AINode.
	/// </summary>
	/// <param name="node">The AINode to reference.</param>
  public AINode GetNearest (AINode node) {
    return FindNearest(node.position);
  }
	#endregion

	#region Utilities
	public Dictionary<AINode, int> CreateNodeIndexList () {
		Dictionary<AINode, int> dict = new Dictionary<AINode, int>();
		for (int i=0; i < _nodes.Count; i++) {
			// Dictionary.Add throws on a duplicate key, so this requires every node in _nodes to
			// appear once.
			dict.Add(_nodes[i], i);
		}
		return dict;
	}
	#endregion

	#region Gizmos
	void OnDrawGizmos () {
		Color prev = Gizmos.color;
		// The earlier colour is saved before this early return, and nothing has been changed yet,
		// so nothing needs restoring.
		if (!_debugFeedback.enabled) {
			return;
		}

		if (_edges != null && _edges.Count > 0) {
			foreach (AIEdge edge in _edges) {
				if (edge == null) {
					continue;
				}
				_debugFeedback.DrawEdge(this, edge);
			}
		}
		Gizmos.color = prev;
	}

	[System.Serializable]
	public class DebugFeedback {
		[SerializeField]
		private bool _displayEdgeControls;
		[SerializeField]
		private bool _enabled = true;
		[SerializeField]
		private float _alpha = 0.5f;
		[SerializeField]
		private Color _minColor = Color.red;
		[SerializeField]
		private Color _midColor = Color.green;
		[SerializeField]
		private Color _maxColor = Color.white;

		public bool enabled {
			get {
				return _enabled;
			}
			set {
				_enabled = value;
			}
		}

		public bool displayEdgeControls {
			get {
				return _displayEdgeControls;
			}
		}

		public void DrawEdge (AIGraph graph, AIEdge edge) {
			if (edge.Node1 == null || edge.Node2 == null) {
				return;
			}
			// Alpha is set only on the min and max colours; the mid colour keeps its own alpha.
			_maxColor.a = _alpha;
			_minColor.a =  _alpha;
			// Costs outside the range are clamped to the end colours, and the max test wins when
			// minCost equals maxCost.
			if (edge.Cost >= graph.maxCost) {
				Gizmos.color = _maxColor;
			} else if (edge.Cost <= graph.minCost) {
				Gizmos.color = _minColor;
			} else {
				// Mid point between the two colors.
				float midPoint = (graph.maxCost + graph.minCost)*0.5f;
				// An exact float equality test, so only a cost that lands exactly on the midpoint
				// draws in the pure mid colour.
				if (edge.Cost == midPoint) {
					Gizmos.color = _midColor;
				} else if (edge.Cost > midPoint) {
					// We are higher then the midpoint, so our ratio is a mix between
					// the mid and high color.
					float ratio = (1.0f / (graph.maxCost - midPoint)) * (edge.Cost - midPoint);
					Gizmos.color = Color.Lerp(_midColor, _maxColor, ratio);
				} else {
					// We are lower then the midpoint, so our ratio is a mix between
					// the low and mid color.
					float ratio = (1.0f / (midPoint - graph.minCost)) * (edge.Cost - graph.minCost);
					Gizmos.color = Color.Lerp(_minColor, _midColor, ratio);
				}
			}
			Gizmos.DrawLine(edge.Node1.position, edge.Node2.position);
		}
	}
	#endregion
}
