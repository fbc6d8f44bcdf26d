/*
 * Runs the title screen. Start creates the shared singletons, fades in the prompts and runs the
 * start sequencer; once it finishes, the state becomes Waiting. In Waiting, Pause or Space plays
 * the exit sequencer, fades the prompts and then loads scene 1, while Escape quits. A click on the
 * login text opens the login while the user is unverified, and the verify callback fades the login
 * prompt.
 */
using System.Collections;

using UnityEngine;

public class IntroController : MonoBehaviour
{
    public enum InternalState
    {
        Start,
        Waiting,
        Exit,
    }

    [SerializeField]
    private bool _checkHost;

    [SerializeField]
    private Sequencer _startSequencer;
    [SerializeField]
    private Sequencer _exitSequencer;

    [SerializeField]
    private GUIText _spaceToStart;
    [SerializeField]
    private GUIText _escapeToQuit;

    [SerializeField]
    private GUIElementsFader _tagFader;
    [SerializeField]
    private GUIElementsFader _loginFader;
    [SerializeField]
    private GUIText _loginGameJolt;

    /// <summary>
    /// Update accepts input only in Waiting, so keys pressed during the start sequence are ignored,
    /// and moving to Exit stops a second exit from starting.
    /// </summary>
    private InternalState _currentState;

    private IEnumerator HandleStart ()
    {
        _currentState = InternalState.Start;
        _startSequencer.Play();

        // Checked once per frame until the sequencer stops.
        while (_startSequencer.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        _currentState = InternalState.Waiting;

        yield return null;
    }

    private IEnumerator HandleExit ()
    {
        _currentState = InternalState.Exit;
        _exitSequencer.Play();

        _loginFader.DoFadeOut();

        while (_exitSequencer.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        // Scene index 1 loads only after the exit sequencer finishes.
        Application.LoadLevel(1);

        yield return null;
    }

    private void Awake ()
    {
        GJAPI.Users.VerifyCallback += OnUserVerified;
    }

    private void OnUserVerified (bool verified)
    {
        // The handler removes itself, so only the first verification result fades the prompt.
        GJAPI.Users.VerifyCallback -= OnUserVerified;
        _loginFader.DoFadeOut();
    }

    private bool CheckHost ()
    {
        // Outside web-security builds the host check always passes.
        if (Application.webSecurityEnabled)
        {
            string url = Application.webSecurityHostUrl;

            Debug.Log("Checking Host: " + url);

            // The URL must contain the expected build file name, made from three numbers, before
            // any host is considered.
            if (!url.Contains(string.Format("TVOThief_v{0}_{1}_{2}.unity3d", 1, 1, 6)))
            {
                Debug.Log("Invalid Filename!");
                return false;
            }

            // Each domain test accepts the URL on any match; a URL that matches none of them
            // fails.
            if (url.StartsWith("http://www.kongregate.com/") || url.Contains("kongregate.com/"))
            {
                Debug.Log("Using Kongregate!");
                return true;
            }

            if (url.StartsWith("http://gamejolt.com/") || url.Contains("gamejolt.net/") || url.Contains("gamejolt.com/") ||
                url.Contains("gjcdn.net/") || url.Contains("gjcdn.com/"))
            {
                Debug.Log("Using GameJolt!");
                return true;
            }

            if (url.StartsWith("http://www.shockwave3d.com/") || url.Contains("shockwave3d.com/") || url.Contains("shockwave3d"))
            {
                return true;
            }

            if (url.Contains("gamejolt") && url.Contains("GAME_ID_PLACEHOLDER"))
            {
                Debug.Log("Using GameJolt!");
                return true;
            }

            return false;
        }

        return true;
    }

    private IEnumerator Start ()
    {
        Singleton<Achievements>.EnsureExistance();
        Singleton<GameSystem>.EnsureExistance();
        Singleton<Leaderboard>.EnsureExistance();

        // A short delay before the prompts fade in.
        yield return new WaitForSeconds(0.5f);

        if (_tagFader)
        {
            _tagFader.DoFadeIn();
        }

        // The login prompt is shown only to users who are not verified.
        if (!Singleton<GameSystem>.Instance.isVerified)
        {
            _loginFader.DoFadeIn();
        }

        StartCoroutine(HandleStart());

        yield return null;
    }

    private void Update ()
    {
        // The login opens on mouse-button release over the login text, and only while the user is
        // unverified.
        if (!Singleton<GameSystem>.Instance.isVerified && _loginGameJolt.enabled && Input.GetMouseButtonUp(0))
        {
            if (_loginGameJolt.HitTest(Input.mousePosition))
            {
                GJAPIHelper.Users.ShowLogin();
            }
        }

        if (_currentState == InternalState.Waiting)
        {
            if (Input.GetButtonDown("Pause") || Input.GetKeyDown(KeyCode.Space))
            {
                // The cursor is locked for gameplay when leaving the title screen.
                Screen.lockCursor = true;

                if (_tagFader)
                {
                    _tagFader.DoFadeOut();
                }

                if (!Singleton<GameSystem>.Instance.isVerified)
                {
                    _loginFader.DoFadeOut();
                }

                StartCoroutine(HandleExit());
            }

            if (Input.GetKeyUp(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
    }
}
