using System;
using System.IO;
using UnityEngine;
using WellFired;
using Xunit;

/// <summary>
/// The home owner in the house: his arrival, search, lights, senses, chase and strike, doors and
/// pause. Where no player input leads him, the tests make the game's own calls (the house's spawn,
/// the owner's searches) and shorten his timers on the live objects.
/// </summary>
public class OwnerTests : HouseGameTest
{
	private HomeOwner owner;

	/// <summary>Brings the owner in at the front door at once (the house's instant spawn); he starts
	/// searching on his first frame.</summary>
	private void Spawn()
	{
		House.Instance.DoInstantSpawn();
		owner = House.Instance.owner;
		Engine.Step(Host.FrameLength);
	}

	/// <summary>The thief far outside, out of everyone's sight.</summary>
	private void Hide()
	{
		thief.transform.position = new Vector3(-15f, 1f, -15f);
		Engine.Step(Host.FrameLength);
	}

	private void Place(float x, float y, float z, float heading)
	{
		owner.transform.position = new Vector3(x, y, z);
		owner.transform.rotation = Quaternion.Euler(0f, heading, 0f);
	}

	/// <summary>Steps frames until done, for at most the given seconds; whether it got done.</summary>
	private static bool RunUntil(Func<bool> done, float seconds)
	{
		for(float t = 0f; t < seconds && !done(); t += Host.FrameLength)
			Engine.Step(Host.FrameLength);
		return done();
	}

	private static readonly Vector3 PantryNode = new Vector3(4f, 1f, 8.5f);

