/*
 * Drives the game's top-level states: startup, play, pause, failure, escape and restart. Awake
 * publishes the instance and applies the saved volume. Start creates the shared systems and, after
 * one second, begins play. Play may show credits and fades in before it tells House to play and
 * subscribes to the thief's escape and death events. Those events grant achievements and move to
 * Failed or Escaped, while Update reads pause and retry input for the current state. A restart
 * fades out and loads level 1, where OnLevelWasLoaded starts play again.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The main game controller
/// </summary>
public class GameController : MonoBehaviour
{
	//--------------------------------------------
	// Enums
	//--------------------------------------------
	public enum State
	{
		Startup,
		Play,
		Paused,
		Failed,
		Restarting,
		Escaped
	}

	//--------------------------------------------
	// Static
	//--------------------------------------------
	static GameController g_instance;
	public static GameController Instance { get { return g_instance; } }
	/// <summary>
	/// This flag is static, so it survives level loads. It starts true and is cleared once credits
	/// are shown or a restart begins, so credits appear at most once per run.
	/// </summary>
	static bool _showCredits = true;

	//--------------------------------------------
	// Private Values
	//--------------------------------------------
	[SerializeField]
	private ScreenFader _fader;
	[SerializeField]
	private GameObject _creditsPrefab;
	[SerializeField]
	private float _titleDelay = 5.0f;
	private State _state;
	/// <summary>
	/// Holds Time.time of the last failure or escape. Update measures from it to delay retry input.
	/// </summary>
	private float _retryTime;
	/// <summary>
	/// Counts the seconds the pause input is held while paused. Past 1.5 s the game exits.
	/// </summary>
	private float _exitTimer;

	//-----------------------------------
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		g_instance = this;
		Options.Load();
		AudioListener.volume = Options.volume;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private IEnumerator Start()
	{
		Debug.Log("Initialize Systems!");
		Leaderboard.EnsureExistance();
		Achievements.EnsureExistance();
		GameSystem.EnsureExistance();

		yield return new WaitForSeconds(1.0f);

		this.DoStartUp();

		yield return null;
	}

	/// <summary>
	/// Spawns the credits.
	/// </summary>
	private void ShowCredits()
	{
		if (_creditsPrefab)
		{
			ThiefController thief = ThiefController.GetThief();
			GameObject obj = Instantiate(_creditsPrefab) as GameObject;
			Transform objTransform = obj.transform;
			// The credits object is parented to the thief's camera with zero local offset and
			// rotation, so it stays in view as the camera moves.
			objTransform.parent = thief.attachedCamera.transform;
			objTransform.localPosition = Vector3.zero;
			objTransform.localRotation = Quaternion.identity;
		}
		_showCredits = false;
	}

	//-----------------------------------
	// Callbacks
	//-----------------------------------
	private IEnumerator HandlePlay()
	{
		if (_showCredits)
		{
			yield return new WaitForSeconds(1.0f);
			ShowCredits();
			if (_titleDelay > 0.0f)
			{
				yield return new WaitForSeconds(_titleDelay);
			}
		}

		if (_fader)
		{
			_fader.FadeIn();
			// Play waits frame by frame until the fader reports fully faded in, so House starts
			// only once the screen is visible.
			while (!_fader.isFadedIn)
			{
				yield return new WaitForEndOfFrame();
			}
		}

		House.Instance.DoPlay();
		House.Instance.thief.OnEscape  += Thief_OnEscape;
		House.Instance.thief.OnDeath   += Thief_OnDeath;

		yield return null;
	}

	private void Thief_OnDeath(ThiefController thief, DamageInfo hit)
	{
		if (thief.room && thief.room.roomType == HouseRoom.RoomType.Closet && !Achievements.HasAchieved(Achievements.Identity.ClosetClobbering))
		{
			Achievements.DoAchieve(Achievements.Identity.ClosetClobbering);
		}

		// A null hit takes the else branch, which fails with an empty message and grants no
		// owner-specific achievement.
		if (hit != null) {
			switch (House.Instance.owner.characterType) {
			case HomeOwner.CharacterType.Reaper:
				if (!Achievements.HasAchieved(Achievements.Identity.ReaperWhatYouSow))
				{
					Achievements.DoAchieve(Achievements.Identity.ReaperWhatYouSow);
				}
				DoFailed("The Reaper has doomed your soul!");
				break;

			case HomeOwner.CharacterType.Kangaroo:
				// DownUnder is granted only when the thief dies on floor number 0 while the owner
				// is a Kangaroo.
				if (House.Instance.GetFloorNumberAt(thief.position) == 0 && !Achievements.HasAchieved(Achievements.Identity.DownUnder)) 
				{
					Debug.Log("Down Under!");
					Achievements.DoAchieve(Achievements.Identity.DownUnder);
				}
				DoFailed("You were punched out by a Kangaroo!");
				break;
				
			default:
				DoFailed ("You were subdued by the owner!");
				break;
			}
		} else {
			DoFailed (string.Empty);
		}
	}

	private void Thief_OnEscape(ThiefController thief)
	{
		if (thief.health == 1 && !Achievements.HasAchieved(Achievements.Identity.SkinOfYourTeeth))
		{
			Achievements.DoAchieve(Achievements.Identity.SkinOfYourTeeth);

		}
		DoEscape();
	}

	public void DoStartUp()
	{
		// A loaded level has already started play from OnLevelWasLoaded.
		if (_state == State.Play)
		{
			return;
		}
		_state = State.Play;
		StartCoroutine(HandlePlay());
	}

	[ContextMenu("Play!")]
	public void DoPlay()
	{
		// Without a fader this path skips HandlePlay, so it shows no credits and does not
		// subscribe to the thief's escape or death events.
		if (_state == State.Play)
		{
			return;
		}
		_state = State.Play;
		if (_fader)
		{
			StartCoroutine(HandlePlay());
		}
		else 
		{
			House.Instance.DoPlay();
		}
	}

	[ContextMenu("Failed")]
	public void DoFailed()
	{
		this.DoFailed(string.Empty);
	}

	public void DoFailed(string message)
	{
		House.Instance.DoFail();
		ThiefGUI.Instance.ShowFailed(message);
		_state = State.Failed;
		_retryTime = Time.time;
	}

	[ContextMenu("Escape")]
	public void DoEscape()
	{
		House.Instance.DoEscape();
		_state = State.Escaped;
		_retryTime = Time.time;
		ThiefGUI.Instance.ShowEscape(House.Instance.playLength, House.Instance.thief);
	}

	private IEnumerator HandleRestart()
	{
		_fader.FadeOut();
		while (!_fader.isFadedOut)
		{
			yield return new WaitForEndOfFrame();
		}
		// Not kept across the load: the new level's own controller plays it (OnLevelWasLoaded).
		_showCredits = false;
		// The load begins only after the fade-out loop ends, so the level switch happens on a
		// faded screen.
		Application.LoadLevel(1);

		yield return null;
	}

	private void OnLevelWasLoaded(int level)
	{
		this.DoPlay();
	}

	[ContextMenu("Restart")]
	public void DoRestart()
	{
		ThiefController thief = ThiefController.GetThief();
		// Hints are turned on for the next run when the thief has collected nothing (items
		// remaining equal the total) or ChecklistHints is 3 or lower.
		if ((thief && thief.checklist.itemsRemaining == thief.checklist.totalItems) || ThiefGUI.ChecklistHints <= 3)
		{
			ThiefGUI.WillShowHints = true;
		}
		_state = State.Restarting;
		StartCoroutine(HandleRestart());
	}

	[ContextMenu("Pause")]
	public void DoPause()
	{
		ThiefGUI.Instance.ShowPaused();
		House.Instance.DoPause();
		_state = State.Paused;
		_exitTimer = 0.0f;
	}

	[ContextMenu("Unpause")]
	public void DoUnpause()
	{
		ThiefGUI.Instance.HidePaused();
		House.Instance.DoUnpause();
		_state = State.Play;
	}

	[ContextMenu("Exit")]
	public void DoExit()
	{
		Options.Save();
		Application.Quit();
	}

	//-----------------------------------
	// Updating
	//-----------------------------------
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update ()
	{
		switch (_state)
		{
		case State.Play:
			if (Input.GetButtonUp("Pause") || Input.GetKeyUp(KeyCode.Escape))
			{
				Screen.lockCursor = false;
				this.DoPause();
			}
			break;
			
		case State.Paused:
			// Each frame the pause input is held adds to _exitTimer. At 60 fps, for example, about
			// 91 held frames pass 1.5 s, and DoExit then saves options and quits. Releasing
			// earlier unpauses and resets the timer.
			if (Input.GetButton("Pause") || Input.GetKey(KeyCode.Escape))
			{
				_exitTimer += Time.deltaTime;
				if (_exitTimer > 1.5f)
				{
					this.DoExit();
				}
			}
			if (Input.GetButtonUp("Pause") || Input.GetKeyUp(KeyCode.Escape))
			{
				Screen.lockCursor = true;
				_exitTimer = 0.0f;
				this.DoUnpause();
			}
			break;

		case State.Escaped:
			// Retry input is ignored for 3 s after an escape and 1 s after a failure, which keeps
			// each result screen up for at least that long.
			if ((Time.time - _retryTime) > 3.0f)
			{
				if (Input.GetButtonUp("Pause") || Input.GetKeyDown(KeyCode.Space)) {
					this.DoRestart();
				}
			}
			break;

		case State.Failed:
			if ((Time.time - _retryTime) > 1.0f)
			{
				if (Input.GetButtonUp("Pause") || Input.GetKeyDown(KeyCode.Space)) {
					this.DoRestart();
				}
			}
			break;
		}
	}
}
