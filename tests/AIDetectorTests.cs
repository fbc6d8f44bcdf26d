/*
 * Checks AIDetector's sight and nearness tests and AISpawnPoint's target flag in built scenes. A
 * tagged thief is moved in front of, behind and beyond the detector, and a wall on layer 8 is
 * switched on to block the line. Bodies on two layers are then moved into and out of a spawn
 * point's area.
 */
using UnityEngine;
using Xunit;

public class AIDetectorTests : EngineTest
{
	[Fact]
	public void SeesInFrontInRangeWithAClearLineAndFeelsNearBy()
	{
		AIDetector detector = null;
		BoxCollider thief = null, wall = null;
		Engine.Build(() =>
		{
			detector = new GameObject("owner").AddComponent<AIDetector>();
			GameObject t = new GameObject("thief");
			t.tag = "Player";
			thief = t.AddComponent<BoxCollider>();
			wall = new GameObject("wall").AddComponent<BoxCollider>();
			wall.size = new Vector3(4, 4, 0.2f);
			wall.gameObject.layer = 8;
			// The wall starts inactive, so the first checks have a clear line to the thief.
			wall.gameObject.SetActive(false);
		});
		AIDetectInfo info;
		// The detector sits at the origin. Points ahead along +Z within range count as in scope,
		// while z 15 is out of range and z -5 is behind.
		thief.transform.position = new Vector3(1, 0, 5);
		Assert.True(detector.CanDetect("Player", out info));
		Assert.Same(thief, info.collider);
		Assert.True(info.isInScope && !info.isNearBy);

		thief.transform.position = new Vector3(0, 0, 15);
		Assert.False(detector.InScope(thief));
		thief.transform.position = new Vector3(0, 0, -5);
		Assert.False(detector.CanDetect("Player", out info));

		thief.transform.position = new Vector3(0, 0, 5);
		// At z 2.5 the wall stands between the detector and the thief at z 5. Setting _testMask to
		// 1 leaves out layer 8, so the wall no longer blocks the line.
		wall.transform.position = new Vector3(0, 0, 2.5f);
		wall.gameObject.SetActive(true);
		Assert.False(detector.InScope(thief));
		SetField(detector, "_testMask", (LayerMask)1);
		Assert.True(detector.InScope(thief));

		// From 1.5 behind, the thief is sensed as near by but not in scope, so CanDetect succeeds
		// while InScope fails.
		thief.transform.position = new Vector3(0, 0, -1.5f);
		Assert.True(detector.CanDetect("Player", out info));
		Assert.True(info.isNearBy && !info.isInScope);
		Assert.False(detector.InScope("Player", out info));
		Assert.False(detector.IsNear(thief, 0.5f));
		detector.ChangeNearTest(0.5f, 0.1f);
		Assert.True(detector.IsNear(thief));
		Run(0.2f);
		Assert.False(detector.IsNear(thief));
	}

	[Fact]
	public void SpawnPointFlagsTargetsOnItsMaskWhileOneIsInsideAndOnlyWhenDetecting()
	{
		AISpawnPoint spawn = null;
		Rigidbody[] body = new Rigidbody[3];
		Engine.Build(() =>
		{
			spawn = new GameObject("spawn").AddComponent<AISpawnPoint>();
			SetField(spawn, "_detectTargets", true);
			SetField(spawn, "_targetMask", (LayerMask)(1 << 8));
			for(int i = 0; i < body.Length; i++)
			{
				body[i] = new GameObject("body" + i).AddComponent<Rigidbody>();
				body[i].isKinematic = true;
				body[i].gameObject.AddComponent<SphereCollider>();
				body[i].gameObject.layer = i < 2 ? 8 : 9;
				// The bodies start outside the spawn point's area, at x 10, 13 and 16. Bodies 0
				// and 1 are on layer 8, which is in the mask, and body 2 is on layer 9, which is
				// not.
				body[i].transform.position = new Vector3(10 + 3 * i, 0, 0);
			}
		});
		int detected = 0;
		spawn.OnDetect += s => detected++;
		System.Action<int, float> move = (i, x) => { body[i].transform.position = new Vector3(x, 0, 0); Run(0.1f); };
		move(2, 1);
		Assert.False(spawn.hasDetectedTargets);
		move(0, 1);
		move(1, -1);
		// Body 1 is still inside after body 0 leaves, so the flag stays set. It clears only when
		// body 1 also leaves.
		move(0, 10);
		Assert.True(spawn.hasDetectedTargets);
		move(1, -10);
		Assert.False(spawn.hasDetectedTargets);
		Assert.Equal(2, detected);
		// With _detectTargets off, a layer-8 body moving inside neither sets the flag nor raises
		// OnDetect.
		SetField(spawn, "_detectTargets", false);
		move(0, 1);
		Assert.False(spawn.hasDetectedTargets);
		Assert.Equal(2, detected);
	}
}
