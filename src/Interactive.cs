/*
 * Base for objects that can be picked up. It provides the hold offset, the axis to turn toward the
 * camera, and the pickup and drop sounds. Awake caches the transform and rigidbody and puts the
 * body to sleep so the object stays still until something disturbs it.
 */
using UnityEngine;

public class Interactive : MonoBehaviour
{
    [SerializeField]
    private Transform _centerOffset;
    [SerializeField]
    private bool _faceCamera;
    [SerializeField]
    private FaceAxis _faceAxis = FaceAxis.Y;

    [SerializeField]
    private bool _invertFacing;

    [SerializeField]
    private AudioSource _pickupSound;
    [SerializeField]
    private AudioSource _dropSound;

    protected Transform _transform;
    protected Rigidbody _rigidbody;

    public enum FaceAxis
    {
        X,
        Y,
        Z,
    }

    public Vector3 centerOffset
    {
        get
        {
            if (!_centerOffset)
            {
                // Without an explicit offset transform, the rigidbody's local center of mass is
                // used.
                return _rigidbody.centerOfMass;
            }

            return _centerOffset.localPosition;
        }
    }

    public bool faceCamera
    {
        get { return _faceCamera; }
    }

    public FaceAxis faceAxis
    {
        get { return _faceAxis; }
    }

    public Vector3 faceDirection
    {
        get
        {
            switch (_faceAxis)
            {
                // Inverting flips the chosen local axis; for example, X with inversion yields the
                // transform's left direction.
                case FaceAxis.X: return _invertFacing ? -_transform.right : _transform.right;
                case FaceAxis.Y: return _invertFacing ? -_transform.up : _transform.up;
                // Z is also the fallback for any other value.
                case FaceAxis.Z: default: return _invertFacing ? -_transform.forward : _transform.forward;
            }
        }
    }

    public AudioSource pickupSound
    {
        get { return _pickupSound; }
    }

    private void Awake ()
    {
        _transform = transform;
        _rigidbody = rigidbody;
        _rigidbody.Sleep();
    }

    protected virtual void OnCollisionEnter (Collision collision)
    {
        // Any collision plays the drop sound, but a sound already playing is not restarted.
        if (_dropSound && !_dropSound.isPlaying)
        {
            _dropSound.Play();
        }
    }
}
