/*
 * Plays the house game end to end through typed commands. Each test starts a run, steps frames
 * with Do and reads the shown state back through Look's lines and Engine.log. Aim reads the prompt
 * at a point the thief is turned to. The runs cover the title and fade-in, moving and looking,
 * stealing and carrying, escaping with the list done, the owner striking the thief down, and the
 * pause menu. State carried from one run to the next lives in PlayerPrefs, which outlasts
 * Engine.Reset, and every test also asserts that Engine.exceptions is empty.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The play-through of the house, built by the example's own scene code and played with the typed
/// commands (Host.Execute), frames stepped as the host steps them.
/// </summary>
public class PlayTests : HouseGameTest
{
	[Fact]
	public void SpaceAtTheTitleLoadsTheHouseWherePlayBeginsOnceFadedIn()
	{
		Game.Start(host);
		// Three seconds at the title before Space. The loop then waits in 0.02 s frames, at most
		// 500 of them (10 s), for the house scene's House to exist.
		Do("wait 3", "press Space");
		for(int i = 0; i < 500 && !House.Instance; i++)
			Do("wait 0.02");
		// The load time, so the fade-in's length can be measured from it.
		float loaded = Time.time;
		Do("wait 0.02");
		// One frame after loading, the screen is still covered by the black fade texture, and
		// playLength stays 0 until the fade ends.
		Assert.Contains("gui: texture Black", Look());
		for(int i = 0; i < 500 && House.Instance.playLength == 0f; i++)
			Do("wait 0.02");
		Assert.DoesNotContain("gui: texture Black", Look());
		// The fade must end between 1 and 6 s after the load.
		Assert.InRange(Time.time - loaded, 1f, 6f);
		Do("wait 2");
		// Two seconds of play: playLength has counted them, and the owner's countdown has come
		// down from 180 s to 178 s, both to one decimal.
		Assert.Equal(2f, House.Instance.playLength, 1);
		Assert.Equal(178f, House.Instance.ownerArrivalCount, 1);
		Assert.Contains("Initialize Systems!", Engine.log);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheThiefWalksLooksRunsCrouchesLightsTheTorchAndReadsTheList()
	{
		Begin();
		// The thief starts in the hall at z 1.5, and a second of full Vertical input walks him to
		// between 3.7 and 4.
		Assert.Contains("thief: at (-0.5, 1.0, 1.5) in the Hall, facing north (0°), looking level", Look());
		Do("axis Vertical 1 1");
		Assert.InRange(thief.position.z, 3.7f, 4f);
		// With LeftShift held, the same second takes him further, to z 7 to 7.5, so running covers
		// more ground than walking.
		Do("down LeftShift", "axis Vertical 1 1", "up LeftShift");
		Assert.InRange(thief.position.z, 7f, 7.5f);
		// The expected angles are 50 times the axis values held for a second: 1.8 gives the 90°
		// turn to the east and 0.4 gives 20° up.
		Do("axis Mouse X 1.8 1", "axis Mouse Y 0.4 1");
		Assert.Contains(Look(), l => l.Contains("facing east (90°), looking up 20°"));
		// Crouching lowers both the look point (0.6 to -0.4) and the arms (0.4 to -0.6) by one
		// metre, and standing raises them back; each change is given a second to finish.
		Do("down LeftControl", "wait 1");
		Assert.True(thief.isCrouching);
		Assert.Equal(-0.4f, thief.lookTransform.localPosition.y, 2);
		Transform arms = GameObject.Find("Arms").transform;
		Assert.Equal(-0.6f, arms.localPosition.y, 2);
		Do("up LeftControl", "wait 1");
		Assert.False(thief.isCrouching);
		Assert.Equal(0.6f, thief.lookTransform.localPosition.y, 2);
		Assert.Equal(0.4f, arms.localPosition.y, 2);

		// E toggles the torch, and the Beam's collider is enabled with it.
		Do("press E");
		Assert.True(thief.isTorchOn);
		Assert.True(GameObject.Find("Beam").GetComponent<Collider>().enabled);
		Do("press E");
		Assert.False(thief.isTorchOn);

		// Holding Q raises the checklist, and its item lines such as "ui: Vase" show only while it
		// is held. Letting go returns it to the pocket; 7 of 7 left means nothing is struck off
		// yet.
		Do("down Q", "wait 0.5");
		Assert.Contains("checklist (held up), 7 of 7 left:", Look());
		Assert.Contains("ui: Vase", Look());
		Do("up Q", "wait 0.5");
		Assert.Contains("checklist (in the pocket), 7 of 7 left:", Look());

		// Listed items read Take, loose objects Pick Up, doors Open or Locked, and the front door
		// Keep Searching! while the list is unfinished. The Dining point gives no prompt at all.
		Assert.Equal("Take 'Vase'", Aim(-0.5f, 1f, 3f, "Vase"));
		Assert.Equal("Pick Up", Aim(-3f, 1f, 9f, "Guitar"));
		Assert.Equal("Open", Aim(0.5f, 1f, 9f, "Pantry door panel"));
		Assert.Equal("Turn On", Aim(-3f, 1f, 3f, "Lounge light switch"));
		Assert.Equal("Keep Searching!", Aim(0f, 1f, 1.2f, "Front door"));
		Assert.Equal("Locked", Aim(0.5f, 4f, 1.5f, "Office door panel"));
		Assert.Equal("Press '2'", Aim(4.5f, 4f, 8.7f, "Button 2"));
		Assert.Null(Aim(-0.5f, 1f, 6f, "Dining"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void StealingAListedItemStrikesItOutAnotherIsCarriedThenThrownAndQuitSavesTheCount()
	{
		Begin();
		// Taking a listed item strikes it off, lowers the count, saves Looted.Vase in PlayerPrefs
		// and removes the object from the scene.
		Take(-0.5f, 1f, 3f, "Vase");
		Assert.Contains("  [x] Vase", Look());
		Assert.Contains("checklist (in the pocket), 6 of 7 left:", Look());
		Assert.Equal(1, PlayerPrefs.GetInt("Looted.Vase"));
		Assert.Null(GameObject.Find("Vase"));

		Aim(-3f, 1f, 9.4f, "Guitar");
		// Space on the unlisted guitar holds it about 1 m from the camera. Space again throws it
		// more than 0.5 m away and leaves the count at 6.
		Do("press Space", "wait 0.5");
		Assert.True(thief.isHolding);
		Vector3 held = GameObject.Find("Guitar").transform.position;
		Assert.Equal(1f, Vector3.Distance(held, thief.attachedCamera.transform.position), 1);
		Do("press Space", "wait 1");
		Assert.False(thief.isHolding);
		Assert.Contains("checklist (in the pocket), 6 of 7 left:", Look());
		Assert.True(Vector3.Distance(held, GameObject.Find("Guitar").transform.position) > 0.5f);
		Assert.Empty(Engine.exceptions);

		// Quitting the host quits the game: the count is saved for the next run.
		host.Run(new StringReader("quit"));
		Assert.True(Engine.quitRequested);
		Engine.Reset();
		Assert.Equal(1, PlayerPrefs.GetInt("Looted.Vase"));
	}

	[Fact]
	public void TheThiefEscapesOnceTheListIsDoneAndSpaceStartsAgain()
	{
		Begin();
		Aim(0f, 1f, 1.2f, "Front door");
		// Before the list is done, the front door does not let the thief escape.
		Do("press Space", "wait 1");
		Assert.DoesNotContain("text: You escaped!", Look());

		// The seven items of the default list; the gold bar comes last because the safe must be
		// opened first.
		Take(-0.5f, 1f, 3f, "Vase");
		Take(-4.8f, 1f, 2.5f, "Painting");
		Take(-4.5f, 1f, 7f, "Statue");
		Take(4f, 1f, 5.6f, "Radio");
		Take(-4.5f, 4f, 1f, "Jewellery box");
		Take(-4.6f, 4f, 8.5f, "Perfume bottle");
		OpenSafe();
		Take(4.6f, 4f, 8f, "Gold bar");
		Assert.Contains("checklist (in the pocket), 0 of 7 left:", Look());

		// With 0 left, the front door's prompt turns to Escape!, and the four seconds let the
		// escape screen's lines show.
		Assert.Equal("Escape!", Aim(0f, 1f, 1.2f, "Front door"));
		Do("press Space", "wait 4");
		List<string> shown = Look();
		Assert.Contains("text: Professional Thief", shown);
		// The escape screen shows the rating, the loot total for these seven items and a play time
		// under a minute. The escape is logged exactly once, and the checklist hint is gone.
		Assert.Contains("text: with $18500 of loot", shown);
		Assert.Contains(shown, l => l.StartsWith("text: 0 minutes "));
		Assert.Single(Engine.log, l => l.StartsWith("Escape Count: "));
		Assert.DoesNotContain("text: Hold Q to read your checklist", shown);

		// Space on the escape screen starts a fresh run: the checklist is full again, play is
		// running, and only one GameController exists after the reload.
		Do("press Space", "wait 3");
		Assert.Contains("checklist (in the pocket), 7 of 7 left:", Look());
		Assert.True(House.Instance.playLength > 0f);
		Assert.Single(Object.FindObjectsOfType<GameController>());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheOwnerArrivesFindsTheThiefAndStrikesHimDown()
	{
		Begin();
		// The red wire sets off the alarm: the owner's countdown, 180 s, comes down to a seventh.
		Take(5f, 1f, 8.5f, "Red wire");
		// 180 / 7 is about 25.7 s, hence the range of 25 to 26.5.
		Assert.InRange(House.Instance.ownerArrivalCount, 25f, 26.5f);
		// Facing the hall's north point through the 26 s wait, he finds the owner outside by its
		// end, and the front door cannot be used.
		Aim(-0.5f, 1f, 9f, "Hall north");
		Do("wait 26");
		Assert.True(House.Instance.isOwnerOutside);
		Assert.Equal("Owner is Outside!", Aim(0f, 1f, 1.2f, "Front door"));
		// Turned south toward the door, the thief waits up to 120 s, a second at a time, for the
		// owner to come in and subdue him.
		Aim(-0.5f, 1f, 9f, "Hall south");
		for(int i = 0; i < 120 && !thief.isSubdued; i++)
			Do("wait 1");
		Assert.True(thief.isSubdued);
		Do("wait 2");
		// The owner (a kangaroo by chance or on Australia Day, the reaper at Halloween).
		string[] failed = { "You were subdued by the owner!", "You were punched out by a Kangaroo!", "The Reaper has doomed your soul!" };
		// The message is picked with the owner's characterType as an index, so the array must
		// follow that enum's order: the owner, the kangaroo, the reaper.
		Assert.Contains("text: " + failed[(int)House.Instance.owner.characterType], Look());

		// Space restarts the run, and the owner is no longer home.
		Do("press Space", "wait 3");
		Assert.False(House.Instance.isOwnerHome);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PauseChangesOptionsByClicksSavesThemOnUnpauseSignsInAndAHeldEscapeQuits()
	{
		Begin();
		// Pausing disables ThiefInput, so keys and the mouse drive only the menu.
		Do("press Escape");
		Assert.Contains("text: Paused", Look());
		Assert.False(thief.GetComponent<ThiefInput>().enabled);
		// Invert Y: On shows that the toggle took the click.
		Do("click 612 432", "click 640 274");
		Assert.Contains("text: Invert Y: On", Look());
		// Unpausing enables input again, turns off the option objects read by name through Get,
		// and writes the options to PlayerPrefs.
		Do("press Escape");
		Assert.True(thief.GetComponent<ThiefInput>().enabled);
		PauseScreen pause = Object.FindObjectOfType<PauseScreen>();
		Assert.All(new[] { "_deadzone", "_yAxisInvert", "_checklistFix" }, option => Assert.False(((Behaviour)Get(pause, option)).enabled));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("Options.Volume"), 2);
		Assert.Equal(1, PlayerPrefs.GetInt("Options.InvertY"));

		Do("press Escape");
		// A failed sign-in leaves the login; a good one shows the trophies.
		Do("click 640 180");
		Assert.Contains("text: Login to GameJolt", Look());
		// SignedIn repeats the same click, this time with a sign-in that succeeds.
		SignedIn("click 640 180");
		Assert.Contains("text: Show Trophies", Look());
		// The submitted 50 s time shows as 0:50.00 once the pause menu is closed and opened again.
		Leaderboard.SubmitTime(50f);
		Do("press Escape", "press Escape");
		Assert.Contains("text: Best Time: 0:50.00", Look());
		Do("click 640 180");
		Assert.Contains("Show Trophies!", Engine.log);
		// Holding Escape for 2 s quits the game instead of toggling pause.
		Do("hold Escape 2");
		Assert.True(Engine.quitRequested);
		Assert.Empty(Engine.exceptions);
	}
}
