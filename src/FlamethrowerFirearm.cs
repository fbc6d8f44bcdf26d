/*
 * Runs a timed burn. One successful DoFire spends a round and starts a burn of _burnLength
 * seconds, during which FixedUpdate keeps spawning flame projectiles every _emitInterval while the
 * particle group emits. CreateProjectile times each flame to the burn's remaining length, so every
 * flame dies when the burn ends. DoFire sets _startBurnTime, _lastEmitTime and _isFiring, and
 * FixedUpdate reads them and ends the burn. The particle instance is built in Start or by
 * SetParticlePrefab, then parented either to the fire point or to a separate constraint object
 * that LateUpdate steps each frame.
 */
using UnityEngine;

[AddComponentMenu("Combat Kit/Firearms/Flamethrower")]
public class FlamethrowerFirearm : FireArm
{
    public GameObject particlePrefab
    {
        get
        {
            return _particlePrefab;
        }
    }

    /// <summary>
    /// Particles are rebuilt at once only if an instance already exists; otherwise Start builds
    /// them.
    /// </summary>
    public void SetParticlePrefab(GameObject gameObj)
    {
        _particlePrefab = gameObj;
        if (_particleInstance)
        {
            CreateParticles();
        }
    }

    public float burnLength
    {
        get
        {
            return _burnLength;
        }

        set
        {
            _burnLength = value;
        }
    }

    public float dealDamage
    {
        get
        {
            return _dealDamage;
        }

        set
        {
            _dealDamage = value;
        }
    }

    #region Fields

    //Fields for this weapon
    [SerializeField] private GameObject _projectile;
    [SerializeField] private GameObject _particlePrefab;
    [SerializeField] private Transform _firePoint;

    /// <summary>
    /// When true, the particles hang under a separate constraint object instead of under the fire
    /// point itself.
    /// </summary>
    [SerializeField] private bool _particlesToConstraint = true;

    [SerializeField]
    private AudioSource _fireSound;
    [SerializeField]
    private AudioSource _emptyClip;
    [SerializeField]
    private AudioSource _reloadClip;

    private AudioSource _audio;
    private ParticleGrp _particleGrp;
    private GameObject _particleInstance;
    private Transform _transform;
    private ParentConstraint _constraint;

    /// <summary>
    /// Flames per second while burning. Start floors this at 0.2, so the widest spacing between
    /// flames is 5 seconds.
    /// </summary>
    [SerializeField]
    private float _rateOfEmittion = 4f;
    [SerializeField]
    private float _burnLength = 6f;
    [SerializeField]
    private float _burnDistance = 6f;
    [SerializeField]
    private float _dealDamage = 4f;

    private bool _isFiring;
    private float _startBurnTime;
    private float _lastEmitTime;
    private float _emitInterval;
    #endregion        

    #region Methods
    #region IFireable

    //Private methods

    void Awake()
    {
        if (!_firePoint)
        {
            _firePoint = transform;
        }

        _audio = audio;

        // An AudioSource is added only when a fire sound is assigned and the object has none.
        if (_fireSound && !_audio)
        {
            _audio = gameObject.AddComponent<AudioSource>();
            _audio.playOnAwake = false;
        }
    }

    protected override void Start()
    {
        _emitInterval = 1f / Mathf.Max(0.2f, _rateOfEmittion);
        // Setting the last burn start one burn length in the past lets the first DoFire pass its
        // busy check at once.
        _startBurnTime = -_burnLength;

        if (_particlePrefab)
        {
            CreateParticles();
        }

        base.Start();
    }

