/*
 * Tests firearms, projectiles, grenades and volleys. Each test builds a small scene inside
 * Engine.Build, sets private fields through SetField, advances time with Run or Engine.Step, and
 * checks ammo, spawned objects, health and effects. The helpers make the shared pieces: a bullet
 * prefab, a Health target with a box collider, a thrown grenade, a volley shell facing +x and a
 * wall. Guns get 0.3 s after being built before their first shot.
 */
using UnityEngine;
using Xunit;

public class WeaponsTests : EngineTest
{
	/// <summary>A projectile prefab: a Bullet (still unless given a speed), a small sphere and a kinematic body.</summary>
	private static GameObject BulletPrefab(string name, float speed, bool trigger = false)
	{
		// A speed of 0 keeps each spawned bullet where it was made, so tests can count bullets
		// with FindObjectsOfType. The mask of -1 lets a bullet hit every layer.
		GameObject prefab = Engine.Prefab(name);
		prefab.AddComponent<SphereCollider>().radius = 0.05f;
		prefab.GetComponent<SphereCollider>().isTrigger = trigger;
		prefab.AddComponent<Rigidbody>().isKinematic = true;
		Bullet bullet = prefab.AddComponent<Bullet>();
		SetField(bullet, "_speed", speed);
		SetField(bullet, "_layerMask", (LayerMask)(-1));
		return prefab;
	}

	private static Health Target(string name, Vector3 position, int layer = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.layer = layer;
		go.AddComponent<BoxCollider>();
		return go.AddComponent<Health>();
	}

	/// <summary>
	/// Each round must fire. The 0.3 s wait covers the fire interval, which the automatic fire test
	/// shows is longer than 0.1 s.
	/// </summary>
	private static void FireRounds(FireArm gun, int rounds)
	{
		for(int i = 0; i < rounds; i++)
		{
			Assert.True(gun.DoFire());
			Run(0.3f);
		}
	}

	[Fact]
	public void ClipAndAmmoFollowShotsReloadsAndRefills()
	{
		AutomaticFirearm gun = null;
		Engine.Build(() =>
		{
			gun = new GameObject("rifle").AddComponent<AutomaticFirearm>();
			SetField(gun, "_projectile", Engine.Prefab("round"));
		});
		int expended = 0, emptied = 0;
		gun.OnAmmoExpend += g => expended++;
		gun.OnAmmoEmpty += g => emptied++;
		Run(0.3f);
		// With this clip set, an immediate reload is refused. Two shots then empty the clip, and a
		// third shot is refused until a reload spends the one spare clip.
		gun.SetClip(1, 2, 2);
		Assert.False(gun.DoReload());
		FireRounds(gun, 2);
		Assert.False(gun.DoFire());
		Run(0.3f);
		Assert.True(gun.DoReload());
		Assert.Equal(0, gun.clip.clips);
		FireRounds(gun, 2);
		// Four shots over two clips raise OnAmmoExpend once per shot but OnAmmoEmpty only once.
		// With no ammo and no spare clip, reload fails.
		Assert.Equal(4, expended);
		Assert.Equal(1, emptied);
		Assert.False(gun.hasAmmo);
		Assert.False(gun.DoReload());
		gun.AddClip();
		gun.AddClip();
		gun.AddClip();
		// Three AddClip calls from zero leave two spare clips, so the count stops at 2.
		Assert.Equal(2, gun.clip.clips);
		gun.SetClip(0, 5, 20);
		gun.SetAmmo(45);
		Assert.Equal(45, gun.clip.totalAmmo);
		gun.SetClip(0, 5, 0);
		Assert.Throws<System.ArgumentException>(() => gun.SetAmmo(10));
	}

	[Fact]
	public void AReloadSpendsOneSpareClipAndHoldsFireForItsLength()
	{
		AutomaticFirearm gun = null;
		Engine.Build(() => gun = new GameObject("pistol").AddComponent<AutomaticFirearm>());
		Run(0.3f);
		Assert.True(gun.canFire);
		gun.clip.ammo = 0;
		Assert.True(gun.DoReload());
		// The default gun refills its clip to 20 and goes from 5 spare clips to 4.
		Assert.Equal(new[] { 20, 4 }, new[] { gun.clip.ammo, gun.clip.clips });
		Assert.False(gun.canFire);
		// canFire stays false while the reload runs and is true again by 1.1 s. An empty clip also
		// makes it false.
		Run(1.1f);
		Assert.True(gun.canFire);
		gun.clip.ammo = 0;
		Assert.False(gun.canFire);
	}

