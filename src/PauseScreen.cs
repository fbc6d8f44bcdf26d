/*
 * Pause menu that edits the stored options through three drag sliders, two click toggles, and a
 * trophies label that either starts a login or opens the achievement viewer. Show copies Options
 * into the controls and enables them. Hide copies the controls back into Options, saves them, and
 * closes any pending login or open viewer. Update handles the mouse each frame while the screen
 * shows, and the volume slider pushes its value to the audio listener as it changes.
 */
using UnityEngine;

public class PauseScreen : GameScreen 
{
    [SerializeField]
    private GUIText _exitGame = null;

    [SerializeField]
    private GUISlider _volumeSlider = null;

	[SerializeField]
	private GUISlider _sensitivity = null;

	[SerializeField]
	private GUISlider _deadzone = null;

    [SerializeField]
    private GUITextToggle _yAxisInvert = null;

	[SerializeField]
	private GUITextToggle _checklistFix = null;

	[SerializeField]
	private GUIText _showTrophies = null;

	[SerializeField]
	private GUIText _bestTime = null;

    [SerializeField]
    private GUIElementsFader _elements = null;

    /// <summary>
    /// _loginAttempted marks a login dialog opened from this screen so Hide can dismiss it;
    /// _isSelecting and _selectedSlider track a slider drag from mouse down to mouse up.
    /// </summary>
    private bool _loginAttempted = false;
    private bool _isSelecting = false;
    private GUISlider _selectedSlider = null;
     
    #region Properties
    public bool invertYAxis
    {
        // Toggle index 1 means inverted, index 0 means normal.
        get { return _yAxisInvert.selectedIndex == 1; }
        set { _yAxisInvert.SetSelectedIndex(value ? 1 : 0); }
    }
    #endregion

    #region MonoBehaviour Methods

    private void Awake()
    {
        // Every control starts disabled until Show; the three texts join the fader group so they
        // fade with it.
        _exitGame.enabled = false;
        _volumeSlider.enabled = false;
        _sensitivity.enabled = false;
        _deadzone.enabled = false;
        _checklistFix.enabled = false;
        _yAxisInvert.enabled = false;
		_showTrophies.enabled = false;
		_bestTime.enabled = false;

        // These texts are faded with the element group.
        _elements.AddText(_exitGame);
		_elements.AddText(_showTrophies);
		_elements.AddText(_bestTime);

        _volumeSlider.OnValueChanged += Volume_ValueChanged;
    }

    private void Volume_ValueChanged(object sender, System.EventArgs e)
    {
        // Sets the listener volume at once and keeps Options in step; Options is saved to disk
        // only by Hide.
        Options.volume = AudioListener.volume = _volumeSlider.value;
    }

	private void UpdateBestTime()
	{
		// float.MaxValue means no best time is stored, and the label is then left blank.
		if(Leaderboard.bestTimeInSeconds != float.MaxValue)
		{
			string bestTimeString = Leaderboard.GetBestTimeString(Leaderboard.bestTimeInSeconds);
			_bestTime.text = string.Format("Best Time: {0}", bestTimeString);
		}
		else
		{
			_bestTime.text = string.Empty;
		}
	}

    /// <summary>
    /// A failed sign-in changes nothing and keeps listening for the next try; a good one
    /// unsubscribes first so later verify callbacks do not reach this screen, and the label
    /// switches because the user is now verified.
    /// </summary>
    private void OnUserVerified(bool verified)
    {
        if(!verified)
            return;

        //No longer care.
        GJAPI.Users.VerifyCallback -= OnUserVerified;

		_showTrophies.text = "Show Trophies";
		UpdateBestTime();
		_loginAttempted = false; //This is just the callback now to not worry about.
    }
    #endregion

    #region Screen Handling

