/*
 * Exercises the AI controller system through a test Guard whose movement overrides do nothing, so
 * only state changes and senses leave a trace. The tests cover state registration and switching
 * with per-controller data, sound reaching guards by layer mask and radius, group activation and
 * release, and a regulator that hands out attack slots. Each scene is built inside Engine.Build,
 * then driven with Run or Engine.Step, and results are read back from each guard's own logs and
 * fields.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AIControllerTests : EngineTest
{
	public class Log : AIData
	{
		public List<string> calls = new List<string>();
	}

	/// <summary>
	/// Records every sensor that reaches it in heard and keeps one Log per state, so each guard's
	/// calls stay separate from the other guard's calls.
	/// </summary>
	public class Guard : AIController
	{
		public Log idle = new Log(), alert = new Log();
		public List<AISensor> heard = new List<AISensor>();

		protected override void Awake()
		{
			base.Awake();
			// States are registered per controller type, not per object, so only the first Guard
			// to wake registers them. The test below expects a second RegisterState for the same
			// type to return false.
			if(!IsRegistered(typeof(Guard)))
			{
				RegisterState<Idle>(typeof(Guard));
				RegisterState<Alert>(typeof(Guard));
			}
			// Both guards share one Alert state object (checked below), so the state can only
			// write into the calling guard's data because each guard stores its own Log here.
			StoreData<Idle>(idle);
			StoreData<Alert>(alert);
		}

		public override bool SetDestination(Vector3 target) { return false; }
		public override void Face(Vector3 target) { }
		public override void MoveTowards(Vector3 target) { }
		public override void StopMoving() { }
		protected override void OnSense(AISensor sense) { heard.Add(sense); }
		public void DoRelease() { Release(); }
	}

	public class Idle : AIDataState<Guard, Log>
	{
		protected override void OnBegin(Guard controller, Log data) { data.calls.Add("begin"); }
		protected override void OnUpdate(Guard controller, Log data) { data.calls.Add("update"); }
		/// <summary>
		/// OnEnd reads CurrentState, and the test expects it to already name the new state, as in
		/// "end, now Alert".
		/// </summary>
		protected override void OnEnd(Guard controller, Log data) { data.calls.Add("end, now " + controller.CurrentState.GetType().Name); }
	}

	/// <summary>
	/// Alert has the same logging as Idle but is a separate type, so it is registered and holds its
	/// data separately.
	/// </summary>
	public class Alert : Idle { }

	public class Unregistered : Idle { }

	private class Regulator : AIRegulator { }

	/// <summary>
	/// The Guard is added last, after the layer, position and collider are already in place.
	/// </summary>
	internal static Guard MakeGuard(string name, Vector3 at, int layer = 0)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.position = at;
		go.AddComponent<SphereCollider>();
		return go.AddComponent<Guard>();
	}

	[Fact]
	public void StatesRunThroughTheAISystemWithEachControllersData()
	{
		Guard a = null, b = null;
		Engine.Build(() => { a = MakeGuard("a", Vector3.zero); b = MakeGuard("b", Vector3.one); });
		a.SetState<Idle>();
		Assert.Equal(new[] { "begin" }, a.idle.calls);
		Run(0.1f);
		// Five updates in 0.1 s means one update every 0.02 s, and stateTimer adds up to 0.1 over
		// that time.
		Assert.Equal(5, a.idle.calls.FindAll(c => c == "update").Count);
		Assert.Equal(0.1f, a.stateTimer, 3);

		a.SetState<Alert>();
		Assert.Equal("end, now Alert", a.idle.calls[a.idle.calls.Count - 1]);
		Assert.Equal(new[] { "begin" }, a.alert.calls);
		Assert.IsType<Idle>(a.PreviousState);
		Assert.Same(a.alert, a.data);
		Assert.Equal(0f, a.stateTimer);
		b.SetState<Alert>();
		Assert.Same(a.CurrentState, b.CurrentState);
		Assert.Single(b.alert.calls);

		// Registering again, storing data for a state that was never registered, and switching to
		// that state are all refused. The current state stays Alert, and a log line names the type
		// instead of an exception being thrown.
		Assert.False(a.RegisterState<Idle>(typeof(Guard)));
		Assert.False(a.StoreData<Unregistered>(new Log()));
		a.SetState<Unregistered>();
		Assert.IsType<Alert>(a.CurrentState);
		Assert.Contains(Engine.log, line => line.Contains("Unregistered"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void SoundReachesEnabledControllersOnTheMaskInRange()
	{
		Guard near = null, off = null, far = null, otherLayer = null;
		AISoundSensor sensor = null;
		Engine.Build(() =>
		{
			near = MakeGuard("near", new Vector3(1, 0, 0), 8);
			off = MakeGuard("off", new Vector3(0, 0, 1), 8);
			far = MakeGuard("far", new Vector3(9, 0, 0), 8);
			otherLayer = MakeGuard("otherLayer", new Vector3(-1, 0, 0), 9);
			sensor = new GameObject("sound").AddComponent<AISoundSensor>();
			SetField(sensor, "_layerMask", (LayerMask)(1 << 8));
			sensor.radius = 3f;
		});
		// The sensor sits at the origin with radius 3 and mask 1 << 8 (layer 8). Only near passes
		// every check: off is disabled, far is 9 away, and otherLayer is 1 away but on layer 9.
		off.enabled = false;
		sensor.Emit();
		Assert.Equal(new AISensor[] { sensor }, near.heard);
		Assert.Empty(off.heard);
		Assert.Empty(far.heard);
		Assert.Empty(otherLayer.heard);
	}

	[Fact]
	public void GroupRegistersAsleepAndActivates()
	{
		AIGroup group = null;
		Guard a = null, b = null, spawned = null;
		Engine.Build(() =>
		{
			group = new GameObject("group").AddComponent<AIGroup>();
			a = MakeGuard("a", Vector3.zero);
			b = MakeGuard("b", Vector3.one);
			a.transform.SetParent(group.transform);
			b.transform.SetParent(group.transform);
			spawned = MakeGuard("spawned", Vector3.up);
		});
		int allReleased = 0;
		group.AllReleased += g => allReleased++;
		Engine.Step(0.02f);
		// After one step, the group counts only the two guards parented under it, and both start
		// disabled. spawned is counted only once RegisterController takes it.
		Assert.Equal(2, group.count);
		Assert.False(a.enabled || b.enabled || group.isActivated);
		group.Activate();
		Assert.True(a.enabled && b.enabled && group.isActivated);
		Assert.True(group.RegisterController(spawned));
		Assert.True(spawned.enabled);
		group.Deactivate();
		Assert.False(a.enabled || b.enabled || group.isActivated);

		a.DoRelease();
		b.DoRelease();
		// AllReleased fires only when the last registered guard is released, which takes all
		// three.
		Assert.Equal(0, allReleased);
		spawned.DoRelease();
		Assert.Equal(1, allReleased);
		Assert.Equal(0, group.count);
	}

	[Fact]
	public void RegulatorGivesAttackSlotsToTheClosest()
	{
		Regulator regulator = null;
		Guard[] g = new Guard[5];
		Engine.Build(() =>
		{
			regulator = new GameObject("regulator").AddComponent<Regulator>();
			SetField(regulator, "_maxActive", 2);
			SetField(regulator, "_maxAIQueue", 2);
			float[] distances = { 4, 3, 1, 2, 5 };
			for(int i = 0; i < g.Length; i++)
				g[i] = MakeGuard("g" + i, new Vector3(distances[i], 0, 0));
		});
		// With two active slots and a queue of two, four registrations are accepted and the fifth
		// is refused. The first registered guards hold the slots until the next sort.
		for(int i = 0; i < 4; i++)
			Assert.True(regulator.Register(g[i]));
		Assert.False(regulator.Register(g[4]));
		Assert.False(regulator.CanAttack);
		Assert.True(regulator.IsActive(g[0]) && !regulator.IsActive(g[2]));

		Run(0.6f);
		// After the sort, the two guards closest to the origin, at distances 1 and 2, hold the
		// slots. Unregistering the one at 1 promotes the next closest, at 3.
		Assert.True(regulator.IsActive(g[2]) && regulator.IsActive(g[3]) && !regulator.IsActive(g[0]));
		Assert.True(regulator.Unregister(g[2]));
		Assert.True(regulator.IsActive(g[1]) && regulator.IsActive(g[3]));
		// g[4] was refused earlier, so it was never registered and Unregister returns false.
		Assert.False(regulator.Unregister(g[4]));
		Assert.Equal(new Vector3(4, 0, 0), regulator.GetWaitingPosition(new Vector3(10, 0, 0)));
		// A queued guard destroyed without unregistering is dropped at the next sort.
		Object.Destroy(g[0].gameObject);
		Run(0.6f);
		Assert.Empty(Engine.exceptions);
	}
}
