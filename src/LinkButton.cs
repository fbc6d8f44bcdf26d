using System.Collections;
using UnityEngine;

/// <summary>
/// A GUITexture that opens its web address when clicked, and can fade in.
/// </summary>
[RequireComponent(typeof(GUITexture))]
public class LinkButton : MonoBehaviour
{
	[SerializeField] private string _url;

	private float _alpha;

	private void Awake()
	{
		_alpha = guiTexture.color.a;
	}

	/// <summary>
	/// Shows the texture, fading its alpha from 0 to its own over the given seconds.
	/// </summary>
	public void FadeIn(float seconds)
	{
		StopAllCoroutines();
		StartCoroutine(HandleFadeIn(seconds));
	}

	private IEnumerator HandleFadeIn(float seconds)
	{
		GUITexture texture = guiTexture;
		texture.enabled = true;
		Color color = texture.color;
		for (float timer = 0f; timer < seconds; timer += Time.deltaTime)
		{
			color.a = _alpha * timer / seconds;
			texture.color = color;
			yield return null;
		}
		color.a = _alpha;
		texture.color = color;
	}

	private void Update()
	{
		if (guiTexture.enabled && Input.GetMouseButtonUp(0) && guiTexture.HitTest(Input.mousePosition) && !string.IsNullOrEmpty(_url))
			Application.OpenURL(_url);
	}
}