    [ContextMenu("Show")]
    public override void Show()
    {
        _elements.DoFadeIn();
        _volumeSlider.enabled = true;
        _deadzone.enabled = true;
        _sensitivity.enabled = true;
        _yAxisInvert.enabled = true;
		_checklistFix.enabled = true;
        //Only show this if you are not verified.
        if(!Singleton<GameSystem>.Instance.isVerified)
        {
			// Unverified users see a login label, and this screen listens for the verify callback
			// until Hide or a successful sign-in removes the handler.
			_showTrophies.text = "Login to GameJolt";
			GJAPI.Users.VerifyCallback += OnUserVerified;
        }

        //Update values with what we have stored.
        _yAxisInvert.SetSelectedIndex(Options.invertY ? 1 : 0);
        // Options are loaded into the controls on every Show; checklistMode is stored as the
        // toggle's index.
        _volumeSlider.SetValue(Options.volume);
        _deadzone.SetValue(Options.deadzone);
        _sensitivity.SetValue(Options.sensitivity);
		_checklistFix.SetSelectedIndex((int)Options.checklistMode);

		UpdateBestTime();
        base.Show();
    }

    [ContextMenu("Hide")]
    public override void Hide()
    {
        // Clearing _isSelecting stops a drag in progress from carrying over to the next Show.
        _isSelecting = false;
        _elements.DoFadeOut();
        _volumeSlider.enabled = false;
        _sensitivity.enabled = false;
        _deadzone.enabled = false;
        _yAxisInvert.enabled = false;
		_checklistFix.enabled = false;

        //Make sure we removed the callback if we didnt press Login.
        if(!Singleton<GameSystem>.Instance.isVerified)
        {
            GJAPI.Users.VerifyCallback -= OnUserVerified;
        }

        //Is the user still logging in?
        if(_loginAttempted)
        {
            // Closes a login dialog opened from this screen that has not finished.
            GJAPIHelper.Users.DismissLogin();
            _loginAttempted = false;
        }

        //We need to unload the achievement viewer.
        if(Achievements.isShowingViewer)
        {
            Achievements.HideViewer();
        }

        //Save data.
        Options.invertY = _yAxisInvert.selectedIndex == 1 ? true : false;
        // Control values are written back and saved on every Hide, whether or not they changed.
        Options.volume = _volumeSlider.value;
        Options.sensitivity = _sensitivity.value;
		Options.deadzone = _deadzone.value;
		Options.checklistMode = (ChecklistMode)_checklistFix.selectedIndex;
        Options.Save();

        base.Hide();
    }
    #endregion

    private void Update()
    {
        // Input is ignored while the screen is hidden or the achievement viewer is open, so clicks
        // cannot reach the controls underneath.
        if(!isShowing)
            return;

        if(Achievements.isShowingViewer)
            return;

        //Control the volume
        if(Input.GetMouseButtonDown(0))
        {
            // Sliders are hit-tested in the order volume, sensitivity, deadzone, and the first hit
            // becomes the drag target; a press outside all three starts no drag.
            if(_volumeSlider.HitTest(Input.mousePosition))
            {
                _selectedSlider = _volumeSlider;
                _isSelecting = true;
            }
            else if(_sensitivity.HitTest(Input.mousePosition))
            {
                _selectedSlider = _sensitivity;
                _isSelecting = true;
            }
            else if(_deadzone.HitTest(Input.mousePosition))
            {
                _selectedSlider = _deadzone;
                _isSelecting = true;
            }
        }
        else if(Input.GetMouseButtonUp(0))
        {
            // Clicks act on release and only when no drag was running. The checklist toggle is
            // tested on its own, while the invert toggle and the trophies label share one else-if
            // chain.
            if(!_isSelecting)
            {
				if(_checklistFix.HitTest(Input.mousePosition))
				{
					_checklistFix.Next();
				}
                if(_yAxisInvert.HitTest(Input.mousePosition))
                {
                    _yAxisInvert.Next();
                }
                else if(_showTrophies.HitTest(Input.mousePosition))
                {
					//Login them.
					if(!Singleton<GameSystem>.Instance.isVerified)
					{
						// Setting _loginAttempted lets Hide dismiss the dialog; a verified user
						// gets the viewer instead.
						GJAPIHelper.Users.ShowLogin();
                        _loginAttempted = true;
					}
					else //Show the viewer.
					{
						//Show it.
						Achievements.ShowViewer();
					}
                }
            }
            else
            {
                // A release that ends a drag clicks no toggle.
                _isSelecting = false;
                _selectedSlider = null;
            }
        }

        //Update slider if we can.
        if(_isSelecting && _selectedSlider)
            _selectedSlider.UpdatePosition(Input.mousePosition);
    }
}
