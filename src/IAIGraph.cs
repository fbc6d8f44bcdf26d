/*
 * Read access to a graph: node and edge counts, nodes by index, membership, the nearest node, and
 * a map from node to int.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IAIGraph
{
	int NodeCount { get; }
	int EdgeCount { get; }
	
	AINode GetNode(int index);
	
	bool Contains(AINode node);
	AINode GetNearest(Vector3 position);
	
	Dictionary<AINode, int> CreateNodeIndexList();
}
