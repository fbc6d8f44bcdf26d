using UnityEngine;

/// <summary>
/// A sound with variations: each PlayOneShot plays one of its clips, picked at random.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioVariations : MonoBehaviour
{
	[SerializeField] private AudioClip[] _clips = new AudioClip[0];

	public void PlayOneShot()
	{
		if (_clips.Length == 0)
			return;
		audio.PlayOneShot(_clips[Random.Range(0, _clips.Length)]);
	}
}
