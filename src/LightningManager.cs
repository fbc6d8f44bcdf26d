/*
 * Spawns lightning strikes, either on a random timer around this object or on request through
 * StrikeAt. Each strike briefly shows a bolt object and may trigger the screen flash when it lands
 * close to the main camera. Each strike also plays a positional sound and lights up the emission
 * of the listed materials. Strikes wait in a queue capped at _maxStrikes. Update fades the
 * emission and removes the oldest bolt once it has been shown for more than _displayFrames frames.
 */
using UnityEngine;
using System.Collections;

public class LightningManager : MonoBehaviour
{
    [System.Serializable]
    public class Sound
    {
        public AudioClip clip;
        public float volume = 1.0f;
    }

    /// <summary>
    /// Pairs a spawned bolt, which is null when no prefab is set, with the frame it appeared on so
    /// Update can time its removal.
    /// </summary>
    public class Strike
    {
        public GameObject instance;
        public int frame;

        public Strike(GameObject inst, int frame)
        {
            instance = inst;
            this.frame = frame;
        }
    }

    [SerializeField]
    private GameObject[] _lightningPrefab;
    [SerializeField]
    private AudioSource[] _sounds;
    [SerializeField]
    private GameObject _straightLightning;
    [SerializeField]
    private LightningFlash _flasher;
    [SerializeField]
    private Material[] _materials;

    [SerializeField]
    private bool _randomStrikes = true;

    [SerializeField]
    private int _maxStrikes = 3;
    [SerializeField]
    private float _frequency = 10.0f;
    [SerializeField]
    private float _variation = 10.0f;
    [SerializeField]
    private int _displayFrames = 3;

    [SerializeField]
    private float _minStrikeDistance = 10.0f;
    [SerializeField]
    private float _maxStrikeDistance = 50.0f;

    [SerializeField]
    private float _minFlashDistance = 5.0f;
    [SerializeField]
    private float _flashLength = 0.3f;

    [SerializeField]
    private Transform _testTransform;

    private float _strikeTimer;
    private float _nextStrikeTime;
    private System.Collections.Generic.Queue<Strike> _strikes;

    private bool _isFlashing;
    private float _flashTimer;
    private float _flashIntensity;

    private static int EmissionID;

    public bool isRandomlyStriking
    {
        get { return _randomStrikes; }
        set { _randomStrikes = value; }
    }

    void Awake()
    {
        EmissionID = Shader.PropertyToID("_Emission");

        // With no room for strikes, the component disables itself before the queue is built.
        if (_maxStrikes <= 0)
        {
            enabled = false;
            return;
        }

        _strikes = new System.Collections.Generic.Queue<Strike>(_maxStrikes);
        // The first wait is _frequency plus or minus half of _variation; with the defaults of 10
        // and 10 it falls between 5 and 15 seconds.
        _nextStrikeTime = _frequency + Random.Range(-_variation * 0.5f, _variation * 0.5f);

        System.Collections.Generic.List<Material> mats = new System.Collections.Generic.List<Material>();
        foreach (Material mat in _materials)
        {
            // Only materials with an _Emission property are kept, because the flash writes that
            // colour on each of them.
            if (mat.HasProperty("_Emission"))
                mats.Add(mat);
        }
        _materials = mats.ToArray();
    }

    public void Reset()
    {
        Reset(0.0f);
    }

    void OnDestroy()
    {
        // Resets the glow so the materials do not keep the last flash's emission after this object
        // is gone.
        foreach (Material mat in _materials)
            mat.SetColor(EmissionID, Color.black);
    }

    public void Reset(float delayStart)
    {
        // A negative timer adds delayStart seconds before the next random strike can fire.
        _strikeTimer = -delayStart;
        _nextStrikeTime = _frequency + Random.Range(-_variation * 0.5f, _variation * 0.5f);
    }

    [ContextMenu("Test")]
    public void TestStrike()
    {
        StrikeAt(_testTransform.position);
    }

