/*
 * A plain value for one hit: its point, surface normal, distance, layer mask and test method.
 */
using UnityEngine;

public struct AIHitInfo {
	public enum TestMethod {
		None,
		NavMeshAgent,
		Physics
	}
	
	public Vector3 position;
	public Vector3 normal;
	public float distance;
	public int mask;
	public AIHitInfo.TestMethod testMethod;
}
