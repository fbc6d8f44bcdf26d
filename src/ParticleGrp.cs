using UnityEngine;

/// <summary>
/// Starts and stops every ParticleSystem on this object and under it as one effect.
/// </summary>
public class ParticleGrp : MonoBehaviour
{
	private bool _isEmitting;

	public bool isEmitting
	{
		get { return _isEmitting; }
	}

	public void Emit()
	{
		foreach(ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
			system.Play();
		_isEmitting = true;
	}

	public void StopEmitting()
	{
		foreach(ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
			system.Stop();
		_isEmitting = false;
	}
}
