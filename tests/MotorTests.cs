/*
 * Drives the thief's motor through the engine's simulated input and checks the resulting motion.
 * Each test builds the house test's floor and thief inside Engine.Build, sets axes, keys or
 * buttons, and reads back position, crouch state, capsule height or look angle. Speed is the
 * shared measure: it waits for the thief to reach a steady pace, then times his z distance.
 */
using UnityEngine;
using Xunit;

public class MotorTests : HouseTest
{
	/// <summary>Forward speed over the given seconds, after a fifth of a second to get there.</summary>
	private float Speed(float seconds)
	{
		// A fifth of a second first, so the measured second starts at full pace; at 2.5 the thief
		// covers about 2.5 in the measured second.
		Run(0.2f);
		float z = thief.position.z;
		Run(seconds);
		return (thief.position.z - z) / seconds;
	}

	[Fact]
	public void VerticalWalksTheThiefRunIsFasterCrouchSlowerAndAWallStopsHim()
	{
		Engine.Build(() =>
		{
			Thief();
			// Its near face is at z 15.5 (centre 16, depth 1); the thief is expected to stop at z
			// 15.
			Box(null, new Vector3(0, 1.5f, 16), new Vector3(10, 3, 1));
		});
		Engine.SetAxis("Vertical", 1);
		Assert.Equal(2.5f, Speed(1f), 1);
		Engine.SetKey(KeyCode.LeftShift, true);
		Assert.Equal(3.5f, Speed(1f), 1);

		// Run released while crouched keeps the crouch speed.
		Engine.SetKey(KeyCode.LeftControl, true);
		// Shift is held a moment into the crouch so that releasing it happens while crouched.
		Run(0.1f);
		Engine.SetKey(KeyCode.LeftShift, false);
		Assert.Equal(1.8f, Speed(1f), 1);
		Assert.True(thief.isCrouching);
		// Crouching halves the capsule height, from 2 to 1.
		Assert.Equal(1f, thief.movement.height);
		Engine.SetKey(KeyCode.LeftControl, false);
		Assert.Equal(2.5f, Speed(1f), 1);
		Assert.False(thief.isCrouching);
		Assert.Equal(2f, thief.movement.height);

		// At walking pace, two more seconds carry the thief past the point where the wall stops
		// him, so the next measured speed is zero.
		Run(2f);
		Assert.Equal(0f, Speed(1f), 2);
		Assert.Equal(15f, thief.position.z, 2);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ALookTiltedUpStaysSoWhileTheMouseIsStill()
	{
		Engine.Build(() =>
		{
			Thief();
			thief.lookTransform.localEulerAngles = new Vector3(-10f, 0f, 0f);
		});
		Run(0.1f);
		// DeltaAngle maps the stored 350 back to -10 for the comparison.
		Assert.Equal(-10f, Mathf.DeltaAngle(0f, thief.lookTransform.localEulerAngles.x), 2);
	}

	[Fact]
	public void JumpLiftsTheThiefOnlyWhenJumpingIsAllowed()
	{
		Engine.Build(() => Thief());
		thief.movement.jumping.enabled = false;
		Engine.SetButton("Jump", true);
		Run(0.5f);
		Assert.Equal(1f, thief.position.y, 2);

		// Release and one frame so the next press is a new one.
		Engine.SetButton("Jump", false);
		Engine.Step(0.02f);
		thief.movement.jumping.enabled = true;
		Engine.SetButton("Jump", true);
		float top = 0f;
		// 25 frames of 0.02 cover half a second, long enough to record the peak of the jump.
		for(int i = 0; i < 25; i++)
		{
			Engine.Step(0.02f);
			top = Mathf.Max(top, thief.position.y);
		}
		Assert.InRange(top, 1.9f, 2.1f);
		Run(1f);
		Assert.Equal(1f, thief.position.y, 2);
	}
}