	[Fact]
	public void AutomaticFireSpendsOneRoundPerShotAtItsRate()
	{
		AutomaticFirearm gun = null;
		AudioSource dry = null;
		Engine.Build(() =>
		{
			gun = new GameObject("rifle").AddComponent<AutomaticFirearm>();
			SetField(gun, "_projectile", BulletPrefab("round", 0f));
			dry = gun.gameObject.AddComponent<AudioSource>();
			dry.clip = AudioClip.Create("click", 0.1f);
			dry.playOnAwake = false;
			SetField(gun, "_emptyClip", dry);
			GunController controller = gun.gameObject.AddComponent<GunController>();
			SetField(controller, "_damageMultiplier", 1.5f);
			gun.SetController(controller);
		});
		Run(0.3f);
		Assert.True(gun.DoFire());
		// A shot straight after another, or 0.1 s later, is refused. By 0.3 s after the first shot
		// the gun fires again, so the interval lies between 0.1 and 0.3 s.
		Assert.False(gun.DoFire());
		Run(0.1f);
		Assert.False(gun.DoFire());
		Run(0.2f);
		Assert.True(gun.DoFire());
		Bullet[] shots = Object.FindObjectsOfType<Bullet>();
		Assert.Equal(2, shots.Length);
		Assert.All(shots, b => Assert.Equal(6f, b.dealDamage));
		Assert.Equal(18, gun.clip.ammo);
		// With the clip empty, firing is refused, the _emptyClip source plays its click and no
		// bullet is spawned.
		gun.clip.ammo = 0;
		Run(0.3f);
		Assert.False(gun.DoFire());
		Assert.True(dry.isPlaying);
		Assert.Equal(2, Object.FindObjectsOfType<Bullet>().Length);
	}

	[Fact]
	public void ScatterVolleySpendsOneRoundForAConeOfPellets()
	{
		ScatterFirearm shotgun = null;
		Engine.Build(() =>
		{
			shotgun = new GameObject("shotgun").AddComponent<ScatterFirearm>();
			SetField(shotgun, "_projectile", BulletPrefab("pellet", 0f));
		});
		Run(0.3f);
		Assert.True(shotgun.DoFire());
		Assert.Equal(19, shotgun.clip.ammo);
		Bullet[] pellets = Object.FindObjectsOfType<Bullet>();
		// The volley spends one round (20 to 19) and spawns 10 pellets. The NotEqual check below
		// shows the pellets do not all share one direction.
		Assert.Equal(10, pellets.Length);
		// Scatter radius 1 at a depth of 5: at most atan(1/5), about 11.3 degrees off the axis.
		Assert.All(pellets, p => Assert.InRange(Vector3.Angle(Vector3.forward, p.transform.forward), 0f, 11.4f));
		Assert.NotEqual(pellets[0].transform.forward, pellets[1].transform.forward);
	}

	[Fact]
	public void FlamethrowerBurnsForItsLengthAndSetsFireToWhatItReaches()
	{
		FlamethrowerFirearm thrower = null;
		Health target = null;
		Flammable curtain = null;
		Engine.Build(() =>
		{
			// Flames fly on a layer of their own, which their sweeps leave out.
			GameObject flame = Engine.Prefab("flame");
			flame.layer = 9;
			flame.AddComponent<SphereCollider>().radius = 0.1f;
			flame.AddComponent<Rigidbody>().isKinematic = true;
			Flame f = flame.AddComponent<Flame>();
			SetField(f, "_speed", 10f);
			SetField(f, "_layerMask", (LayerMask)~(1 << 9));
			GameObject fire = Engine.Prefab("fire");
			fire.AddComponent<ParticleSystem>();
			thrower = new GameObject("flamethrower").AddComponent<FlamethrowerFirearm>();
			thrower.gameObject.AddComponent<Light>().enabled = false;
			SetField(thrower, "_projectile", flame);
			SetField(thrower, "_particlePrefab", fire);
			SetField(thrower, "_burnLength", 1f);
			SetField(thrower, "_rateOfEmittion", 10f);
			target = Target("curtain", new Vector3(0f, 0f, 3.05f));
			curtain = target.gameObject.AddComponent<Flammable>();
		});
		Run(0.3f);
		// By now the thrower has made its fire effect from _particlePrefab, but the effect plays
		// only while a burn runs.
		ParticleSystem fireFx = GameObject.Find("fire(Clone)").GetComponent<ParticleSystem>();
		Assert.False(fireFx.isPlaying);
		Assert.True(thrower.DoFire());
		// A second DoFire during the burn is refused, and the burn costs one round.
		Assert.False(thrower.DoFire());
		Assert.Equal(19, thrower.clip.ammo);
		// The burn's first flame lives on like the others.
		Engine.Step(0.02f);
		Assert.Single(Object.FindObjectsOfType<Flame>());
		Assert.True(fireFx.isPlaying);
		Assert.True(thrower.light.enabled);
		Run(0.5f);
		Assert.True(thrower.isFiring);
		// At 0.52 s the burn still runs. The flames reaching the curtain at z 3.05 have cost it
		// some health, less than 10 points, and set its Flammable alight.
		Assert.InRange(target.health, 90f, 99.99f);
		Assert.True(curtain.IsOnFire);
		Run(0.6f);
		// By 1.12 s the 1 s burn has ended, the effect and the light are off, and ammo is still
		// 19, so the whole burn used one round.
		Assert.False(thrower.isFiring);
		Assert.False(fireFx.isPlaying);
		Assert.False(thrower.light.enabled);
		Assert.Equal(19, thrower.clip.ammo);
		Run(3.5f);
		// Left alone for another 3.5 s, the curtain's fire has gone out.
		Assert.False(curtain.IsOnFire);
	}

