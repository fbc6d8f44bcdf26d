/*
 * Freezes and resumes a game object's particles, rigidbody and a list of behaviours. Disabling
 * this component pauses them, and enabling it resumes them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pausable : MonoBehaviour
{
    [SerializeField] private List<MonoBehaviour> _enabling = new List<MonoBehaviour>();
    private Vector3 _velocity = Vector3.zero;

    void OnEnable()
    {
        DoUnpause();
    }

    void OnDisable()
    {
        DoPause();
    }

    public void DoPause()
    {
        ParticleSystem system = particleSystem;
        if(system && system.isPlaying)
            system.Pause();

        Rigidbody body = rigidbody;
        if (body)
        {
            // The velocity is saved here and restored in DoUnpause; on the first enable nothing
            // has been saved yet, so the body starts at zero velocity.
            _velocity = body.velocity;
            body.detectCollisions = false;
            body.Sleep();
        }

        foreach (MonoBehaviour behaviour in _enabling)
            behaviour.enabled = false;
    }

    public void DoUnpause()
    {
        ParticleSystem system = particleSystem;
        if (system && system.isPaused)
            system.Play();

        Rigidbody body = rigidbody;
        if (body)
        {
            body.velocity = _velocity;
            body.detectCollisions = true;
            body.WakeUp();
        }

        foreach (MonoBehaviour behaviour in _enabling)
            behaviour.enabled = true;
    }
}
