/*
 * Records a test MonoBehaviour's callbacks in a static list to check the engine's lifecycle order.
 * Awake (with its serialized field already set) and OnEnable run inside Build, Start and Update
 * run on the first step, a coroutine wait is timed from Start, and OnDisable then OnDestroy follow
 * one step after Destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EngineLifeTests : EngineTest
{
	private class Recorder : MonoBehaviour
	{
		/// <summary>
		/// The list is static, so every Recorder and every test shares it, which is why the test
		/// clears it first.
		/// </summary>
		public static readonly List<string> calls = new List<string>();
		[SerializeField] private int _value;

		private void Awake() { calls.Add("Awake " + _value); }
		private void OnEnable() { calls.Add("OnEnable"); }
		private IEnumerator Start()
		{
			calls.Add("Start");
			yield return new WaitForSeconds(0.5f);
			calls.Add("Waited " + Time.time.ToString("0.0"));
		}
		/// <summary>
		/// Update logs only once, so the list doesn't grow every frame.
		/// </summary>
		private void Update() { if(!calls.Contains("Update")) calls.Add("Update"); }
		private void OnDisable() { calls.Add("OnDisable"); }
		private void OnDestroy() { calls.Add("OnDestroy"); }
	}

	[Fact]
	public void ComponentLivesThroughFramesAndDies()
	{
		Recorder.calls.Clear();
		GameObject go = null;
		Engine.Build(() =>
		{
			go = new GameObject("recorder");
			Recorder r = go.AddComponent<Recorder>();
			// The log reads "Awake 7", which shows a field set inside Build is already in place
			// when Awake runs.
			SetField(r, "_value", 7);
		});
		Assert.Equal(new[] { "Awake 7", "OnEnable" }, Recorder.calls);
		Engine.Step(0.1f);
		Assert.Equal(new[] { "Awake 7", "OnEnable", "Start", "Update" }, Recorder.calls);
		Run(0.5f);
		// Start ran at time 0.1 after the first step of 0.1 s, so its 0.5 s wait ends at 0.6.
		Assert.Contains("Waited 0.6", Recorder.calls);
		Object.Destroy(go);
		// Destroy takes effect at the next step, so the object still compares true until then.
		Assert.True(go);
		Engine.Step(0.02f);
		Assert.False(go);
		Assert.Equal(new[] { "OnDisable", "OnDestroy" }, Recorder.calls.GetRange(Recorder.calls.Count - 2, 2));
	}
}
