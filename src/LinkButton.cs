using System.Collections;
using UnityEngine;

/// <summary>
/// A link's GUITexture that fades in.
/// </summary>
[RequireComponent(typeof(GUITexture))]
public class LinkButton : MonoBehaviour
{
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
}
