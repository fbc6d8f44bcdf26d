/*
 * Checks Health through damage with and without an origin, weak-point hits, healing, delayed
 * regeneration, SetHealth and death events. It also checks a MeleeController whose two MeleeStrike
 * children each hit the Health inside their own volume once per attack, then wait out a cooldown.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HealthTests : EngineTest
{
	[Fact]
	public void HealthTakesDamageDiesHealsAndRegenerates()
	{
		Health health = null;
		WeakPoint head = null;
		Engine.Build(() =>
		{
			health = new GameObject("guard").AddComponent<Health>();
			head = new GameObject("head").AddComponent<WeakPoint>();
			head.transform.parent = health.transform;
			// The events show head.Hit(5) arriving as damage 10 with no origin, so health goes
			// from 70 to 60, and the heal brings it to 75.
			health.autoRegenerate.enabled = true;
			health.autoRegenerate.timer = 2f;
			health.autoRegenerate.amountPerSecond = 5f;
		});
		List<string> events = new List<string>();
		GameObject shooter = new GameObject("shooter");
		health.OnDamage += (h, d) => events.Add("damage " + d.amount + " " + (d.origin ? d.origin.name : "-"));
		health.OnDeath += (h, d) => events.Add("death " + d.amount + " " + (d.origin ? d.origin.name : "-"));
		health.DealDamage(30f, shooter);
		head.Hit(5f);
		Assert.Equal(60f, health.health);
		health.Heal(15);
		// At 1.9 s, before the 2 s timer is up, health hasn't regenerated. By 3.1 s it reads 80.
		Run(1.9f);
		Assert.Equal(75f, health.health);
		Run(1.2f);
		Assert.Equal(80f, health.health);
		health.SetHealth(50f, 40f);
		// After SetHealth(50, 40), damage of 45 kills, and the death event carries 45. Damage on a
		// dead Health adds no event, while SetHealth(20) and then Kill give a death of 20 with no
		// origin.
		health.DealDamage(45f, shooter);
		Assert.True(health.isDead);
		health.DealDamage(5f);
		health.SetHealth(20f);
		health.Kill();
		Assert.Equal(new[] { "damage 30 shooter", "damage 10 -", "death 45 shooter", "death 20 -" }, events);
	}

	[Fact]
	public void MeleeStrikeHitsWhatIsInItsVolumesOncePerAttack()
	{
		MeleeController melee = null;
		Health thief = null, cat = null, bystander = null;
		Engine.Build(() =>
		{
			melee = new GameObject("owner").AddComponent<MeleeController>();
			GameObject fist = new GameObject("fist");
			fist.transform.parent = melee.transform;
			// The fist's unit box centred at z 1 reaches z 1.5 and overlaps the thief's box (z 1.3
			// to 2.3) but not the bystander at z 5. The kick's sphere of radius 0.5 at (3,0,0)
			// overlaps the cat's box, which starts at z 0.4.
			fist.transform.position = new Vector3(0f, 1f, 1f);
			fist.AddComponent<BoxCollider>();
			fist.AddComponent<HitBox>();
			fist.AddComponent<MeleeStrike>();
			GameObject kick = new GameObject("kick");
			kick.transform.parent = melee.transform;
			kick.transform.position = new Vector3(3f, 0f, 0f);
			kick.AddComponent<SphereCollider>().isTrigger = true;
			kick.AddComponent<Rigidbody>().isKinematic = true;
			kick.AddComponent<HitSphere>();
			kick.AddComponent<MeleeStrike>();
			thief = Target("thief", new Vector3(0f, 1f, 1.8f));
			cat = Target("cat", new Vector3(3f, 0f, 0.9f));
			bystander = Target("bystander", new Vector3(0f, 1f, 5f));
		});
		List<string> struck = new List<string>();
		foreach(MeleeStrike strike in melee.GetComponentsInChildren<MeleeStrike>())
			strike.OnStrike += (s, info) => struck.Add(s.name + " " + info.collider.name);
		Run(0.5f);
		Assert.True(melee.canAttack);
		melee.DoAttack();
		Assert.True(melee.isStriking);
		Assert.False(melee.canAttack);
		Run(0.6f);
		Assert.False(melee.isStriking);
		Assert.False(melee.canAttack);
		// Each target struck loses 1 health once, and the bystander outside both volumes keeps
		// 100.
		Assert.Equal(new[] { 99f, 99f, 100f }, new[] { thief.health, cat.health, bystander.health });
		Assert.Equal(new[] { "fist thief", "kick cat" }, struck.ToArray());
		// canAttack stays false after the strike ends and comes back within the next 0.5 s.
		Run(0.5f);
		Assert.True(melee.canAttack);
	}

	private static Health Target(string name, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<BoxCollider>();
		return go.AddComponent<Health>();
	}
}
