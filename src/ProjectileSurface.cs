/*
 * Holds an impact sound and an impact particle prefab set in the inspector and exposes them
 * read-only; it has no behavior of its own.
 */
using UnityEngine;

[AddComponentMenu("Combat Kit/Environment/Projectile Surface")]
public class ProjectileSurface : MonoBehaviour
{
    public AudioClip impactSound
    {
        get
        {
            return _impactSound;
        }
    }

    public GameObject impactParticles
    {
        get
        {
            return _impactParticles;
        }
    }

    [SerializeField] private AudioClip _impactSound;
    [SerializeField] private GameObject _impactParticles;
}
