/*
 * Plays the whole house built by HouseScene through HouseGameTest. Each test calls Begin, places
 * the thief with Aim or Use at fixed standing points, and moves time on with typed wait and axis
 * commands. Achievements are recognised by their unlock line in Engine.log. Several tests spawn
 * the owner at once with DoInstantSpawn and send him searching or chasing to check where he goes
 * and what he reacts to.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The house's objects played in the house: the alarm, the lights, drawers and doors, the toaster,
/// wine, teddy bears, the barbecue, the kill trigger, the rooms and the stairs.
/// </summary>
public class HouseObjectsPlayTests : HouseGameTest
{
	private static bool Achieved(string achievement)
	{
		// The match is on the full unlock line, "Achievement Unlocked: " followed by the name.
		return Engine.log.Contains("Achievement Unlocked: " + achievement);
	}

	[Fact]
	public void TheSafeOpenedWhileTheOwnerIsAwaySetsOffTheAlarmAndBringsHimSooner()
	{
		Begin();
		// A short wait for the owner, to see him come.
		SceneData.Set(House.Instance, "_ownerArrivalCountdown", 20f);
		foreach(string button in new[] { "2", "5", "6", "9" })
			Use(4.5f, 4f, 8.7f, "Button " + button);
		float before = House.Instance.ownerArrivalCount;
		Use(4.5f, 4f, 8.7f, "Button OK");
		float left = House.Instance.ownerArrivalCount;
		// Keying OK with the owner away cuts his remaining countdown to 0.35 of what it was. The
		// 0.2 s of slack covers the frames and the 0.1 s wait that Use spends after the read.
		Assert.InRange(left, before * 0.35f - 0.2f, before * 0.35f);
		Assert.True(GameObject.Find("Alarm").GetComponent<AudioSource>().isPlaying);
		Assert.True(GameObject.Find("Alarm").GetComponent<LightBlinker>().isBlinking);
		// Half a second before the countdown ends he isn't home yet, and a second later he has
		// arrived outside.
		Do("wait " + (left - 0.5f));
		Assert.False(House.Instance.isOwnerHome);
		Do("wait 1");
		Assert.True(House.Instance.isOwnerOutside);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void WithTheOwnerSearchingInsideTheOpenedSafeAndTheGreenWireSendHimToThem()
	{
		Begin();
		Aim(4.5f, 4f, 8.7f, "Button 2");
		// The thief is placed at the keypad first, and then the owner spawns inside at once.
		House.Instance.DoInstantSpawn();
		Do("wait 0.1");
		// He searches the hall's far end (where he searches is by chance, and the spawn draws by date).
		House.Instance.owner.DoSearch(new Vector3(-0.5f, 1f, 9f), false);
		float countdown = House.Instance.ownerArrivalCount;
		OpenSafe();
		Assert.Contains("OWNER WILL CHECK THE SAFE!", Engine.log);
		Assert.True(GameObject.Find("Alarm").GetComponent<AudioSource>().isPlaying);
		// With the owner already inside, the opened safe leaves his countdown alone and sends him
		// to check the safe instead.
		Assert.Equal(countdown, House.Instance.ownerArrivalCount);

		// Cutting the green wire logs "Check power box!", darkens the hall light, and makes the
		// pantry switch show No Power.
		Use(5f, 1f, 8.5f, "Green wire");
		Assert.Contains("Check power box!", Engine.log);
		Assert.False(GameObject.Find("Hall light").GetComponent<Light>().enabled);
		Assert.Equal("No Power", Aim(3f, 1f, 9.5f, "Pantry light switch"));
		HomeOwner owner = House.Instance.owner;
		// The owner gets up to 30 waits of 0.5 s, 15 s in all, to reach the Pantry. The room check
		// also covers moments when he is in no room.
		for(int i = 0; i < 30 && !(owner.room && owner.room.name == "Pantry"); i++)
			Do("wait 0.5");
		Assert.Equal("Pantry", owner.room.name);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ALightSwitchTurnsItsLightOnAndOffWithLeverAndClickAndABulbMayBreak()
	{
		Begin();
		Light light = GameObject.Find("Lounge light").GetComponent<Light>();
		LightSwitch lightSwitch = GameObject.Find("Lounge light switch").GetComponent<LightSwitch>();
		Transform lever = lightSwitch.transform.Find("Lever");
		Assert.Equal("Turn On", Use(-3f, 1f, 3f, "Lounge light switch"));
		Assert.True(light.enabled);
		// The lever stands at 70 degrees about x when on and at 0 when off, and the switch's
		// AudioSource plays on each press.
		Assert.Equal(70f, lever.localEulerAngles.x, 1);
		Assert.True(lightSwitch.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("Turn Off", Use(-3f, 1f, 3f, "Lounge light switch"));
		Assert.False(light.enabled);
		Assert.Equal(0f, lever.localEulerAngles.x, 1);

		// One in _breakingOdds turn-ons breaks a bulb: 1 makes it this one.
		SceneData.Set(lightSwitch, "_breakingOdds", 1);
		float intensity = light.intensity;
		// Over the 2 s wait the light comes on and brightens, and the bulb breaks between 2 and
		// 2.6 s after the press, logging "Breaking!" and playing its sound.
		Use(-3f, 1f, 3f, "Lounge light switch", 2f);
		Assert.True(light.enabled);
		Assert.True(light.intensity > intensity);
		Assert.DoesNotContain("Breaking!", Engine.log);
		Do("wait 0.6");
		Assert.False(light.enabled);
		Assert.Contains("Breaking!", Engine.log);
		Assert.True(light.GetComponent<AudioSource>().isPlaying);
		Use(-3f, 1f, 3f, "Lounge light switch");
		Use(-3f, 1f, 3f, "Lounge light switch");
		// Two more presses leave the switch on, but the broken bulb stays dark.
		Assert.True(lightSwitch.isTurnedOn);
		Assert.False(light.enabled);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheDrawersAndTheWardrobesSlidingDoorOpenAndShut()
	{
		Begin();
		Transform drawer = GameObject.Find("Hall table drawer").transform;
		Assert.Equal("Open", Use(-0.3f, 1f, 3f, "Hall table drawer front"));
		// Opening plays the drawer's first AudioSource and closing its second. The drawer moves
		// between x -1.4 and -1 within a second.
		Assert.True(drawer.GetComponents<AudioSource>()[0].isPlaying);
		Do("wait 1");
		Assert.Equal(-1f, drawer.position.x, 1);
		Assert.Equal("Close", Use(-0.3f, 1f, 3f, "Hall table drawer front"));
		Assert.True(drawer.GetComponents<AudioSource>()[1].isPlaying);
		Do("wait 1");
		Assert.Equal(-1.4f, drawer.position.x, 1);

		Transform door = GameObject.Find("Wardrobe sliding door").transform;
		Assert.Equal("Open", Use(0.5f, 4f, 8.5f, "Wardrobe sliding door", 1f));
		// The sliding door moves along z from 8.5 to 7.3 when it opens and back when it shuts.
		Assert.Equal(7.3f, door.position.z, 1);
		Assert.Equal("Close", Use(0.5f, 4f, 8.5f, "Wardrobe sliding door", 1f));
		Assert.Equal(8.5f, door.position.z, 1);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheToasterPopsItsTwoSlicesAfterASecond()
	{
		Begin();
		Transform lever = GameObject.Find("Toaster lever").transform;
		float up = lever.position.y;
		// Nothing in the game pops it: its context menu ("Eject") does.
		Object.FindObjectOfType<Toaster>().DoPop();
		Do("wait 0.5");
		Rigidbody[] slices = Object.FindObjectsOfType<Rigidbody>().Where(b => b.name.StartsWith("Bread slice")).ToArray();
		Assert.Equal(2, slices.Length);
		// Half a second after the pop both slices sit at 1.14. By 1.1 s they are above 1.2 with
		// the lever back up and a toaster sound playing, and by 2.1 s they settle between 1.1 and
		// 1.15, where they can be picked up.
		Assert.All(slices, s => Assert.Equal(1.14f, s.position.y, 2));
		Do("wait 0.6");
		Assert.Contains(GameObject.Find("Toaster").GetComponents<AudioSource>(), s => s.isPlaying);
		Assert.Equal(up, lever.position.y, 3);
		Assert.All(slices, s => Assert.True(s.position.y > 1.2f));
		Do("wait 1");
		Assert.All(slices, s => Assert.InRange(s.position.y, 1.1f, 1.15f));
		Assert.Equal("Pick Up", Aim(2.5f, 1f, 5.8f, slices[0].name));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AWineBottlePopsItsCorkAndPoursWhileTippedUntilEmpty()
	{
		Begin();
		GameObject bottle = GameObject.Find("Wine bottle 8");
		Transform cork = bottle.transform.Find("Cork");
		ParticleSystem wine = bottle.GetComponentInChildren<ParticleSystem>();
		// Nothing in the game pops it: its context menu ("Pop") does.
		bottle.GetComponent<WineBottle>().DoPop();
		// The cork's height is taken before any step, so the later read compares against its
		// corked place. After 0.1 s the cork has no parent, has risen and has a Rigidbody.
		float corked = cork.position.y;
		Do("wait 0.1");
		Assert.Null(cork.parent);
		Assert.True(cork.position.y > corked);
		Assert.True(cork.GetComponent<Rigidbody>());
		Assert.True(bottle.GetComponent<AudioSource>().isPlaying);

		// Held, and tipped by looking up.
		Use(-5f, 1f, 9f, "Wine bottle 8", 0.3f);
		// Looking up tips the held bottle and it pours, and looking back down stops it. Tipped
		// again, it empties within 4 s and stays past 80 degrees without pouring.
		Do("axis Mouse Y 1 2");
		Assert.True(wine.isPlaying);
		Do("axis Mouse Y -1 2");
		Assert.False(wine.isPlaying);
		Do("axis Mouse Y 1 2");
		Assert.True(wine.isPlaying);
		Do("wait 4");
		Assert.True(Vector3.Angle(Vector3.up, bottle.transform.up) > 80f);
		Assert.False(wine.isPlaying);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TenWineBottlesSmashedAfterTheOwnerCameGiveSmashed()
	{
		Begin();
		// The owner spawns before bottle 2, so bottles 2 to 11 are the ten smashed after he came,
		// and the achievement appears only with the eleventh.
		for(int i = 1; i <= 11; i++)
		{
			if(i == 2)
			{
				House.Instance.DoInstantSpawn();
				Do("wait 0.1");
				// Away upstairs while the thief smashes.
				House.Instance.owner.DoSearch(new Vector3(-4f, 4f, 8f), true);
			}
			// Bottles 7 and on are reached from x -5 and the first six from -4.5. Each is taken,
			// then pressed at the sideboard, and is gone afterwards.
			Use(i > 6 ? -5f : -4.5f, 1f, 9f, "Wine bottle " + i);
			Use(-4f, 1f, 7.5f, "Sideboard", 0.3f);
			Assert.False(GameObject.Find("Wine bottle " + i));
			Assert.Equal(i == 11, Achieved("Smashed"));
		}
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheClosetChangersAndTheFridgeDressTheBearsShutInThemForTheirAchievements()
	{
		Begin();
		TeddyBear wardrobe = GameObject.Find("Wardrobe teddy bear").GetComponent<TeddyBear>();
		TeddyBear lounge = GameObject.Find("Lounge teddy bear").GetComponent<TeddyBear>();
		TeddyBear bedroom = GameObject.Find("Bedroom teddy bear").GetComponent<TeddyBear>();

		// The wardrobe's cabinet (two doors) makes a security bear.
		Use(4f, 4f, 8.3f, "Wardrobe cabinet door 1 panel");
		Use(4f, 4f, 8.3f, "Wardrobe cabinet door 2 panel", 0.6f);
		Use(4.5f, 4f, 7f, "Wardrobe teddy bear");
		Use(4f, 4f, 8.3f, "Wardrobe cabinet", 1f);
		Use(4f, 4f, 8.3f, "Wardrobe cabinet door 1 panel");
		Assert.False(wardrobe.isSecurityBear);
		Use(4f, 4f, 8.3f, "Wardrobe cabinet door 2 panel", 0.6f);
		Assert.True(wardrobe.isSecurityBear);
		Assert.NotNull(wardrobe.transform.Find("Security kit(Clone)"));

		// The same bear in the pantry's cupboard (one door) turns thief: still one bear.
		Use(4f, 1f, 8.4f, "Pantry cupboard door 1 panel", 0.6f);
		Use(4f, 4f, 8.3f, "Wardrobe cabinet door 1 panel", 0.6f);
		Use(4f, 4f, 8.3f, "Wardrobe teddy bear");
		Use(4f, 1f, 8.4f, "Pantry cupboard", 1f);
		Use(4f, 1f, 8.4f, "Pantry cupboard door 1 panel", 0.6f);
		Assert.True(wardrobe.isThiefBear);
		Assert.NotNull(wardrobe.transform.Find("Thief kit(Clone)"));
		Assert.Null(wardrobe.transform.Find("Security kit(Clone)"));
		Assert.False(Achieved("ItsMyFirstDay"));

		// Another bear in the wardrobe's cabinet: a security bear and a different thief bear.
		Use(4f, 4f, 8.3f, "Wardrobe cabinet door 2 panel", 0.6f);
		Use(-4.5f, 1f, 4.5f, "Lounge teddy bear");
		Use(4f, 4f, 8.3f, "Wardrobe cabinet", 1f);
		Use(4f, 4f, 8.3f, "Wardrobe cabinet door 1 panel");
		Use(4f, 4f, 8.3f, "Wardrobe cabinet door 2 panel", 0.6f);
		Assert.True(lounge.isSecurityBear);
		Assert.True(Achieved("ItsMyFirstDay"));

		// A bear shut in the fridge.
		Use(4.2f, 1f, 0.6f, "Fridge door panel", 0.8f);
		Use(-4.5f, 4f, 4.5f, "Bedroom teddy bear");
		Use(4.2f, 1f, 0.6f, "Fridge", 1f);
		Assert.False(Achieved("PolarBear"));
		Use(4.2f, 1f, 1.4f, "Fridge door panel", 0.8f);
		Assert.True(bedroom.isPolarBear);
		Assert.True(Achieved("PolarBear"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheShrimpOnTheBarbecueGivesShrimpOnBBQ()
	{
		Begin();
		// The shrimp is picked up and then pressed onto the grill.
		Assert.Equal("Pick Up", Use(4.8f, 1f, 5.6f, "Shrimp body"));
		Use(4.5f, 1f, 5.1f, "Barbecue grill", 1f);
		Assert.True(Achieved("ShrimpOnBBQ"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AThiefFallenOutOfTheWorldIsSubduedAndFails()
	{
		Begin();
		// Below the floor at y -3, within 2 s the thief is subdued with "Caught!" shown. Outside
		// any closet, this gives no ClosetClobbering.
		thief.transform.position = new Vector3(0f, -3f, 5f);
		Do("wait 2");
		Assert.True(thief.isSubdued);
		Assert.Contains("text: Caught!", Look());
		Assert.False(Achieved("ClosetClobbering"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void SubduedInAClosetGivesClosetClobbering()
	{
		Begin();
		// Aiming from (4,1,8.5) leaves the thief in the Pantry. The owner then spawns and is set
		// to chase him, with up to 30 s to subdue him there.
		Aim(4f, 1f, 8.5f, "Pantry cupboard");
		House.Instance.DoInstantSpawn();
		Do("wait 0.1");
		House.Instance.owner.DoChase(thief.gameObject);
		for(int i = 0; i < 60 && !thief.isSubdued; i++)
			Do("wait 0.5");
		Assert.Equal("Pantry", thief.room.name);
		Assert.True(Achieved("ClosetClobbering"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void RoomsTrackWhoIsInThemAndTheStairsSetClimbing()
	{
		Begin();
		// Walking forward for 1.5 s enters the Lounge, and walking back for 1.5 s returns to the
		// Hall.
		Aim(-0.5f, 1f, 2f, "Lounge door");
		Do("axis Vertical 1 1.5");
		Assert.Contains(Look(), l => l.Contains(" in the Lounge,"));
		Do("axis Vertical -1 1.5");
		Assert.Contains(Look(), l => l.Contains(" in the Hall,"));
		Aim(1.25f, 1f, 3f, "Stairs top");
		Do("axis Vertical 1 1");
		// One second up the stairs, the thief is climbing. Three more seconds bring him off them
		// into the Landing.
		Assert.True(thief.isClimbingStairs);
		Do("axis Vertical 1 3");
		Assert.False(thief.isClimbingStairs);
		Assert.Contains(Look(), l => l.Contains(" in the Landing,"));

		// The owner, the thief out of his sight in the dark dining room.
		Aim(-4f, 1f, 9f, "Guitar");
		House.Instance.DoInstantSpawn();
		Do("wait 0.1");
		HomeOwner owner = House.Instance.owner;
		// The owner spawns in the Hall.
		Assert.Equal("Hall", owner.room.name);
		owner.DoSearch(new Vector3(-4f, 4f, 3f), true);
		string rooms = "Hall";
		bool climbed = false;
		// Up to 50 waits of 0.2 s, 10 s in all. rooms appends each new room he enters and skips
		// repeats and moments with no room, so "Hall Landing Bedroom" shows he went up the stairs.
		for(int i = 0; i < 50 && !rooms.EndsWith("Bedroom"); i++)
		{
			Do("wait 0.2");
			// climbed records whether he was on the stairs at any of the sampled moments.
			climbed |= owner.isClimbingStairs;
			if(owner.room && !rooms.EndsWith(owner.room.name))
				rooms += " " + owner.room.name;
		}
		Assert.Equal("Hall Landing Bedroom", rooms);
		Assert.True(climbed);
		Assert.False(owner.isClimbingStairs);
		Assert.Empty(Engine.exceptions);
	}
}
