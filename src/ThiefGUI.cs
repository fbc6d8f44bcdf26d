/*
 * Runs a single scene-wide HUD: an action label, five hint texts and the pause, failed and escape
 * screens. Other code reaches it through the static Instance, which Awake sets. Each hint fades in
 * or out through the HandleGUIFade coroutine. A hint's GUIText.enabled flag also serves as its "is
 * showing" state, which the Show/Hide guards and the showing* properties read. Start runs
 * HandleShowHints once, after a delay, while WillShowHints is true. Every HideHints call clears
 * that flag, so pausing, failing or escaping stops later hints.
 */
using System.Collections;

using UnityEngine;

public class ThiefGUI : MonoBehaviour
{
	[SerializeField]
	private GUIText _actionText;
	
	[SerializeField]
	private GUIText _checklistHint = null;
	
	[SerializeField]
	private GUIText _interactHint = null;
	
	[SerializeField]
	private GUIText _moveHint = null;
	
	[SerializeField]
	private GUIText _runHint = null;
	
	[SerializeField]
	private GUIText _torchHint = null;
	
	[SerializeField]
	private PauseScreen _pauseScreen = null;
	
	[SerializeField]
	private FailedScreen _failedScreen = null;
	
	[SerializeField]
	private EscapeScreen _escapeScreen = null;
	
	[SerializeField]
	private float _showHintDelay = 5.0f;
	
	[SerializeField]
	private float _fadeSpeed = 2.0f;
	
	/// <summary>
	/// These are static, so the counts persist across scene reloads. ThiefInput auto-shows the
	/// interact hint only while InteractHints is still zero.
	/// </summary>
	public static int ChecklistHints;
	public static int InteractHints;
	public static int TorchHints;
	
	/// <summary>
	/// HideHints clears this, and nothing here sets it back to true. Because it is static, a later
	/// ThiefGUI also skips the hint sequence in Start.
	/// </summary>
	public static bool WillShowHints = true;
	
	/// <summary>
	/// Records when ShowChecklistHint last ran, so HideChecklistHint can tell how long the hint was
	/// up.
	/// </summary>
	private float _checklistTime = 0.0f;
	
	private static ThiefGUI g_instance;
	
	public static ThiefGUI Instance
	{
		get { return g_instance; }
	}
	
	public bool showingChecklistHint
	{
		// A GUIText converts to false when unassigned, so these getters return false when no hint
		// is set.
		get { return _checklistHint && _checklistHint.enabled; }
	}
	
	public bool showingInteractHint
	{
		get { return _interactHint && _interactHint.enabled; }
	}
	
	public bool showingMoveHint
	{
		get { return _moveHint && _moveHint.enabled; }
	}
	
	public bool showingRunHint
	{
		get { return _runHint && _runHint.enabled; }
	}

	public void SetActionText(string text)
	{
		_actionText.text = text;
		_actionText.enabled = true;
	}
	
	public void ClearActionText()
	{
		_actionText.enabled = false;
	}
	
	public bool showingTorchHint
	{
		get { return _torchHint.enabled; }
	}
	
	public void ShowTorchHint()
	{
		StartCoroutine(HandleGUIFade(_torchHint, 1.0f));
	}
	
	public void HideTorchHint()
	{
		if(!_torchHint.enabled)
			return;
		StartCoroutine(HandleGUIFade(_torchHint, 0.0f));
	}
	
	public void ShowChecklistHint()
	{
		StartCoroutine(HandleGUIFade(_checklistHint, 1.0f));
		_checklistTime = Time.time;
	}
	
	public void HideChecklistHint()
	{
		if(!_checklistHint.enabled)
			return;
		StartCoroutine(HandleGUIFade(_checklistHint, 0.0f));
		// Counted only when the hint was on screen for more than 1.5 seconds.
		if(Time.time - _checklistTime > 1.5f)
			ChecklistHints += 1;
	}
	
	public void ShowInteractHint()
	{
		// Returns early when the hint is already enabled, so InteractHints counts a show only from
		// the hidden state.
		if(_interactHint.enabled)
			return;
		InteractHints += 1;
		StartCoroutine(HandleGUIFade(_interactHint, 1.0f));
	}
	
	public void HideInteractHint()
	{
		if(!_interactHint.enabled)
			return;
		StartCoroutine(HandleGUIFade(_interactHint, 0.0f));
	}
	
	public void ShowMoveHint()
	{
		if(_moveHint.enabled)
			return;
		StartCoroutine(HandleGUIFade(_moveHint, 1.0f));
	}
	
	public void HideMoveHint()
	{
		if(!_moveHint.enabled)
			return;
		StartCoroutine(HandleGUIFade(_moveHint, 0.0f));
	}
	
