/*
 * Stages a two-step Halloween effect that is requested from outside through DoOminous and
 * DoSpooky. DoOminous makes a ghost tagged Ghost disappear, spawns or reactivates the clock at its
 * spawn point, then sets it spinning freely and chiming. DoSpooky turns on fog and random
 * lightning and starts the rain at zero volume. It then enables this component so Update can raise
 * fog density and rain volume over time. Start caches the room light bulbs and disables the
 * component until that point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The Main Controller for the Halloween Segment
/// </summary>
public class HalloweenController : MonoBehaviour
{
	//-------------------------------------------------
	// Inspector Values
	//-------------------------------------------------
	[SerializeField] private float _length = 3.0f;
	[SerializeField] private float _fogLength = 10.0f;
	[SerializeField] private float _fogDensity = 0.25f;
	[SerializeField] private Color _fogColor = Color.black;
	[SerializeField] private Clock  _clock;
	[SerializeField] private GameObject _clockPrefab;
	[SerializeField] private Transform  _clockSpawn;
	[SerializeField] private LightningManager _lighting;
	[SerializeField] private AudioSource _rainSound;
	[SerializeField] private float _rainFadeLength = 3.0f;
	[SerializeField, Range(0,1)] private float _rainVolume = 1.0f;

	private Lightbulb[] _lights;

	private float _timer;

	//---------------------------------------------
	private void Awake()
	{
		if (_lighting)
		{
			_lighting.isRandomlyStriking = false;
		}
	}

	private void Start()
	{
		if (_rainSound)
		{
			// The rain source's own volume replaces the inspector value as the target for the rain
			// fade-in.
			_rainVolume = _rainSound.volume;
		}

		//-- Cache lights
		GameObject[] lightObjs = GameObject.FindGameObjectsWithTag("RoomLight");
		List<Lightbulb> bulbs = new List<Lightbulb>();
		foreach (GameObject obj in lightObjs)
		{
			Lightbulb bulb = obj.GetComponentInChildren<Lightbulb>();
			if (bulb)
			{
				bulbs.Add(bulb);
			}
		}
		_lights = bulbs.ToArray();
		this.enabled = false;
	}

	//---------------------------------------------
	// Callbacks
	//---------------------------------------------
	private IEnumerator HandleOminous()
	{
		GameObject ghostObj = GameObject.FindGameObjectWithTag("Ghost");
		if (ghostObj)
		{
			ghostObj.GetComponent<Ghost>().Disappear();
		}

		if (!_clock && _clockPrefab)
		{
			Debug.Log("Spawning Clock!");
			GameObject clockInst = Instantiate(_clockPrefab, _clockSpawn.position, _clockSpawn.rotation) as GameObject;
			_clock = clockInst.GetComponent<Clock>();
			// Waiting one frame after spawning or activating the clock gives it a frame of its own
			// before freespin and the chime are applied.
			yield return new WaitForEndOfFrame();
		} else if (_clock && !_clock.gameObject.activeSelf) {
			Transform ct = _clock.transform;
			ct.position = _clockSpawn.position;
			ct.rotation = _clockSpawn.rotation;
			_clock.gameObject.SetActive(true);
			yield return new WaitForEndOfFrame();
		}
		if (_clock)
		{
			_clock.freespin = true;
			if (_clock.chimeSound && _clock.chimeSound.GetComponent<AudioPitchOscilator>())
			{
				_clock.chimeSound.GetComponent<AudioPitchOscilator>().enabled = true;
			}
			_clock.DoChime();
		}
	}

	[ContextMenu("Ominous")]
	public void DoOminous()
	{
		StartCoroutine(HandleOminous());
	}

	[ContextMenu("Spooky")]
	public void DoSpooky()
	{
		RenderSettings.fogColor = _fogColor;
		RenderSettings.fogDensity = 0.0f;
		RenderSettings.fog = true;
		if (_lighting)
		{
			_lighting.isRandomlyStriking = true;
		}
		if (_rainSound)
		{
			_rainSound.volume = 0.0f;
			_rainSound.Play();
		}

		_timer = 0.0f;
		//-- Start Running
		this.enabled = true;
	}

	//---------------------------------------------
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		if (RenderSettings.fogDensity != _fogDensity)
		{
			// Fog is recomputed from the elapsed timer only while the density differs from
			// _fogDensity, using _fogLength as the length of the ramp.
			float dt = AnimUtil.RangeConvert(0.0f, _fogLength, 0.0f, 1.0f, _timer);
			RenderSettings.fogDensity = AnimUtil.EaseIn(0.0f, _fogDensity, dt);
		}

		if (_rainSound && _rainSound.volume < _rainVolume)
		{
			// Rain volume is recomputed from the timer against _rainFadeLength only while it is
			// below the target. The component stays enabled and the timer keeps counting after
			// both ramps finish.
			_rainSound.volume = AnimUtil.RangeConvert(0.0f, _rainFadeLength, 0.0f, _rainVolume, _timer);
		}
		_timer += Time.deltaTime;
	}
} //-- class HalloweenController --
