/*
 * Drives an alarm's blinking light and sound, keeping "activated" and "disabled" as separate
 * flags. The Do methods change state through the matching Make method and then raise OnActivated
 * or OnDisabled; the Make methods alone change state silently. A disabled alarm can still be
 * marked activated, but it stays dark and quiet. Unity's enable and disable callbacks pause and
 * resume playback.
 */
using UnityEngine;

public delegate void AlarmHandler(SilentAlarm sender);

public class SilentAlarm : MonoBehaviour {

	[SerializeField] private LightBlinker _blinker = default(LightBlinker);
	[SerializeField] private AudioSource _activatedSound = default(AudioSource);
	[SerializeField] private bool _isActivated = false;

	private bool _isDisabled = false;
	private bool _wasPlaying = false; // Did we stop playing a sound from going disabled?

	public bool isActivated { get { return _isActivated; } }
	public bool isDisabled { get { return _isDisabled; } }

	#region Events handling
	public event AlarmHandler OnActivated;
	public event AlarmHandler OnDisabled;
	#endregion

	/// <summary>
	/// _wasPlaying is set only when a sound was paused, so the blinker restarts only if the sound
	/// was also playing. The flag is then cleared so a later enable plays nothing.
	/// </summary>
	void OnEnable() {
		if( _activatedSound && _wasPlaying ) {
			_activatedSound.Play();
		}
		if( _blinker && _wasPlaying ) {
			_blinker.Play();
		}
		_wasPlaying = false;
	}

	/// <summary>
	/// The sound is paused rather than stopped so OnEnable can resume it, while the blinker is
	/// stopped outright.
	/// </summary>
	void OnDisable() {
		if( _activatedSound && _activatedSound.isPlaying ) {
			_wasPlaying = true;
			_activatedSound.Pause();
		}
		if( _blinker && _blinker.isBlinking ) {
			_blinker.Stop();
		}
	}

	public void DoDisable() {
		MakeDisabled();
		if( OnDisabled != null ) {
			OnDisabled(this);
		}
	}

	/// <summary>
	/// Disables the siren, silently
	/// </summary>
	public void MakeDisabled() {
		if( _blinker && _blinker.isBlinking ) {
			_blinker.Stop();
		}
		if( _activatedSound && _activatedSound.isPlaying ) {
			_activatedSound.Stop();
		}
		_isDisabled = true;
	}

	/// <summary>
	/// Activates the alarm by calling the callbacks, too.
	/// </summary>
	public void DoActivate() {
		MakeActivated();
		if( OnActivated != null ) {
			OnActivated(this);
		}
	}

	public void MakeActivated() {
		if( !_isDisabled ) {
			if( _blinker ) {
				_blinker.Play();
			}
			if( _activatedSound ) {
				_activatedSound.Play();
			}
		}
		// This is set even when disabled, so isActivated can be true with no light or sound.
		_isActivated = true;
	}

	/// <summary>
	/// Deactivates the alarm. No events are fired.
	/// </summary>
	public void DoDeactivate() {
		if( _blinker ) {
			_blinker.Stop();
		}
		if( _activatedSound ) {
			_activatedSound.Stop();
		}
		_isActivated = false;
	}
}