	public void ShowRunHint()
	{
		if(_runHint.enabled)
			return;
		StartCoroutine(HandleGUIFade(_runHint, 1.0f));
	}
	
	public void HideRunHint()
	{
		if(!_runHint.enabled)
			return;
		StartCoroutine(HandleGUIFade(_runHint, 0.0f));
	}
	
	public void ShowPaused()
	{
		_pauseScreen.Show();
		// HideHints also clears WillShowHints, so pausing ends the hint sequence for the rest of
		// the session.
		HideHints();
		ClearActionText();
	}
	
	public void HidePaused()
	{
		_pauseScreen.Hide();
	}
	
	public void ShowHints()
	{
		ShowChecklistHint();
		ShowInteractHint();
		ShowMoveHint();
		ShowRunHint();
		ShowTorchHint();
	}
	
	public void HideHints()
	{
		WillShowHints = false;
		HideChecklistHint();
		HideInteractHint();
		HideMoveHint();
		HideRunHint();
		HideTorchHint();
	}
	
	public void ShowFailed(string message)
	{
		HideHints();
		ClearActionText();
		_failedScreen.SetMessage(message);
		_failedScreen.Show();
	}
	
	public void ShowEscape(float time, ThiefController thief)
	{
		HideHints();
		ClearActionText();
		_escapeScreen.SetResult(thief, time);
		_escapeScreen.Show();
	}
	
	/// <summary>
	/// Moves the text's alpha toward targetAlpha with SmoothDamp (0.2 s smooth time), one step per
	/// frame. A disabled text is first set to alpha 0 and enabled, so a fade-in starts from
	/// transparent. For example, a fade from 0 to 1 climbs each frame and stops once alpha passes
	/// 0.99.
	/// </summary>
	private IEnumerator HandleGUIFade(GUIText text, float targetAlpha)
	{
		float direction = targetAlpha < text.color.a ? -1.0f : 1.0f;
		
		if(!text.enabled)
		{
			text.color = new Color(text.color.r, text.color.g, text.color.b, 0.0f);
			text.enabled = true;
		}
		
		float currentAlpha = text.color.a;
		float amount = _fadeSpeed * Time.deltaTime * direction;
		float velocity = 0.0f;
		
		while(Mathf.Abs(currentAlpha - targetAlpha) > 0.01f)
		{
			currentAlpha = Mathf.SmoothDamp(currentAlpha, targetAlpha, ref velocity, 0.2f);
			text.color = new Color(text.color.r, text.color.g, text.color.b, currentAlpha);
			yield return new WaitForEndOfFrame();
		}
		
		// A faded-out text ends disabled, which the guards read as hidden. A fade-in snaps the
		// alpha to exactly the target instead.
		if(targetAlpha == 0.0f)
		{
			text.enabled = false;
		}
		else
		{
			text.color = new Color(text.color.r, text.color.g, text.color.b, targetAlpha);
		}
		yield return null;
	}
	
	private void Awake()
	{
		// This uses Unity's object-to-bool conversion, so an earlier instance that has been
		// destroyed does not trigger the exception.
		if(g_instance)
			throw new UnityException("ThiefGUI already exists in scene!");
		g_instance = this;
		// Every text starts disabled because the enabled flags are what the guards and showing*
		// properties treat as visible.
		_actionText.enabled = false;
		_checklistHint.enabled = false;
		_torchHint.enabled = false;
		_interactHint.enabled = false;
		_moveHint.enabled = false;
		_runHint.enabled = false;
	}
	
	/// <summary>
	/// Move and run hints come first; checklist and torch hints follow once both are dismissed,
	/// unless the pause screen is showing or the hints were hidden meanwhile (pause, fail, escape).
	/// </summary>
	private IEnumerator HandleShowHints()
	{
		yield return new WaitForSeconds(_showHintDelay);
		ShowMoveHint();
		ShowRunHint();
		// Checks once per frame until both the move and run hints are gone, or until the pause
		// screen opens. ThiefInput hides these hints when the player moves and when run is
		// pressed.
		while((_moveHint.enabled || _runHint.enabled) && !_pauseScreen.isShowing)
		{
			yield return new WaitForEndOfFrame();
		}
		if(WillShowHints && !_pauseScreen.isShowing)
		{
			ShowChecklistHint();
			ShowTorchHint();
		}
		yield return null;
	}
	
	private void Start()
	{
		// The hint sequence starts only if no earlier HideHints call has cleared the static flag.
		if(WillShowHints)
		{
			StartCoroutine(HandleShowHints());
		}
	}
}
