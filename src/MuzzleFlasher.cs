/*
 * Shows a muzzle flash for a fixed number of frames. DoFlash randomizes the local rotation and
 * scale around the pose captured in Start, enables the renderer and light, spawns optional
 * particles and records the frame. LateUpdate hides the renderer and light after _flashFrameLength
 * frames. It resets _flashFrame to -1 after _flashInterval more frames, and DoFlash also waits
 * that long before flashing again. Awake hides both parts so nothing shows before the first flash.
 */
using UnityEngine;

[AddComponentMenu("Combat Kit/Effects/Muzzle Flasher")]
public class MuzzleFlasher : MonoBehaviour
{
    #region Fields

    [SerializeField] private GameObject _particlePrefab;
    [SerializeField] private Renderer _flashRenderer;
    [SerializeField] private Light _flashLight;

    [SerializeField] private bool _enableRotations = true;
    /// <summary>
    /// Rotation limits and spin rates are in degrees.
    /// </summary>
    [SerializeField] private float _minRotateX = -5f;
    [SerializeField] private float _maxRotateX = 5f;
    [SerializeField] private float _minRotateY = -5f;
    [SerializeField] private float _maxRotateY = 5f;
    [SerializeField] private float _minSpinRate = 10f;
    [SerializeField] private float _maxSpinRate = 20f;

    [SerializeField] private bool _enableScaling = true;
    [SerializeField] private Vector3 _scaleVariant = new Vector3(0.1f, 0.1f, 0.3f);

    /// <summary>
    /// Both counts are in rendered frames, not seconds.
    /// </summary>
    [SerializeField] private int _flashFrameLength = 2;
    [SerializeField] private int _flashInterval = 1;

    private Vector3 _rotation;
    private Vector3 _scale;

    private Transform _transform;

    /// <summary>
    /// -1 means no flash is showing nor holding off the next, and LateUpdate skips all work.
    /// </summary>
    private int _flashFrame = -1;
    #endregion

    #region Methods

    void Awake()
    {
        _transform = transform;

        if (_flashRenderer)
        {
            _flashRenderer.enabled = false;
        }

        if (_flashLight)
        {
            _flashLight.enabled = false;
        }
    }

    void Start()
    {
        // Base pose for the random offsets. Spin builds up in _rotation.z, while the x and y
        // offsets are drawn fresh each flash.
        _rotation = _transform.localEulerAngles;
        _scale = _transform.localScale;
    }

    void DoParticles()
    {
        GameObject flash = Instantiate(_particlePrefab, _transform.position, _transform.rotation) as GameObject;
        // The copy is destroyed after the duration of its own particle system.
        Destroy(flash, flash.particleSystem.duration);
    }

    /// <summary>
    /// Flash the muzzle, spawn particles and apply a random 
    /// rotation and scale
    /// </summary>
    [ContextMenu("Flash")]
    public void DoFlash()
    {
        // Example: a flash at frame 100 with the defaults 2 and 1 blocks DoFlash until frame 103.
        // While idle at -1, the threshold is only 2, which any later frame passes.
        if ( Time.frameCount < _flashFrame + _flashFrameLength + _flashInterval)
        {
            return;
        }

        if (_enableRotations)
        {
            // Spin adds up across flashes, so each flash turns further about local z.
            _rotation.z += Random.Range(_minSpinRate, _maxSpinRate);
            Vector3 angles = _rotation;
            angles.x = _rotation.x + Random.Range(_minRotateX, _maxRotateX);
            angles.y = _rotation.y + Random.Range(_minRotateY, _maxRotateY);

            _transform.localEulerAngles = angles;
        }

        if (_enableScaling)
        {
            Vector3 newScale = _scale;
            // Scale only grows: each axis lands between its base and base plus its variant.
            newScale.x = Random.Range(_scale.x, _scale.x + _scaleVariant.x);
            newScale.y = Random.Range(_scale.y, _scale.y + _scaleVariant.y);
            newScale.z = Random.Range(_scale.z, _scale.z + _scaleVariant.z);
            _transform.localScale = newScale;
        }

        if (_flashLight)
        {
            _flashLight.enabled = true;
        }

        if (_flashRenderer)
        {
            _flashRenderer.enabled = true;
        }

        if (_particlePrefab)
        {
            DoParticles();
        }

        _flashFrame = Time.frameCount;
    }

    void LateUpdate()
    {
        if (_flashFrame == -1)
        {
            return;
        }

        // Same example: the renderer and light go off in frame 102's LateUpdate, and _flashFrame
        // returns to -1 at frame 103.
        if (Time.frameCount < _flashFrame + _flashFrameLength)
        {
            return;
        }

        if (_flashLight)
        {
            _flashLight.enabled = false;
        }

        if (_flashRenderer)
        {
            _flashRenderer.enabled = false;
        }

        // Kept until the interval has passed too, so DoFlash still honours it.
        if (Time.frameCount >= _flashFrame + _flashFrameLength + _flashInterval)
        {
            _flashFrame = -1;
        }
    }
    #endregion
}