    void CreateParticles()
    {
        // A rebuild destroys the old instance and, in constraint mode, its holder object before
        // making new ones.
        if (_particleInstance)
        {
            _particleGrp = null;
            Destroy(_particleInstance);
            if (_particlesToConstraint)
            {
                Destroy(_constraint.gameObject);
            }
        }

        _particleInstance = Instantiate(_particlePrefab, _firePoint.position, _firePoint.rotation) as GameObject;
        _particleGrp = _particleInstance.GetComponent<ParticleGrp>();

        if (!_particleGrp)
        {
            _particleGrp = _particleInstance.AddComponent<ParticleGrp>();
        }

        // Particles start idle; DoFire turns emission on.
        _particleGrp.StopEmitting();

        Transform t = _particleInstance.transform;
        if (_particlesToConstraint)
        {
            // The holder starts at the fire point's pose and targets it with no kept offset, using
            // the late update method.
            GameObject o = new GameObject(string.Format("{0}_Constraint", _particlePrefab.name));
            o.transform.position = _firePoint.position;
            o.transform.rotation = _firePoint.rotation;
            var p = o.AddComponent<ParentConstraint>();
            p.updateMethod = ConstraintUpdateMethods.Late;
            p.target = _firePoint;
            p.maintainOffset = false;
            t.parent = p.transform;
            _constraint = p;
        }
        else
        {
            t.parent = _firePoint;
        }
    }

    GameObject CreateProjectile(Vector3 position, Vector3 forward)
    {
        Quaternion rotation = Quaternion.LookRotation(forward);
        GameObject projectile = Instantiate(_projectile, position, rotation) as GameObject;
        Projectile p = projectile.GetComponent<Projectile>();
        if (p)
        {
            //Compute damage with modifiers
            if (mainController)
            {
                p.dealDamage = (int)mainController.ComputeDamage(projectile, _dealDamage);
            }
            else
            {
                p.dealDamage = (int)_dealDamage;
            }

            if (p is Flame)
            {
                Flame flame = p as Flame;
                // Flames also take the burn distance as their maximum reach.
                flame.maxDistance = _burnDistance;
            }
        }

        // Each flame lives for what is left of the burn plus 10 ms. Example: with a 6 s burn, a
        // flame made 2 s in is destroyed after 4.01 s.
        float interval = _burnLength - (Time.time - _startBurnTime);
        Destroy(projectile, interval + 0.010f);
        return projectile;
    }

    //Public methods
    /// <summary>
    /// Fires the weapon after checking for avaliability
    /// It uses ammo from the clip
    /// </summary>
    /// <returns>True is sucessfully fires it</returns>
    public override bool DoFire()
    {
        // While a burn is under way, further calls return false, so holding the trigger neither
        // stacks burns nor spends more rounds.
        if (Time.time - _startBurnTime < _burnLength)
        {
            return false;
        }

        if (isClipEmpty || !hasAmmo)
        {
            if (_emptyClip)
            {
                _emptyClip.Play();
            }

            // A dry click also counts as a burn start, so the empty sound repeats at most once per
            // burn length.
            _startBurnTime = Time.time;
            return false;
        }

        // The burn starts before its first flame, so that flame too lives until the burn ends.
        _lastEmitTime = _startBurnTime = Time.time;
        CreateProjectile(_firePoint.position, _firePoint.forward);

        if (_particleGrp && !_particleGrp.isEmitting)
        {
            _particleGrp.Emit();
        }

        // One round pays for the whole burn.
        ExpendAmmo();

        // The object's own light, if any, stays lit for the burn and is turned off in FixedUpdate.
        if (light)
        {
            light.enabled = true;
        }

        if (_fireSound)
        {
            _fireSound.Play();
        }

        _isFiring = true;
        return true;
    }

    void FixedUpdate()
    {
        if (!_isFiring)
        {
            return;
        }

        // Checked each physics step. With the default rate of 4 per second, a flame spawns on the
        // first step more than 0.25 s after the last one.
        if ((Time.time - _lastEmitTime) > _emitInterval)
        {
            CreateProjectile(_firePoint.position, _firePoint.forward);
            _lastEmitTime = Time.time;
        }

        // Once the burn has elapsed, emission and the light stop and _isFiring clears, so
        // FixedUpdate idles until the next DoFire.
        if ((Time.time - _startBurnTime) > _burnLength)
        {
            if (_particleGrp)
            {
                _particleGrp.StopEmitting();
            }

            if (light)
            {
                light.enabled = false;
            }

            _isFiring = false;
        }
    }

    void LateUpdate()
    {
        // The constraint is stepped once per frame here, after Update.
        if (_constraint)
        {
            _constraint.UserUpdate();
        }
    }

    #endregion

    public override bool isFiring
    {
        get
        {
            // Covers the whole burn rather than a time window after the shot.
            return _isFiring;
        }
    }
    #endregion
}
