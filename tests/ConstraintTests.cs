/*
 * Two ParentConstraints share one target. The one set to Update copies the target's position and
 * yaw on the next step, and the one set to User stays at the origin until UserUpdate is called.
 */
using UnityEngine;
using Xunit;

public class ConstraintTests : EngineTest
{
	[Fact]
	public void ParentConstraintFollowsEachFrameOrOnlyOnUserUpdate()
	{
		Transform target = null;
		ParentConstraint follower = null, user = null;
		Engine.Build(() =>
		{
			target = new GameObject("target").transform;
			follower = new GameObject("follower").AddComponent<ParentConstraint>();
			follower.target = target;
			follower.updateMethod = ConstraintUpdateMethods.Update;
			user = new GameObject("user").AddComponent<ParentConstraint>();
			user.target = target;
			user.updateMethod = ConstraintUpdateMethods.User;
		});
		target.position = new Vector3(1f, 2f, 3f);
		target.rotation = Quaternion.Euler(0f, 90f, 0f);
		Engine.Step(0.02f);
		Assert.Equal(target.position, follower.transform.position);
		// The yaw is compared to 2 decimals because it is read back from a rotation as a float
		// angle.
		Assert.Equal(90f, follower.transform.eulerAngles.y, 2);
		Assert.Equal(Vector3.zero, user.transform.position);
		user.UserUpdate();
		Assert.Equal(target.position, user.transform.position);
	}
}
