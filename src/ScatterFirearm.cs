/*
 * Fires a volley of _shots projectiles per call while spending one round, at a rate capped by
 * _fireInterval. Each pellet starts at a random point on a small disc at the fire point and aims
 * at a point on a wider disc _scatterDistance ahead. CreateProjectile gives every pellet
 * _damagePerShot after controller modifiers. The rate gate and the dry click share _lastFireTime,
 * and the sound, flash and shell helpers run once per volley.
 */
using UnityEngine;

[AddComponentMenu("Combat Kit/Firearms/Scatter")]
public class ScatterFirearm : FireArm
{
    #region Fields

    [SerializeField] private MuzzleFlasher _muzzleFlasher;
    [SerializeField] private ShellEjector _shellEjector;
    [SerializeField] private GameObject _projectile;
    [SerializeField] private Transform _firePoint;
    [SerializeField]
    private AudioSource _fireSound;
    [SerializeField]
    private AudioSource _emptyClip;
    [SerializeField]
    private AudioSource _reloadClip;

    [SerializeField] private float _damagePerShot = 5f;
    [SerializeField] private int _shots = 10;
    [SerializeField] private float _muzzleRadius = 0.05f;
    [SerializeField] private float _scatterRadius = 1f;
    /// <summary>
    /// Distance to the aim disc in local units. It is not serialized, so every instance uses 5, and
    /// so does the gizmo.
    /// </summary>
    private float _scatterDistance = 5f;
    [SerializeField] private float _rateOfFire = 4f;

    private bool _isFiring;
    private float _lastFireTime;
    private float _fireInterval;
    #endregion

    #region Properties

    public float damagePerShot
    {
        get
        {
            return _damagePerShot;
        }

        set
        {
            _damagePerShot = value;
        }
    }

    public int shots
    {
        get
        {
            return _shots;
        }

        set
        {
            _shots = value;
        }
    }

    public float scatterRadius
    {
        get
        {
            return _scatterRadius;
        }

        set
        {
            _scatterRadius = value;
        }
    }

    public float rateOfFire
    {
        get
        {
            return _rateOfFire;
        }

        set
        {
            // Floored as in Start, and the interval follows, so a change after Start takes effect.
            _rateOfFire = Mathf.Max(1f, value);
            _fireInterval = 1f / _rateOfFire;
        }
    }

    public override bool isFiring
    {
        get
        {
            return _isFiring;
        }
    }
    #endregion

    #region Methods

    void Awake()
    {
        if (!_firePoint)
        {
            _firePoint = transform;
        }
    }

    protected override void Start()
    {
        _rateOfFire = Mathf.Max(1f, _rateOfFire);
        // Example: the default 4 gives a 0.25 s interval, and an inspector 0 becomes 1 per second.
        _fireInterval = 1f / _rateOfFire;
        base.Start();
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
                // Each pellet is truncated to int separately, so 5.5 per shot over 10 pellets
                // totals 50, not 55.
                p.dealDamage = (int)mainController.ComputeDamage(projectile, _damagePerShot);
            }
            else
            {
                p.dealDamage = (int)_damagePerShot;
            }
        }
        return projectile;
    }

    /// <summary>
    /// Fires the weapon after checking for avaliability
    /// It uses ammo from the clip
    /// </summary>
    /// <returns>True is sucessfully fires it</returns>
    public override bool DoFire()
    {
        // Before Start the interval is zero, so this check never blocks.
        if (Time.time < _lastFireTime + _fireInterval)
        {
            return false;
        }

        if (isClipEmpty || !hasAmmo)
        {
            if (_emptyClip)
            {
                _emptyClip.Play();
            }

            // A dry click also restarts the interval, so the empty sound plays at most once per
            // interval.
            _lastFireTime = Time.time;
            return false;
        }

        for (int i = 0; i < _shots; i++)
        {
            float radius = Random.Range(0f, _scatterRadius);
            float muzzleRadius = Random.Range(0f, _muzzleRadius);
            // One angle serves both discs, so each pellet's start and aim points lie on the same
            // side of the axis; the two radii are drawn independently.
            float angle = Random.Range(-180f, 180f) * Mathf.Deg2Rad;

            Vector3 muzzleOffset = new Vector3();
            muzzleOffset.x = Mathf.Sin(angle) * muzzleRadius;
            muzzleOffset.y = Mathf.Cos(angle) * muzzleRadius;
            // TransformPoint turns the local offset into a world position, including the fire
            // point's scale.
            muzzleOffset = _firePoint.TransformPoint(muzzleOffset);

            Vector3 direction = new Vector3();
            direction.x = Mathf.Sin(angle) * radius;
            direction.y = Mathf.Cos(angle) * radius;
            direction.z = _scatterDistance;

            direction = _firePoint.TransformPoint(direction);
            // Example: with unit scale, a scatter radius of 1 at distance 5 tilts a pellet by
            // roughly 11.3 degrees at most.
            Vector3 forward = (direction - muzzleOffset).normalized;

            CreateProjectile(muzzleOffset, forward);

            Debug.DrawRay(muzzleOffset, direction - muzzleOffset);
        }

        if (_fireSound)
        {
            _fireSound.Play();
        }

        // A whole volley costs one round.
        ExpendAmmo();

        if (_muzzleFlasher)
        {
            _muzzleFlasher.DoFlash();
        }

        if (_shellEjector)
        {
            _shellEjector.DoEject();
        }

        _lastFireTime = Time.time;
        return true;
    }

    void OnDrawGizmos()
    {
        Transform t = _firePoint ? _firePoint : transform;

        // The circle marks the outer edge of the aim disc.
        Vector3 p = t.forward * _scatterDistance + t.position;
        Gizmos.DrawLine(t.position, p);
        DrawHelper.DrawGizmoCircle(p, t.forward, _scatterRadius, 16);
    }
    #endregion
}
