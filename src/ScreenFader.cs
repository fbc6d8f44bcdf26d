using UnityEngine;

/// <summary>
/// A full-screen overlay: FadeOut covers the screen, FadeIn uncovers it, each over length seconds.
/// </summary>
public class ScreenFader : MonoBehaviour
{
	[SerializeField] private Texture _texture;
	[SerializeField] private Color _color = Color.black;
	[SerializeField] private float _length = 1.0f;
	/// <summary>
	/// Starts covered, to be faded in at the start of play.
	/// </summary>
	[SerializeField] private bool _startFadedOut;

	private float _alpha;
	private float _targetAlpha;

	/// <summary>
	/// Seconds one fade takes.
	/// </summary>
	public float length
	{
		get { return _length; }
		set { _length = value; }
	}

	public bool isFadedIn { get { return _alpha <= 0f; } }
	public bool isFadedOut { get { return _alpha >= 1f; } }

	private void Awake()
	{
		_alpha = _targetAlpha = _startFadedOut ? 1f : 0f;
	}

	public void FadeIn()
	{
		_targetAlpha = 0f;
	}

	public void FadeOut()
	{
		_targetAlpha = 1f;
	}

	private void Update()
	{
		_alpha = _length > 0f ? Mathf.MoveTowards(_alpha, _targetAlpha, Time.deltaTime / _length) : _targetAlpha;
	}

	private void OnGUI()
	{
		if (_alpha <= 0f)
			return;
		if (!_texture)
			_texture = new Texture2D(1, 1);
		GUI.color = new Color(_color.r, _color.g, _color.b, _color.a * _alpha);
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), _texture);
	}
}