	[Fact]
	public void BulletDamagesTheHealthItMeetsAndLeavesTheSurfaceEffect()
	{
		Health target = null;
		GameObject prefab = null;
		Engine.Build(() =>
		{
			target = Target("crate", new Vector3(0f, 0f, 5f));
			ProjectileSurface surface = target.gameObject.AddComponent<ProjectileSurface>();
			GameObject sparks = Engine.Prefab("sparks");
			sparks.AddComponent<ParticleSystem>().duration = 0.5f;
			SetField(surface, "_impactParticles", sparks);
			SetField(surface, "_impactSound", AudioClip.Create("ping", 0.4f));
			// The wall's body is fixed: it takes no push, yet the bullet ends on it.
			GameObject wall = new GameObject("wall");
			wall.AddComponent<BoxCollider>().transform.position = new Vector3(3f, 0f, 5f);
			wall.AddComponent<Rigidbody>().isKinematic = true;
			prefab = BulletPrefab("bullet", 50f, true);
			SetField(prefab.GetComponent<Bullet>(), "_impartForce", true);
			SetField(prefab.GetComponent<Bullet>(), "_dealDamage", 7f);
			SetField(prefab.GetComponent<Bullet>(), "_genericParticles", Engine.Prefab("dust"));
		});
		// Both bullets fly along +z at speed 50: the first from the origin into the crate at z 5,
		// the second from x 3 into the wall.
		Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
		Object.Instantiate(prefab, new Vector3(3f, 0f, 0f), Quaternion.identity);
		Run(0.3f);
		// The crate loses the bullet's 7 damage (100 to 93), and both bullets are gone after their
		// hits.
		Assert.Equal(93f, target.health);
		Assert.Empty(Object.FindObjectsOfType<Bullet>());
		GameObject sparksFx = GameObject.Find("sparks(Clone)");
		// The crate's ProjectileSurface makes sparks at the hit on its near side, short of its
		// centre at z 5. The wall has no surface component, so it gets the bullet's dust instead.
		Assert.InRange(sparksFx.transform.position.z, 4.4f, 4.5f);
		Assert.Equal("ping", GameObject.Find("One shot audio").GetComponent<AudioSource>().clip.name);
		Assert.Equal(3f, GameObject.Find("dust(Clone)").transform.position.x, 3);
		Run(0.6f);
		Assert.False(GameObject.Find("sparks(Clone)"));
	}

