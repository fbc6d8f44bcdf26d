using UnityEngine;

/// <summary>
/// Something that plays over time once started: a text sequence, clips, or a list of sequences.
/// </summary>
public abstract class Sequencer : MonoBehaviour
{
	public abstract bool isPlaying { get; }

	/// <summary>
	/// Seconds the whole sequence takes.
	/// </summary>
	public abstract float length { get; }

	/// <summary>
	/// Seconds since Play.
	/// </summary>
	public abstract float time { get; }

	public abstract void Play();
}
