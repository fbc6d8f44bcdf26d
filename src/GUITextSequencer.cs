using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Percentage places text relative to screen size; Pixels uses absolute screen coordinates.
/// </summary>
public enum LocationMethod {
    Percentage,
    Pixels,
}
public delegate void GUITextSequencerTextHandler(GUITextSequencer sequencer, GUITextSequencer.Text text);

/// <summary>
/// Shows its lines one after another: each waits its delay, raises OnNext and fades its GUIText in.
/// The lines are hidden until then.
/// </summary>
public class GUITextSequencer : Sequencer
{
	[System.Serializable]
	public class Text
	{
		/// <summary>
		/// Tells the lines apart for OnNext's listeners.
		/// </summary>
		public int id;
		public GUIText guiText;
		/// <summary>
		/// Seconds after the line before has faded in.
		/// </summary>
		public float delay = 0.5f;
		public float fadeLength = 0.5f;
	}

	[SerializeField] private Text[] _texts = new Text[0];

	private bool _isPlaying;
	private float _startTime;

	public event GUITextSequencerTextHandler OnNext;

	public override bool isPlaying { get { return _isPlaying; } }

	public override float length
	{
		get
		{
			float total = 0f;
			foreach (Text text in _texts)
				total += text.delay + text.fadeLength;
			return total;
		}
	}

	public override float time { get { return _isPlaying ? Mathf.Min(Time.time - _startTime, length) : 0f; } }

	private void Awake()
	{
		HideAll();
	}

	public override void Play()
	{
		StopAllCoroutines();
		HideAll();
		_isPlaying = true;
		_startTime = Time.time;
		StartCoroutine(HandleSequence());
	}

	private void HideAll()
	{
		foreach (Text text in _texts)
		{
			if (text.guiText)
				text.guiText.enabled = false;
		}
	}

	private IEnumerator HandleSequence()
	{
		foreach (Text text in _texts)
		{
			if (text.delay > 0f)
				yield return new WaitForSeconds(text.delay);
			if (OnNext != null)
				OnNext(this, text);
			if (text.guiText)
			{
				// Run in this routine, so the next line's delay starts the frame the fade ends.
				IEnumerator fade = HandleGUIFade(text.guiText, 1f, text.fadeLength);
				while (fade.MoveNext())
					yield return fade.Current;
			}
		}
		_isPlaying = false;
	}

	/// <summary>
	/// Fades a text's alpha to targetAlpha over fadeLength seconds; a disabled text is enabled at
	/// alpha 0 first, and a text faded to 0 is disabled.
	/// </summary>
	public IEnumerator HandleGUIFade(GUIText text, float targetAlpha, float fadeLength)
	{
		Color color = text.color;
		if (!text.enabled)
		{
			color.a = 0f;
			text.color = color;
			text.enabled = true;
		}
		float startAlpha = color.a;
		for (float timer = 0f; timer < fadeLength; timer += Time.deltaTime)
		{
			color = text.color;
			color.a = startAlpha + (targetAlpha - startAlpha) * timer / fadeLength;
			text.color = color;
			yield return null;
		}
		color = text.color;
		color.a = targetAlpha;
		text.color = color;
		if (targetAlpha == 0f)
			text.enabled = false;
	}
}
