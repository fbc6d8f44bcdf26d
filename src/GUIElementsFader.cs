/*
 * Fades lists of GUIText and GUITexture elements between a fade-in and a fade-out alpha. Awake
 * snaps every element to the alpha of the start direction. DoFadeIn and DoFadeOut switch
 * direction, stamp a shared state number and start one coroutine per non-empty list. Each
 * coroutine SmoothDamps the alpha once per frame while its state field still holds the number it
 * was started with. A later opposite fade therefore makes the earlier coroutine stop without
 * touching the elements again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIElementsFader : MonoBehaviour {

	/// <summary>
	/// Also seeds _transition in Awake, so a first fade request in this same direction is ignored.
	/// </summary>
	[SerializeField] private TransitionDirection _startTransition = TransitionDirection.In;
	/// <summary>
	/// The speed of the transition. (FadeOut seconds are 1/Speed)
	/// </summary>
	[SerializeField] private float _speed = 2f;
	/// <summary>
	/// The fade in alpha (Defaults to 1 which is a fully visible GUITexture or GUIText)
	/// </summary>
	[SerializeField] [Range(0.1f, 1f)] private float _fadeInAlpha = 1f;
	/// <summary>
	/// The fade out alpha (Defaults to 0 which is an invisible GUITexture or GUIText)
	/// </summary>
	[SerializeField] [Range(0f, 0.9f)] private float _fadeOutAlpha = 0f;

	/// <summary>
	/// Fades copy these lists with ToArray when they start, so elements added during a running fade
	/// are not part of it.
	/// </summary>
	[SerializeField] private List<GUIText> _textElements;
	[SerializeField] private List<GUITexture> _textureElements;

	public float fadeInAlpha {
		get { return _fadeInAlpha; }
	}

	public float fadeOutAlpha {
		get { return _fadeOutAlpha; }
	}

	/// <summary>
	/// Stamp of the latest fade request: 1 for in, 0 for out. Running text coroutines compare
	/// against it to know whether they are still current.
	/// </summary>
	private int _textState;
	private int _textureState;
	/// <summary>
	/// Current direction. DoFadeIn and DoFadeOut return early when it already matches, so stamps
	/// alternate between 1 and 0.
	/// </summary>
	private TransitionDirection _transition = TransitionDirection.In;

	/// <summary>
	/// The added element keeps its own alpha until the next fade includes it.
	/// </summary>
	public void AddText(GUIText text) {
		_textElements.Add(text);
	}

	public void AddTexture(GUITexture texture) {
		_textureElements.Add(texture);
	}

	// Use this for initialization
	private void Awake () {
		_transition = _startTransition;
		if( _startTransition == TransitionDirection.In ) {
			foreach( GUIText eachTextElement in _textElements ) {
				Color outColor = new Color(eachTextElement.color.r, eachTextElement.color.g, eachTextElement.color.b, _fadeInAlpha);
				eachTextElement.color = outColor;
				eachTextElement.enabled = true;
			}

			foreach( GUITexture eachTextureElement in _textureElements ) {
				Color outColor = new Color(eachTextureElement.color.r, eachTextureElement.color.g, eachTextureElement.color.b, _fadeInAlpha);
				eachTextureElement.color = outColor;
				eachTextureElement.enabled = true;
			}
		}
		else {
			foreach( GUIText eachTextElement in _textElements ) {
				Color outColor = new Color(eachTextElement.color.r, eachTextElement.color.g, eachTextElement.color.b, _fadeOutAlpha);
				eachTextElement.color = outColor;
				// Elements stay enabled only for a visible fade-out alpha. For example, 0.3 leaves
				// them shown at 0.3, while 0 disables them.
				eachTextElement.enabled = (_fadeOutAlpha == 0f ? false : true);
			}

			foreach( GUITexture eachTextureElement in _textureElements ) {
				Color outColor = new Color(eachTextureElement.color.r, eachTextureElement.color.g, eachTextureElement.color.b, _fadeOutAlpha);
				eachTextureElement.color = outColor;
				eachTextureElement.enabled = (_fadeOutAlpha == 0f ? false : true);
			}
		}
	}

	/// <summary>
	/// All texts share one alpha, read from the first text. Every text jumps to that value on the
	/// first step, whatever its own starting alpha.
	/// </summary>
	IEnumerator HandleGUIFade(GUIText[] texts, float targetAlpha, int state) {
		foreach( GUIText text in texts ) {
			if( !text.enabled ) {
				// A disabled text is set to alpha 0 before enabling, so the fade starts from
				// invisible rather than its old alpha.
				text.color = new Color(text.color.r, text.color.g, text.color.b, 0f);
				text.enabled = true;
			}
		}

		// Callers start this only for non-empty lists, so element 0 exists.
		float currentAlpha = texts[0].color.a;
		float vel = 0f;

		// Stops early when a newer fade has changed the stamp, or when within 0.01 of the target,
		// with smooth time 1/_speed.
		while( _textState == state && Mathf.Abs(currentAlpha - targetAlpha) > 0.01f ) {
			currentAlpha = Mathf.SmoothDamp(currentAlpha, targetAlpha, ref vel, 1f / _speed);

			foreach( GUIText text in texts ) {
				text.color = new Color(text.color.r, text.color.g, text.color.b, currentAlpha);
			}
			yield return new WaitForEndOfFrame();
		}

		// Only a fade that is still current finishes. A fade to 0 disables the texts, leaving the
		// last small alpha. Any other target is snapped to exactly.
		if( _textState == state ) {
			if( targetAlpha == 0f ) {
				foreach( GUIText text in texts ) {
					text.enabled = false;
				}
			}
			else {
				foreach( GUIText text in texts ) {
					text.color = new Color(text.color.r, text.color.g, text.color.b, targetAlpha);
				}
			}
		}

		yield return null;
	}
	
	/// <summary>
	/// Same steps as the GUIText version, but guarded by _textureState.
	/// </summary>
	IEnumerator HandleGUIFade(GUITexture[] textures, float targetAlpha, int state) {
		foreach( GUITexture texture in textures ) {
			if( !texture.enabled ) {
				texture.color = new Color(texture.color.r, texture.color.g, texture.color.b, 0f);
				texture.enabled = true;
			}
		}

		float currentAlpha = textures[0].color.a;
		float vel = 0f;

		while( _textureState == state && Mathf.Abs(currentAlpha - targetAlpha) > 0.01f ) {
			currentAlpha = Mathf.SmoothDamp(currentAlpha, targetAlpha, ref vel, 1f / _speed);

			foreach( GUITexture texture in textures ) {
				texture.color = new Color(texture.color.r, texture.color.g, texture.color.b, currentAlpha);
			}
			yield return new WaitForEndOfFrame();
		}

		if( _textureState == state ) {
			if( targetAlpha == 0f ) {
				foreach( GUITexture texture in textures ) {
					texture.enabled = false;
				}
			}
			else {
				foreach( GUITexture texture in textures ) {
					texture.color = new Color(texture.color.r, texture.color.g, texture.color.b, targetAlpha);
				}
			}
		}

		yield return null;
	}

	[ContextMenu("Fade In")]
	public void DoFadeIn () {
		if( _transition == TransitionDirection.In ) { return; }

		_transition = TransitionDirection.In;
		// 1 differs from the 0 set by DoFadeOut, so any running fade-out coroutines leave their
		// loops.
		_textureState = _textState = 1;

		// Empty lists are skipped because the coroutine reads element 0.
		if( _textElements.Count > 0 ) StartCoroutine(HandleGUIFade(_textElements.ToArray(), _fadeInAlpha, _textState));
		if( _textureElements.Count > 0 ) StartCoroutine(HandleGUIFade(_textureElements.ToArray(), _fadeInAlpha, _textureState));
	}

	[ContextMenu("Fade Out")]
	public void DoFadeOut () {
		if( _transition == TransitionDirection.Out ) { return; }

		_transition = TransitionDirection.Out;
		// 0 differs from the 1 set by DoFadeIn, cancelling running fade-in coroutines.
		_textureState = _textState = 0;

		if( _textElements.Count > 0 ) StartCoroutine(HandleGUIFade(_textElements.ToArray(), _fadeOutAlpha, _textState));
		if( _textureElements.Count > 0 ) StartCoroutine(HandleGUIFade(_textureElements.ToArray(), _fadeOutAlpha, _textureState));
	}
}
