using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using static SceneData;

/// <summary>
/// The range (`dotnet run --project example -- range`): the weapons kit's firearms, a grenade and a
/// melee strike aimed at targets that have a Health, used through their public calls on typed
/// commands: fire [automatic|scatter|flamethrower], reload [name], throw, strike; look prints ammo,
/// clips and each target's health.
/// </summary>
public class Range
{
	/// <summary>How long `fire` holds the trigger, and `strike` lets the blow land.</summary>
	public const float Moment = 0.5f;

	/// <summary>
	/// Projectiles live on layer 8, and their masks leave out only that bit: ~(1 &lt;&lt; 8) keeps
	/// layers 0 to 7 and 9 to 31.
	/// </summary>
	private const int ProjectileLayer = 8;
	private const float GrenadeSpeed = 10f;

	private readonly TextWriter _out;
	private readonly List<FireArm> _guns = new List<FireArm>();
	private readonly List<Health> _targets = new List<Health>();
	private GameObject _grenade;
	private MeleeController _melee;

	public Range(Host host, TextWriter output)
	{
		_out = output;
		Engine.Build(Build);
		// The firearms are ready once their first interval has passed.
		Engine.Run(Moment, Host.FrameLength);
		host.extraCommand = Command;
		host.extraLook = Look;
		_out.WriteLine("The range: fire [automatic|scatter|flamethrower], reload [name], throw, strike, look.");
	}

	private void Build()
	{
		GameObject floor = new GameObject("floor");
		floor.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 40f);
		floor.transform.position = new Vector3(0f, -0.5f, 0f);
		Target("dummy", new Vector3(0f, 1f, 5f));
		Target("barrel", new Vector3(1.5f, 1f, 5f));
		Target("post", new Vector3(3f, 1f, 1.8f));

		// Bullets and flames fly on a layer that their own casts leave out.
		GameObject bullet = Projectile<Bullet>("bullet", 0.005f, true);
		bullet.GetComponent<Bullet>().speed = 50f;
		// Flames use a solid (non-trigger) sphere of radius 0.1; bullets use a trigger of radius
		// 0.005.
		GameObject flame = Projectile<Flame>("flame", 0.1f, false);
		flame.GetComponent<Flame>().speed = 10f;

		Gun<AutomaticFirearm>("automatic", bullet);
		Gun<ScatterFirearm>("scatter", bullet);
		FlamethrowerFirearm thrower = Gun<FlamethrowerFirearm>("flamethrower", flame);
		thrower.burnLength = 1f;
		thrower.dealDamage = 100f;

		_grenade = Engine.Prefab("grenade");
		_grenade.AddComponent<SphereCollider>().radius = 0.1f;
		_grenade.AddComponent<Rigidbody>();
		Grenade grenade = _grenade.AddComponent<Grenade>();
		grenade.dealDamage = 25f;
		Set(grenade, "_speed", GrenadeSpeed);
		Set(grenade, "_detonationMethod", Grenade.DetonationMethod.Both);
		Set(grenade, "_damageRadius", 3f);
		// Mask 1 is layer 0 alone, so the projectile layer is not in it.
		Set(grenade, "_contactDetonators", (LayerMask)1);

		_melee = new GameObject("knife").AddComponent<MeleeController>();
		_melee.transform.position = new Vector3(3f, 0f, 0f);
		GameObject blade = new GameObject("blade");
		blade.transform.parent = _melee.transform;
		// With unit boxes, the blade (z 0.5 to 1.5) overlaps the post (z 1.3 to 2.3, same x and y
		// span).
		blade.transform.position = new Vector3(3f, 1f, 1f);
		blade.AddComponent<BoxCollider>();
		blade.AddComponent<HitBox>();
		Set(blade.AddComponent<MeleeStrike>(), "_damage", 10f);
	}

	private void Target(string name, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<BoxCollider>();
		_targets.Add(go.AddComponent<Health>());
	}

	private static GameObject Projectile<T>(string name, float radius, bool trigger) where T : Projectile
	{
		GameObject prefab = Engine.Prefab(name);
		prefab.layer = ProjectileLayer;
		SphereCollider sphere = prefab.AddComponent<SphereCollider>();
		sphere.radius = radius;
		sphere.isTrigger = trigger;
		prefab.AddComponent<Rigidbody>().isKinematic = true;
		Set(prefab.AddComponent<T>(), "_layerMask", (LayerMask)~(1 << ProjectileLayer));
		return prefab;
	}

	private T Gun<T>(string name, GameObject projectile) where T : FireArm
	{
		T gun = new GameObject(name).AddComponent<T>();
		// Every gun fires from (0, 1, 0), the same point the grenade is thrown from.
		gun.transform.position = new Vector3(0f, 1f, 0f);
		Set(gun, "_projectile", projectile);
		_guns.Add(gun);
		return gun;
	}

	private bool Command(string[] words)
	{
		// words needs at least one entry; words[0] throws on an empty array.
		switch(words[0].ToLowerInvariant())
		{
			case "fire":
			case "reload":
				// With no name the automatic is used, and Build always adds it. So the words[1] in
				// the message is only read when a name was given.
				FireArm gun = _guns.Find(g => g.name == (words.Length > 1 ? words[1].ToLowerInvariant() : "automatic"));
				if(gun == null)
					_out.WriteLine("No such firearm: " + words[1]);
				else if(words[0].ToLowerInvariant() == "reload")
					_out.WriteLine(gun.name + (gun.DoReload() ? " reloaded" : " can't reload now"));
				else
				{
					int shots = 0;
					// Calls DoFire once per frame before each step, for about Moment seconds of
					// frames. shots counts the calls that returned true.
					for(float held = 0f; held < Moment; held += Host.FrameLength)
					{
						if(gun.DoFire())
							shots++;
						Engine.Step(Host.FrameLength);
					}
					_out.WriteLine(gun.name + " fired " + shots + (gun.isClipEmpty ? " (clip empty)" : ""));
				}
				return true;
			case "throw":
				// Aimed up at the angle whose arc comes down on the dummy.
				Vector3 from = new Vector3(0f, 1f, 0f);
				float distance = Vector3.Distance(from, _targets[0].transform.position);
				// Range R = v² sin 2θ / g, so θ = ½ asin(gR / v²). The dummy is 5 away; with g
				// 9.81 and speed 10 that gives ½ asin(0.4905) ≈ 14.7°. Beyond v²/g (about 10.2)
				// the argument caps at 1, which gives 45°, the farthest throw.
				float angle = 0.5f * (float)Math.Asin(Math.Min(1f, -Physics.gravity.y * distance / (GrenadeSpeed * GrenadeSpeed))) * Mathf.Rad2Deg;
				// A negative rotation about x tilts the forward axis up.
				UnityEngine.Object.Instantiate(_grenade, from, Quaternion.Euler(-angle, 0f, 0f));
				_out.WriteLine("grenade thrown");
				return true;
			case "strike":
				if(!_melee.canAttack)
				{
					_out.WriteLine("the knife isn't ready");
					return true;
				}
				_melee.DoAttack();
				// Steps Moment seconds so the blow can land before the report.
				Engine.Run(Moment, Host.FrameLength);
				_out.WriteLine("knife struck");
				return true;
		}
		return false;
	}

	private IEnumerable<string> Look()
	{
		foreach(FireArm gun in _guns)
			yield return gun.name + ": ammo " + gun.clip.ammo + "/" + gun.clip.size + ", clips " + gun.clip.clips;
		foreach(Health target in _targets)
			yield return target.name + ": health " + target.health.ToString("0.#", CultureInfo.InvariantCulture) + "/" + target.maxHealth;
	}
}