	[Fact]
	public void TheOwnerIsOutsideWhileHisArrivalPlaysThenComesInAndSearchesHisFloor()
	{
		Begin();
		// An arrival cancelled as it plays brings no one and ends; the next one plays through.
		HomeOwnerSpawner spawner = (HomeOwnerSpawner)Get(House.Instance, "_ownerSpawner");
		spawner.DoSpawn();
		Do("wait 1");
		spawner.CancelSpawn();
		Do("wait 0.1");
		Assert.False(spawner.isSpawning || spawner.isSpawned);
		SetField(House.Instance, "_ownerArrivalCountdown", 0.1f);
		Do("wait 0.2");
		float arrived = Time.time;
		Assert.True(GameObject.Find("Arrival").GetComponent<USSequencer>().IsPlaying);
		Assert.Equal("Owner is Outside!", Aim(0f, 1f, 1.2f, "Front door"));
		Hide();
		Assert.True(RunUntil(() => House.Instance.owner, 7f));
		Assert.InRange(Time.time - arrived, 5.8f, 6.2f);
		Assert.False(House.Instance.isOwnerOutside);
		owner = House.Instance.owner;
		Engine.Step(Host.FrameLength);
		Assert.Equal("Hall", owner.room.name);
		Assert.IsType<HomeOwner.Search>(owner.CurrentState);
		Assert.InRange(owner.movement.destination.y, 0f, 2.5f);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void HeLooksAroundSearchesTheClosetNowAndThenAndTakesTheStairsToTheOtherFloor()
	{
		Begin();
		Hide();
		Spawn();
		((HomeOwner.LookAround.Data)Get(owner, "_lookingAround")).length = 0.5f;
		// In the hall (away from the stairs) he turns, looks, then searches on: two times in five the
		// hall's closet, the pantry.
		bool closet = false;
		for(int i = 0; i < 30 && !closet; i++)
		{
			Place(-1f, 1f, 6f, 0f);
			owner.DoLookAround();
			Run(0.4f);
			Assert.InRange(owner.transform.eulerAngles.y, 30f, 91f);
			Run(0.2f);
			Assert.IsType<HomeOwner.Search>(owner.CurrentState);
			closet = owner.movement.destination == PantryNode;
		}
		Assert.True(closet);

		// By the stairs' foot, once floors may be changed, he goes up to the landing and looks around.
		HomeOwner.FloorChange.Data floor = (HomeOwner.FloorChange.Data)Get(owner, "_floor");
		floor.changeLimit = 0f;
		Place(1.25f, 1f, 2.5f, 0f);
		owner.DoLookAround();
		Run(0.6f);
		Assert.IsType<HomeOwner.FloorChange>(owner.CurrentState);
		Assert.True(RunUntil(() => owner.CurrentState is HomeOwner.LookAround, 6f));
		Assert.Equal("Landing", owner.room.name);
		// Having just changed floors, he searches on upstairs.
		floor.changeLimit = 15f;
		Assert.True(RunUntil(() => owner.CurrentState is HomeOwner.Search, 2f));
		Assert.InRange(owner.movement.destination.y, 3f, 5f);
		// Sent to search a place on the other floor, he takes the stairs down and searches it.
		owner.DoChangeFloor(PantryNode);
		Assert.IsType<HomeOwner.FloorChange>(owner.CurrentState);
		Assert.True(RunUntil(() => owner.movement.destination == PantryNode, 10f));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void InADarkRoomHeTurnsTheLightsOnAndSearchesOn()
	{
		Begin();
		Hide();
		Spawn();
		LightSwitch lounge = GameObject.Find("Lounge light switch").GetComponent<LightSwitch>();
		owner.DoSearch(new Vector3(-4f, 1f, 2.5f), false);
		Assert.True(RunUntil(() => owner.CurrentState is HomeOwner.ToggleLight, 5f));
		Assert.Equal("Lounge", owner.room.name);
		Assert.True(RunUntil(() => lounge.isTurnedOn, 3f));
		Assert.False(owner.room.isDark);
		Assert.True(RunUntil(() => owner.CurrentState is HomeOwner.Search, 2f));
		Assert.Contains("Go to previous location!", Engine.log);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheTorchsBeamInHisSightSendsHimToSearchThereUntilThePrioritySearchTimesOut()
	{
		Begin();
		// The thief in the lounge lights the hall's east wall through the doorway.
		Aim(-5.5f, 1f, 2.2f, "Kitchen");
		Do("press E");
		Spawn();
		((HomeOwner.Search.Data)Get(owner, "_searching")).priorityTimeout = 1f;
		Place(-1.5f, 1f, 9.5f, 180f);
		Assert.True(RunUntil(() => Engine.log.Contains("Searching for torch light!"), 0.2f));
		Assert.Contains("Priority Search!", Engine.log);
		Assert.Equal(new Vector3(-4f, 1f, 2.5f), owner.movement.destination);
		Do("press E");
		Hide();
		Assert.True(RunUntil(() => Engine.log.Contains("Priority Timeout!"), 1.2f));
		Assert.IsType<HomeOwner.Search>(owner.CurrentState);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void HeHearsTheThiefsRunningStepsButNotHisCrouchedOnesNorWhileChasing()
	{
		Begin();
		// The thief in the dark dining room, the owner searching in the hall beyond its wall.
		Aim(-4f, 1f, 5.6f, "Guitar");
		Spawn();
		Place(-0.5f, 1f, 5f, 180f);
		owner.DoSearch(new Vector3(0f, 1f, 1.5f), false);
		// Where he searches next is by chance: a seed that keeps him in earshot.
		UnityEngine.Random.InitState(0);
		// The footsteps' players pick a clip as a step plays.
		AudioSource thiefSteps = thief.transform.Find("Avatar/Feet").audio, ownerSteps = owner.transform.Find("Avatar/Feet").audio;
		Do("down LeftControl", "axis Vertical 1 2", "up LeftControl");
		Assert.StartsWith("Thief footstep", thiefSteps.clip.name);
		Assert.StartsWith("Footstep", ownerSteps.clip.name);
		Assert.DoesNotContain("HEARD SOMETHING!", Engine.log);
		Assert.IsNotType<HomeOwner.Chase>(owner.CurrentState);
		Aim(-4f, 1f, 5.6f, "Guitar");
		Do("down LeftShift", "axis Vertical 1 2", "up LeftShift");
		int heard = Engine.log.FindAll(l => l == "HEARD SOMETHING!").Count;
		Assert.NotEqual(0, heard);
		Assert.Equal(new Vector3(-4f, 1f, 7.5f), owner.movement.destination);
		// Chasing, he doesn't turn to sounds.
		owner.DoChase(thief.gameObject);
		Aim(-4f, 1f, 5.6f, "Guitar");
		Do("down LeftShift", "axis Vertical 1 1", "up LeftShift");
		Assert.Equal(heard, Engine.log.FindAll(l => l == "HEARD SOMETHING!").Count);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void InTheDarkHeSeesTheThiefByHisTorchAndInHisOwnRoomOnlyNearWhileMoving()
	{
		Begin();
		// The power is cut: every room is dark and no switch works.
		Take(5f, 1f, 8.5f, "Green wire");
		// The thief in the lounge, in the owner's sight through the doorway.
		Aim(-5f, 1f, 2f, "Hall south");
		Spawn();
		Place(0f, 1f, 2f, -90f);
		owner.StopMoving();
		Run(1f);
		Assert.IsType<HomeOwner.Search>(owner.CurrentState);
		Do("press E");
		Assert.True(RunUntil(() => owner.CurrentState is HomeOwner.Chase, 0.2f));

		// In the lounge with him, close behind him: unseen while he stands, seen once he walks.
		Do("press E");
		thief.transform.position = new Vector3(-4f, 1f, 0.6f);
		owner.DoSearch();
		Place(-4f, 1f, 2f, 0f);
		owner.StopMoving();
		Run(1f);
		Assert.IsType<HomeOwner.Search>(owner.CurrentState);
		Assert.Equal("Lounge", owner.room.name);
		owner.DoSearch(new Vector3(-4f, 1f, 7.5f), false);
		Assert.True(RunUntil(() => !(owner.CurrentState is HomeOwner.Search), 0.5f));
		Assert.IsType<HomeOwner.Chase>(owner.CurrentState);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void SeenInALitRoomTheThiefIsChasedAndOutOfSightChargedAtThenSearchedFor()
	{
		// No holiday's props: Halloween's ghost would stand in the way of his charge.
		Begin(SeasonHoliday.None);
		thief.transform.position = new Vector3(-0.5f, 1f, 7f);
		Spawn();
		Assert.IsType<HomeOwner.Chase>(owner.CurrentState);
		Assert.Contains("Spoting in a lite room!Hall", Engine.log);
		Run(0.3f);
		Assert.True(owner.avatar.enableHeadIK);
		Assert.Equal(thief.position.z, owner.avatar.headIKTarget.position.z, 1);

		// Into the dining room, out of his sight: he charges at where he lost him, and away.
		thief.transform.position = new Vector3(-4f, 1f, 8.5f);
		Run(0.1f);
		Assert.IsType<HomeOwner.ChargeAtTarget>(owner.CurrentState);
		Hide();
		Assert.True(RunUntil(() => owner.CurrentState is HomeOwner.Search, 5f));
		Assert.Contains("Reach Destination!", Engine.log);
		Assert.Contains("Priority Search!", Engine.log);
		Assert.Equal("Dining", owner.room.name);
		Assert.False(owner.avatar.enableHeadIK);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AKangarooByItsChanceKicksTheCrouchingThiefOutOnTheGroundFloor()
	{
		Begin(spawn: "_kangeroo");
		// With chance 2 the roll (0 or 1) always brings the kangaroo.
		((HomeOwnerSpawner.Spawn)Get(Get(House.Instance, "_ownerSpawner"), "_kangeroo")).chance = 2;
		Aim(-0.5f, 1f, 2.2f, "Hall north");
		Do("down LeftControl", "wait 1");
		Spawn();
		Assert.Equal(HomeOwner.CharacterType.Kangaroo, owner.characterType);
		Assert.True(RunUntil(() => owner.CurrentState is HomeOwner.Kick, 1f));
		Assert.True(RunUntil(() => thief.isSubdued, 3f));
		Assert.True(owner.avatar.animator.GetBool(PersonAvatar.IsKickingID));
		Do("wait 2");
		Assert.Contains("text: You were punched out by a Kangaroo!", Look());
		Assert.True(Achievements.HasAchieved(Achievements.Identity.DownUnder));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void HeOpensUnlocksShutsAndSlidesTheDoorsInHisWayAndPushesWhatHeBumps()
	{
		Begin();
		// The thief leaves the pantry's cupboard open and throws the guitar down the hall.
		Aim(3f, 1f, 8.8f, "Pantry cupboard door 1 panel");
		Do("press Space", "wait 1");
		Aim(-3f, 1f, 9.4f, "Guitar");
		Do("press Space", "wait 0.5");
		Aim(0f, 1f, 5f, "Hall north");
		Do("press Space", "wait 2");
		Transform guitar = GameObject.Find("Guitar").transform;
		Vector3 lying = guitar.position;
		Hide();
		Spawn();

		owner.DoSearch(PantryNode, false);
		Run(8f);
		Assert.True(GameObject.Find("Pantry door").GetComponent<Door>().isOpen);
		Assert.False(GameObject.Find("Pantry cupboard door 1").GetComponent<Door>().isOpen);
		Assert.True(Vector3.Distance(lying, guitar.position) > 0.1f);

		Door office = GameObject.Find("Office door").GetComponent<Door>();
		owner.DoSearch(new Vector3(4f, 4f, 3f), false);
		Assert.True(RunUntil(() => office.isOpen, 10f));
		Assert.False(office.isLocked);

		SlidingDoor wardrobe = GameObject.Find("Wardrobe sliding door").GetComponent<SlidingDoor>();
		owner.DoSearch(new Vector3(4f, 4f, 8f), false);
		Assert.True(RunUntil(() => wardrobe.isOpen, 8f));
		Assert.True(RunUntil(() => owner.room.name == "Wardrobe", 2f));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PauseHoldsHisArrivalAndHimAndUnpauseLetsThemGoOn()
	{
		Begin();
		Hide();
		SetField(House.Instance, "_ownerArrivalCountdown", 0.1f);
		Do("wait 1", "press Escape", "wait 8");
		Assert.False(GameObject.Find("Arrival").GetComponent<USSequencer>().IsPlaying);
		Assert.Null(House.Instance.owner);
		Do("press Escape", "wait 6");
		owner = House.Instance.owner;
		Assert.NotNull(owner);

		Do("press Escape");
		Vector3 at = owner.position;
		Do("wait 2");
		Assert.Equal(at, owner.position);
		Assert.False(owner.enabled);
		Assert.False(owner.GetComponent<MeleeController>().enabled);
		Do("press Escape", "wait 1");
		Assert.True(owner.enabled);
		Assert.True(Vector3.Distance(at, owner.position) > 1f);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void OnAustraliaDayTheKangarooComes()
	{
		string kangaroo = ExampleRun.At("2027-01-26 20:00:00", prefsDir, "wait 3", "press Space", "wait 200", "look");
		Assert.Contains("text: You were punched out by a Kangaroo!", kangaroo);
		Assert.Contains("Achievement Unlocked: DownUnder", kangaroo);
	}
}
