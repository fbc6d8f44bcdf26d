using UnityEngine;

public class GameSystem : Singleton<GameSystem>
{
	/// <summary>
	/// In seconds; the session is pinged about every 30 s while a user is verified.
	/// </summary>
	private const float PingFrequency = 30.0f;

	private bool _isInitialized;
	private bool _userVerified;
	private float _pingTimer;

	//--------------------------------------------
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		this.Initialize();
	}

	/// <summary>
	/// Gets a value indicating whether this instance is initialized.
	/// </summary>
	/// <value><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</value>
	public bool isInitialized
	{
		get{ return _isInitialized; }
	}

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize()
	{
		GJAPI.Init(0, "YOUR_GAME_PRIVATE_KEY", true, 1);
		GJAPI.QuitCallback += OnQuit;

		Debug.Log("Game System Initialized!");
		_isInitialized = true;
	}


	protected override void OnApplicationQuit ()
	{
		UnityEngine.PlayerPrefs.Save();
		base.OnApplicationQuit ();
	}

	/// <summary>
	/// Gets a value indicating whether this instance is verified.
	/// </summary>
	/// <value><c>true</c> if this instance is verified; otherwise, <c>false</c>.</value>
	public bool isVerified
	{
		get{ return _userVerified; }
	}

	private void OnGetFromWeb(string name, string token)
	{
		Debug.Log("User from web: " + name);
		if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(token))
		{
			GJAPIHelper.Users.ShowLogin();
		} else {
			GJAPI.Users.Verify(name, token);
		}
	}
	
	private void OnEnable()
	{
		GJAPI.Users.VerifyCallback += this.OnVerifyUser;
	}
	
	private void OnDisable()
	{
		// Unhooked only while the singleton is still running, so the API is not touched during
		// shutdown.
		if (base.isRunning)
		{
			GJAPI.Users.VerifyCallback -= this.OnVerifyUser;
		}
	}
	
	private void OnQuit()
	{
		Debug.Log ("GJAPI: Quit!");
		// A session is closed only if one was opened, which happens only after a verify succeeds.
		if (_userVerified)
		{
			GJAPI.Sessions.Close();
		}
		Achievements.Save();
	}
	
	private void OnVerifyUser(bool success)
	{
		_userVerified = success;
		if (success)
		{
			GJAPI.Sessions.Open();
			GJAPIHelper.Users.ShowGreetingNotification();
			Debug.Log("Successfully verified user!");
		} else {
			Debug.Log("Failed to verify user!");
		}
	}

	/// <summary>
	/// Deinitialize this instance.
	/// </summary>
	public void Deinitialize()
	{
	}

	//-------------------------------------------------
	// Updating
	//-------------------------------------------------
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		_pingTimer += Time.deltaTime;
		if (_pingTimer >= PingFrequency)
		{
			if (_userVerified)
			{
				GJAPI.Sessions.Ping(true);
			}
			// Reset even when nobody is verified, so a user who verifies later waits at most one
			// interval for the first ping.
			_pingTimer = 0.0f;
		}
	}
} //-- class GameSystem --
