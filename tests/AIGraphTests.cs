/*
 * Builds small graphs the way scene data would and checks Dijkstra and A* path finding, edge
 * edits, nearest-node and goal lookups, and random walks. The shared fixture has a cheap
 * three-edge route that beats every direct edge, so a correct search has to prefer more hops at a
 * lower total cost.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AIGraphTests : EngineTest
{
	/// <summary>Builds a graph as a scene does: node objects under the graph object, the edges and the
	/// algorithm set as its serialized fields, then Awake.</summary>
	internal static AIGraph Graph(AIGraph.Algorithms algorithm, Vector3[] points, int[,] links, float[] costs, out AINode[] nodes, params string[] goals)
	{
		AIGraph graph = null;
		// The nodes are made inside the Build callback and handed out through nodes only after it
		// returns, because a lambda can't capture an out parameter.
		AINode[] made = new AINode[points.Length];
		Engine.Build(() =>
		{
			GameObject root = new GameObject("graph");
			for(int i = 0; i < points.Length; i++)
			{
				GameObject go = new GameObject("node" + i);
				go.transform.SetParent(root.transform);
				go.transform.position = points[i];
				made[i] = go.AddComponent<AINode>();
			}
			for(int i = 0; i < goals.Length; i++)
			{
				GameObject go = new GameObject("goal" + i);
				go.transform.SetParent(root.transform);
				// Goals are spaced 10 units apart along x: three labels land at (0,0,0), (10,0,0)
				// and (20,0,0).
				go.transform.position = new Vector3(i * 10f, 0f, 0f);
				SetField(go.AddComponent<AIGoal>(), "_label", goals[i]);
			}
			graph = root.AddComponent<AIGraph>();
			SetField(graph, "_pathAlgorithm", algorithm);
			List<AIEdge> edges = new List<AIEdge>();
			for(int i = 0; i < costs.Length; i++)
				edges.Add(new AIEdge(made[links[i, 0]], made[links[i, 1]], costs[i]));
			SetField(graph, "_edges", edges);
			SetField(graph, "_nodes", new List<AINode>(made));
		});
		nodes = made;
		return graph;
	}

	// S, W, Y, X, Z and a node U with no edge.
	private static readonly Vector3[] Points = { Vector3.zero, new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0), new Vector3(0, 0, 5), new Vector3(9, 0, 9) };
	/// <summary>
	/// Edge costs, in row order: S–W 1, S–X 3, S–Y 4, S–Z 10, W–Y 0.5, Y–X 0.1. The cheapest way
	/// from S to X is S, W, Y, X at 1.6, below the direct 3 and the 4.1 of S, Y, X.
	/// </summary>
	private static readonly int[,] Links = { { 0, 1 }, { 0, 3 }, { 0, 2 }, { 0, 4 }, { 1, 2 }, { 2, 3 } };
	private static readonly float[] Costs = { 1f, 3f, 4f, 10f, 0.5f, 0.1f };

	[Theory]
	[InlineData(AIGraph.Algorithms.Dijkstra)]
	[InlineData(AIGraph.Algorithms.AStar)]
	public void FindsTheCheapestPath(AIGraph.Algorithms algorithm)
	{
		AINode[] n;
		AIGraph graph = Graph(algorithm, Points, Links, Costs, out n);
		AIPath path = new AIPath();
		Assert.True(graph.GetPath(ref path, n[0], n[3]));
		Assert.Equal(new[] { n[0], n[1], n[2], n[3] }, path);
		// From a point to a point: the nearest nodes.
		Assert.True(graph.GetPath(ref path, new Vector3(0.2f, 0, -0.3f), new Vector3(3.1f, 0, 0.2f)));
		Assert.Equal(new[] { n[0], n[1], n[2], n[3] }, path);
		// Length-limited: the first steps of the same route.
		Assert.True(graph.GetPath(ref path, n[0].position, n[3].position, 0));
		Assert.Equal(new[] { n[0], n[1] }, path);
	}

	[Theory]
	[InlineData(AIGraph.Algorithms.Dijkstra, false, 1)]
	[InlineData(AIGraph.Algorithms.AStar, false, 0)]
	public void UnreachableTarget(AIGraph.Algorithms algorithm, bool found, int count)
	{
		AINode[] n;
		AIGraph graph = Graph(algorithm, Points, Links, Costs, out n);
		AIPath path = new AIPath();
		// Node 5 has no edges, so neither algorithm finds a route. The cases record that Dijkstra
		// still leaves the target alone in the path, while A* leaves the path empty.
		Assert.Equal(found, graph.GetPath(ref path, n[0], n[5]));
		Assert.Equal(count, path.Count);
		if(count > 0)
			Assert.Same(n[5], path[0]);
	}

	[Fact]
	public void EditsAndQueriesTheGraph()
	{
		AINode[] n;
		AIGraph graph = Graph(AIGraph.Algorithms.AStar, Points, Links, Costs, out n, "Stairs", "Door", "Stairs");
		AIPath path = new AIPath();
		// (0.5,0,4) is about 1.12 from Z at (0,0,5) and about 4.03 from S, so Z is the nearest
		// node.
		Assert.Same(n[4], graph.GetNearest(new Vector3(0.5f, 0, 4f)));

		// S–W already exists, so Connect refuses it. The new X–Z edge takes the count from 6 to 7.
		Assert.False(graph.Connect(n[0], n[1]));
		Assert.True(graph.Connect(n[3], n[4], 0.1f));
		Assert.Equal(7, graph.EdgeCount);
		// S, W, Y, X, Z costs 1.6 + 0.1 = 1.7, far below the direct S–Z edge at 10.
		Assert.True(graph.GetPath(ref path, n[0], n[4]));
		Assert.Equal(new[] { n[0], n[1], n[2], n[3], n[4] }, path);

		// Removing Y drops its three edges (S–Y, W–Y, Y–X) and leaves 4. W keeps only S–W, so the
		// only way left to X is the direct edge.
		graph.Disconnect(n[2]);
		Assert.Equal(4, graph.EdgeCount);
		Assert.Equal(1, n[1].EdgeCount);
		Assert.True(graph.GetPath(ref path, n[0], n[3]));
		Assert.Equal(new[] { n[0], n[3] }, path);

		// The goals Stairs, Door, Stairs sit at x 0, 10 and 20. Two of them carry the Stairs
		// label, and from x 14 the one at 20 is nearer (6 against 14). A label no goal carries
		// gives null.
		AIGoalGroup stairs = graph.GetGoals("Stairs");
		Assert.Equal(2, stairs.goals.Count);
		Assert.Equal(new Vector3(20, 0, 0), stairs.GetNearest(new Vector3(14, 0, 0)).position);
		Assert.Null(graph.GetGoals("Kitchen"));

		graph.ClearAll();
		// Once everything is cleared, asking for a random node throws UnityException.
		Assert.Throws<UnityException>(() => graph.GetRandomNode());
	}

	[Fact]
	public void RandomPathFollowsEdgesWithoutTurningBack()
	{
		AINode[] n;
		// Nodes 0 to 3 form a unit square joined in a cycle, and node 4 stands apart with no
		// edges.
		Vector3[] ring = { Vector3.zero, new Vector3(1, 0, 0), new Vector3(1, 0, 1), new Vector3(0, 0, 1), new Vector3(5, 0, 5) };
		AIGraph graph = Graph(AIGraph.Algorithms.AStar, ring, new[,] { { 0, 1 }, { 1, 2 }, { 2, 3 }, { 3, 0 } }, new[] { 1f, 1f, 1f, 1f }, out n);
		Assert.Contains(graph.GetRandomNode(), n);
		for(int run = 0; run < 5; run++)
		{
			AIPath path = new AIPath();
			Assert.True(graph.MakeRandomPath(n[0], 4, false, ref path));
			Assert.Equal(4, new HashSet<AINode>(path).Count);
			Assert.Same(n[0], path[0]);
			for(int i = 1; i < path.Count; i++)
				Assert.Equal(1, Mathf.Abs(System.Array.IndexOf(n, path[i]) - System.Array.IndexOf(n, path[i - 1])) % 2);
		}
		AIPath alone = new AIPath();
		// Node 4 has no edges, so no walk of 3 can start from it.
		Assert.False(graph.MakeRandomPath(n[4], 3, false, ref alone));
	}
}
