/*
 * Fires one projectile per call at a capped rate and spends a round each time. It can also scatter
 * its aim within a cone that widens during sustained fire. DoFire checks the time since
 * _lastFireTime against _fireInterval, then ammo from the base class, then builds a direction,
 * spawns the projectile through CreateProjectile and triggers the shell, sound and flash helpers.
 * _lastFireTime is shared by the rate gate, isFiring and the spray; the spray counts fire as
 * sustained when shots come within two intervals. _fireInterval stays zero, and so limits nothing,
 * until Start or the rateOfFire setter computes it.
 */
using System;
using UnityEngine;

[AddComponentMenu("Combat Kit/Firearms/Automatic")]
public class AutomaticFirearm : FireArm
{
    #region Fields

    [SerializeField] private GameObject _projectile;
    [SerializeField] private Transform _firePoint;

    [SerializeField]
    private MuzzleFlasher _muzzleFlasher;
    [SerializeField]
    private ShellEjector _shellEjector;

    [SerializeField]
    private AudioSource _fireSound;
    [SerializeField]
    private AudioSource _emptyClip;
    [SerializeField]
    private AudioSource _reloadClip;
    [SerializeField]
    private Spray _spray = new Spray();

    [SerializeField]
    private float _shellDespawnTimer = 6f;
    /// <summary>
    /// Shots per second. Start raises values below 1 to 1, so the default 4 gives a 0.25 second
    /// interval.
    /// </summary>
    [SerializeField]
    private float _rateOfFire = 4f;
    [SerializeField]
    private float _dealDamage = 4f;

    private float _fireInterval;
    /// <summary>
    /// Time.time of the last shot or dry click. It starts at 0, so the first shot is allowed once
    /// Time.time reaches one interval.
    /// </summary>
    private float _lastFireTime;

    #endregion

    #region Properties

    public float rateOfFire
    {
        get
        {
            return _rateOfFire;
        }

        set
        {
            // The setter floors the rate at 0.1 shots per second, a 10 second interval, while
            // Start floors it at 1.
            _rateOfFire = Mathf.Max(0.1f, value);
            _fireInterval = 1f / _rateOfFire;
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

    public override bool isFiring
    {
        get
        {
            // Stays true for one interval after a shot and also after a dry click, since both set
            // _lastFireTime.
            return (Time.time < (_lastFireTime + _fireInterval));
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
        // Example: an inspector value of 0.5 becomes 1, giving a one second interval.
        _rateOfFire = Mathf.Max(1f, _rateOfFire);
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
                // Damage passes through the controller's modifiers and is then truncated to int,
                // so 4.9 becomes 4.
                p.dealDamage = (int)mainController.ComputeDamage(projectile, _dealDamage);
            }
            else
            {
                p.dealDamage = (int)_dealDamage;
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
        // A call inside the interval returns false without touching ammo, sounds or the timestamp.
        if ((Time.time - _lastFireTime) < _fireInterval)
        {
            return false;
        }

        if (isClipEmpty || !hasAmmo)
        {
            if (_emptyClip)
            {
                _emptyClip.Play();
            }

            // The dry click restarts the interval too, so holding the trigger on an empty gun
            // plays the empty sound at most once per interval.
            _lastFireTime = Time.time;
            return false;
        }


        Vector3 forward = _firePoint.forward;

        if (_spray.enabled)
        {
            // A shot within two intervals of the previous one widens the spread by inaccuracyRate,
            // up to maxInaccuracyRadius. A longer pause resets it to zero. With the defaults 0.01
            // and 0.1, ten consecutive rapid shots reach the cap.
            if (Time.time < _lastFireTime + (_fireInterval * 2f))
            {
                _spray.inaccuracy += _spray.inaccuracyRate;
                _spray.inaccuracy = Mathf.Min(_spray.inaccuracy, _spray.maxInaccuracyRadius);
            }
            else
            {
                _spray.inaccuracy = 0f;
            }

            // Picks a random point on a disc of the current radius, one unit ahead in the fire
            // point's local space, and aims from the fire point toward it. With unit scale, a
            // radius of 0.1 tilts the shot by at most about 5.7 degrees.
            float radius = UnityEngine.Random.Range(0f, _spray.inaccuracy);
            float angle = UnityEngine.Random.Range(-180f, 180f) * Mathf.Deg2Rad;

            Vector3 direction = new Vector3();
            direction.x = Mathf.Sin(angle) * radius;
            direction.y = Mathf.Cos(angle) * radius;
            direction.z = 1f;

            direction = _firePoint.TransformPoint(direction);
            forward = (direction - _firePoint.position).normalized;
            Debug.DrawRay(_firePoint.position, forward);
        }

        CreateProjectile(_firePoint.position, forward);

        if (_shellEjector)
        {
            _shellEjector.DoEject();
        }

        if (_fireSound)
        {
            _fireSound.Play();
        }

        // ExpendAmmo lowers the clip by one and raises the base class ammo events.
        ExpendAmmo();

        if (_muzzleFlasher)
        {
            _muzzleFlasher.DoFlash();
        }

        // Stamping the time last sets up both the next rate check and the spray's two-interval
        // window.
        _lastFireTime = Time.time;
        return true;
    }

    public override bool DoReload()
    {
        if (_reloadClip)
        {
            _reloadClip.Play();
        }

        // The reload sound plays even when the base DoReload refuses, for example when the clip is
        // not empty.
        return base.DoReload();
    }
    #endregion

    #region Gizmos

    void OnDrawGizmos()
    {
        if (_spray != null && _spray.enabled)
        {
            // Falls back to this object's transform when no fire point is assigned.
            _spray.DrawGizmo(_firePoint ? _firePoint : this.transform);
        }
    }

    #endregion

    #region Subclasses

    [Serializable]
    public class Spray
    {
        public bool enabled = false;
        /// <summary>
        /// Runtime spread only, not saved with the component.
        /// </summary>
        [System.NonSerialized]
        public float inaccuracy = 0;
        public float inaccuracyRate = 0.01f;
        public float maxInaccuracyRadius = 0.1f;

        public void DrawGizmo(Transform t)
        {
            // The circles sit one unit along forward, where DoFire samples its spray disc; the red
            // one shows the current spread.
            Vector3 p = t.forward + t.position;
            Gizmos.DrawLine(t.position, p);
            DrawHelper.DrawGizmoCircle(p, t.forward, maxInaccuracyRadius, 16);
            if (inaccuracy != 0f)
            {
                Color save = Gizmos.color;
                Gizmos.color = Color.red;
                DrawHelper.DrawGizmoCircle(p, t.forward, inaccuracy, 16);
                Gizmos.color = save;
            }
        }
    }
    #endregion
}