	[Fact]
	public void GrenadesDetonateByTimerOrContactAndHurtWhatIsNearOnTheirLayers()
	{
		Health near = null, offMask = null, far = null, byLanding = null;
		Grenade timed = null, contact = null;
		Engine.Build(() =>
		{
			GameObject floor = new GameObject("floor");
			floor.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 40f);
			floor.transform.position = new Vector3(0f, -0.5f, 0f);
			// The timed grenade sits at (0, 1, 0) with a 3 m radius. near is 2 m from it, offMask
			// is 2 m away but on layer 8, and far is 6 m away. byLanding sits beside where the
			// contact grenade falls.
			near = Target("near", new Vector3(2f, 1f, 0f));
			offMask = Target("offMask", new Vector3(-2f, 1f, 0f), 8);
			far = Target("far", new Vector3(0f, 1f, 6f));
			byLanding = Target("byLanding", new Vector3(10.8f, 0.5f, 0f));
			timed = Throw("timed", new Vector3(0f, 1f, 0f), Grenade.DetonationMethod.Timed, 3f);
			// Without gravity the timed grenade stays where it was placed, so only its 1 s timer
			// can set it off.
			timed.rigidbody.useGravity = false;
			contact = Throw("contact", new Vector3(10f, 2f, 0f), Grenade.DetonationMethod.Contact, 1f);
			SetField(contact, "_detonationTimer", 0.3f);
		});
		Run(0.5f);
		Assert.True(timed);
		Assert.True(contact);
		Run(0.7f);
		Assert.False(timed);
		Assert.False(contact);
		// near and byLanding each lose the full 10 damage. offMask, in range but on layer 8, and
		// far, out of range, are untouched.
		Assert.Equal(new[] { 90f, 100f, 100f, 90f }, new[] { near.health, offMask.health, far.health, byLanding.health });
	}

	private static Grenade Throw(string name, Vector3 position, Grenade.DetonationMethod method, float radius)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<SphereCollider>().radius = 0.1f;
		go.AddComponent<Rigidbody>();
		Grenade grenade = go.AddComponent<Grenade>();
		SetField(grenade, "_speed", 0f);
		SetField(grenade, "_detonationMethod", method);
		SetField(grenade, "_detonationTimer", 1f);
		SetField(grenade, "_damageRadius", radius);
		// A mask of 1 covers layer 0 only, the layer of the floor and of every target except
		// offMask.
		SetField(grenade, "_contactDetonators", (LayerMask)1);
		SetField(grenade, "_dealDamage", 10f);
		return grenade;
	}

	private static Volley Shell(Vector3 position)
	{
		GameObject shell = new GameObject("volley");
		shell.transform.position = position;
		shell.transform.rotation = Quaternion.LookRotation(Vector3.right);
		shell.AddComponent<SphereCollider>().radius = 0.1f;
		shell.AddComponent<Rigidbody>();
		Volley volley = shell.AddComponent<Volley>();
		SetField(volley, "_genericParticlePrefab", Engine.Prefab("dust"));
		return volley;
	}

	/// <summary>
	/// A 1 by 4 by 10 box centred at x 10.5 puts the wall's near face at x 10, spanning y from -1
	/// to 3.
	/// </summary>
	private static GameObject Wall()
	{
		GameObject wall = new GameObject("wall");
		wall.AddComponent<BoxCollider>().size = new Vector3(1f, 4f, 10f);
		wall.transform.position = new Vector3(10.5f, 1f, 0f);
		return wall;
	}

	[Fact]
	public void VolleyLandsOnItsTarget()
	{
		Volley volley = null;
		Engine.Build(() =>
		{
			Wall();
			volley = Shell(new Vector3(0f, 1f, 0f));
		});
		// Aimed level at a point on the wall face, the shell first climbs above y 1.2 within 0.3
		// s. It then lands by 1 s, leaving its dust at about x 10 and a height near 1.
		volley.Fire(volley.transform.position, new Vector3(10f, 1f, 0f));
		Run(0.3f);
		Assert.True(volley.transform.position.y > 1.2f);
		Run(0.7f);
		Assert.False(volley);
		Vector3 impact = GameObject.Find("dust(Clone)").transform.position;
		Assert.Equal(10f, impact.x, 1);
		Assert.InRange(impact.y, 0.7f, 1.3f);
	}

	[Fact]
	public void VolleysAimedLevelStillArcAndEndOnAFixedWall()
	{
		Volley byDistance = null, atMark = null;
		Transform mark = null;
		Engine.Build(() =>
		{
			Wall().AddComponent<Rigidbody>().isKinematic = true;
			byDistance = Shell(new Vector3(0f, 1f, -2f));
			atMark = Shell(new Vector3(0f, 1f, 2f));
			mark = new GameObject("mark").transform;
			mark.position = new Vector3(10f, 1f, 2f);
			SetField(byDistance, "_impartForce", true);
			SetField(atMark, "_impartForce", true);
		});
		// One shell is fired by a distance of 10 along its facing, the other at a mark on the wall
		// face. Both are level shots, and the fixed wall stops both within 1 s.
		byDistance.Fire(10f, byDistance.transform);
		atMark.Fire(atMark.transform, mark);
		Run(1f);
		Assert.False(byDistance);
		Assert.False(atMark);
	}
}
