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
