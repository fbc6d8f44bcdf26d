using UnityEngine;

/// <summary>
/// Plays the AudioSource on its object, with a clip picked at random from its list when it has
/// one (footsteps). The static PlayAtPoint calls play a detached copy at a point, so the sound
/// outlives the object that made it: callers destroy that object right after the call.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioPlayer : MonoBehaviour
{
	[SerializeField] private AudioClip[] _clips;

	public void Play()
	{
		AudioSource source = audio;
		if(_clips != null && _clips.Length > 0)
			source.clip = _clips[Random.Range(0, _clips.Length)];
		source.Play();
	}

	/// <summary>
	/// Plays the clip where the source stands, with the source's volume and pitch.
	/// </summary>
	public static void PlayAtPoint(AudioSource source, AudioClip clip)
	{
		PlayAtPoint(clip, source.transform.position, source.volume, source.pitch);
	}

	/// <summary>
	/// Plays the source's clip at the point, with the source's volume and pitch.
	/// </summary>
	public static void PlayAtPoint(AudioSource source, Vector3 point)
	{
		PlayAtPoint(source.clip, point, source.volume, source.pitch);
	}

	public static void PlayAtPoint(AudioClip clip, Vector3 point, float volume)
	{
		PlayAtPoint(clip, point, volume, 1f);
	}

	/// <summary>
	/// Plays the clip on a new object at the point, which is destroyed when the clip ends.
	/// </summary>
	private static void PlayAtPoint(AudioClip clip, Vector3 point, float volume, float pitch)
	{
		if(!clip)
			return;
		GameObject player = new GameObject("One shot audio");
		player.transform.position = point;
		AudioSource source = player.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		Destroy(player, clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f));
	}
}
