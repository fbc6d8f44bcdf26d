/*
 * Builds an L-shaped graph of three nodes with AIGraphTests.Graph and a wide floor collider, then
 * drives an AIGraphMovement from just behind the first node toward a point beyond the last one.
 * Stop and Pause are each checked to hold the mover in place across a run of frames. The stepped
 * loop keeps the closest approach to the corner node while the mover finishes the walk.
 */
using UnityEngine;
using Xunit;

public class AIGraphMovementTests : EngineTest
{
	[Fact]
	public void WalksThePathNodeToNodeAndStopsPausesResumes()
	{
		AINode[] n;
		AIGraph graph = AIGraphTests.Graph(AIGraph.Algorithms.AStar, new[] { new Vector3(0, 1, 0), new Vector3(0, 1, 6), new Vector3(6, 1, 6) }, new[,] { { 0, 1 }, { 1, 2 } }, new[] { 1f, 1f }, out n);
		AIGraphMovement mover = null;
		Collider floor = null;
		Engine.Build(() =>
		{
			BoxCollider box = new GameObject("floor").AddComponent<BoxCollider>();
			box.transform.position = new Vector3(0, -0.5f, 0);
			box.size = new Vector3(30, 1, 30);
			floor = box;
			GameObject owner = new GameObject("owner");
			owner.transform.position = new Vector3(0, 1, -1);
			mover = owner.AddComponent<AIGraphMovement>();
			mover.SetGraph(graph);
		});
		int floorHits = 0;
		// Only hits on the floor collider are counted, so floorHits > 0 at the end shows the mover
		// touched that floor on its way.
		mover.HandleControllerColliderHit += (m, hit) => { if(hit.collider == floor) floorHits++; };
		Vector3 target = new Vector3(6, 1, 7);
		Assert.True(mover.SetDestination(target));
		// The target (6,1,7) lies 1 unit past node 2 at (6,1,6), so the path ends on that node's
		// position and not on the target itself.
		Assert.Equal(n[2].position, mover.pathDestination);

		Run(1f);
		Assert.True(mover.normalizedSpeed > 0.9f);
		Vector3 at = mover.transform.position;
		mover.Stop();
		Run(0.5f);
		Assert.Equal(at, mover.transform.position);
		mover.Resume();
		Run(0.5f);
		mover.Pause();
		at = mover.transform.position;
		Run(0.5f);
		Assert.Equal(at, mover.transform.position);
		mover.Resume();

		float nearestToCorner = float.MaxValue;
		// At most 250 steps of 0.02 s, which is 5 s of simulated time, so a mover that never
		// arrives makes the asserts fail instead of looping on.
		for(int i = 0; i < 250 && !mover.HasReached(target); i++)
		{
			Engine.Step(0.02f);
			nearestToCorner = Mathf.Min(nearestToCorner, Vector3.Distance(mover.transform.position, n[1].position));
		}
		Assert.True(mover.HasReached(target));
		// The tolerance of 1.1 covers the 1 unit between the last node and the target.
		Assert.True(mover.HasReached(mover.pathDestination, 1.1f));
		Assert.True(nearestToCorner <= mover.stoppingDistance);
		Assert.True(floorHits > 0);
		Assert.Empty(Engine.exceptions);
	}
}