    public void StrikeAt(Vector3 position)
    {
        StrikeAt(position, Random.Range(0, _sounds.Length));
    }

    public void StrikeAt(Vector3 position, int soundIndex)
    {
        // Strikes over the cap are dropped, not delayed.
        if (_strikes.Count == _maxStrikes)
            return;

        float angle = Random.Range(-180.0f, 180.0f);

        // Instantiate a strike, since we normally separate them by frames.
        GameObject instance = null;
        if (_straightLightning)
            instance = Instantiate(_straightLightning, position, Quaternion.AngleAxis(angle, Vector3.up)) as GameObject;

        Strike strike = new Strike(instance, Time.frameCount);
        _strikes.Enqueue(strike);

        _isFlashing = true;

        // And check if it's in flash distance.
        Transform cam = Camera.main.transform;
        float distance = Vector3.Distance(position, cam.position);

        // The brightness is mapped from distance: 1 m gives 1.0 and _minStrikeDistance gives 0.5,
        // so nearer strikes come out brighter.
        float intensity = AnimUtil.RangeConvert(1.0f, _minStrikeDistance, 1.0f, 0.5f, distance);
        // The screen flash fires only between 1 m and _minFlashDistance from the camera, while the
        // emission glow below uses the same intensity at any distance.
        if (_flasher && distance >= 1.0f && distance <= _minFlashDistance)
            _flasher.Flash(intensity);

        _flashIntensity = intensity;

        if (_sounds.Length > 0)
        {
            AudioSource source = _sounds[soundIndex];
            AudioPlayer.PlayAtPoint(source, position);
        }
    }

    void Update()
    {
        if (_randomStrikes)
        {
            _strikeTimer += Time.deltaTime;
            if (_strikes.Count < _maxStrikes && _strikeTimer >= _nextStrikeTime)
            {
                float distance = Random.Range(_minStrikeDistance, _maxStrikeDistance);

                // The direction is made length 1, so the strike lands at the drawn distance.
                Vector2 random = Random.insideUnitCircle;
                Vector3 direction = new Vector3(random.x, 0.0f, random.y).normalized;
                direction *= distance;

                StrikeAt(direction + transform.position);

                _nextStrikeTime = _frequency + Random.Range(-_variation * 0.5f, _variation * 0.5f);
                _strikeTimer = 0.0f;
            }
        }

        // HANDLE EMISSION
        if (_isFlashing)
        {
            _flashTimer += Time.deltaTime;
            float ease = AnimUtil.RangeConvert(0.0f, _flashLength, 1.0f, 0.0f, _flashTimer);

            float intensity = AnimUtil.EaseOut(0.0f, _flashIntensity, ease);
            // Once _flashLength has passed the flash ends, but the value computed this frame is
            // still written to the materials below.
            if (_flashTimer >= _flashLength)
            {
                _flashIntensity = 0.0f;
                _isFlashing = false;
                _flashTimer = 0.0f;
            }

            Color emit = new Color(intensity, intensity, intensity, 1.0f);

            foreach (Material mat in _materials)
                mat.SetColor(EmissionID, emit);
        }

        if (_strikes.Count == 0)
            return;

        // Check to see if any of the strikes need destroying.
        if (Time.frameCount - _strikes.Peek().frame > _displayFrames)
        {
            Strike strike = _strikes.Dequeue();
            if (strike.instance)
            {
                // Deactivating hides the bolt at once, because Destroy only takes effect at the
                // end of the frame.
                strike.instance.SetActive(false);
                GameObject.Destroy(strike.instance);
                strike.instance = null;
            }
        }
    }

    void OnDrawGizmos()
    {
        // The two circles mark the inner and outer radius for random strikes.
        DrawHelper.DrawGizmoCircle(transform.position, Vector3.up, _minStrikeDistance, 16);
        DrawHelper.DrawGizmoCircle(transform.position, Vector3.up, _maxStrikeDistance, 16);
    }
}
