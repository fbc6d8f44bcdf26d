using System;
using UnityEngine;

/// <summary>
/// Shared clip bookkeeping: ammo in the current clip, plus a number of spare clips of size each.
/// </summary>
public abstract class FireArm : GunComponent
{
    /// <summary>
    /// Called when the ammo runs out.
    /// </summary>
    public event AmmoHandler OnAmmoEmpty;

    /// <summary>
    /// Called when a bullet is fired (ammo is expended).
    /// </summary>
    public event AmmoHandler OnAmmoExpend;

    #region Fields

    [SerializeField]
    private Clip _clip = new Clip();

    [SerializeField]
    private float _reloadLength = 1f;

    private float _lastReloadTime = float.NegativeInfinity;
    #endregion

    #region Properties

    public abstract bool isFiring { get; }

    public float reloadLength
    {
        get
        {
            return _reloadLength;
        }

        set
        {
            _reloadLength = value;
        }
    }

    protected virtual void Start()
    {
        // Clamps inspector values so ammo never starts above clip size and clips never start above
        // the max.
        _clip.ammo = Mathf.Min(_clip.ammo, _clip.size);
        _clip.clips = Mathf.Min(_clip.clips, _clip.maxClips);
    }

    public Clip clip
    {
        get
        {
            return _clip;
        }
    }

    public bool isReloading
    {
        get
        {
            return ((Time.time - _lastReloadTime) < _reloadLength);
        }
    }

    public override bool canReload
    {
        get
        {
            // Allowed only when the clip is not full and the total holds at least one full clip.
            return (_clip.ammo < _clip.size && _clip.totalAmmo >= _clip.size);
        }
    }

    /// <summary>
    /// True if the clip is empty
    /// </summary>
    public override bool shouldReload
    {
        get
        {
            return isClipEmpty;
        }
    }

    public bool hasAmmo
    {
        get
        {
            return (_clip.totalAmmo > 0);
        }
    }

    public bool hasClip
    {
        get
        {
            return (_clip.clips > 0);
        }
    }

    public bool isClipEmpty
    {
        get
        {
            return (_clip.ammo == 0);
        }
    }

    public override bool canFire
    {
        get
        {
            // Allows firing only while the clip holds a round and no reload is under way.
            return (!isClipEmpty && !isReloading);
        }
    }
    #endregion

    #region Methods
    #region Clip
    /// <summary>
    /// Reloads the weapon
    /// </summary>
    /// <returns>True is successfull</returns>
    public override bool DoReload()
    {
        // Refuses reloading a clip that still holds rounds, so partial clips are never topped up.
        if (!hasAmmo && !hasClip)
        {
            return false;
        }

        if (!isClipEmpty)
        {
            return false;
        }

        _lastReloadTime = Time.time;

        int extra = _clip.totalAmmo;

        if (_clip.totalAmmo > _clip.size)
        {
            _clip.ammo = _clip.size;
            // The clip is empty here, so the total is whole spare clips; one of them is loaded.
            // Total 100 with size 20 gives 4 clips.
            _clip.clips = Mathf.CeilToInt(extra / _clip.size) - 1;
        }
        else
        {
            _clip.ammo = _clip.totalAmmo;
            _clip.clips = 0;
        }

        return true;
    }

    /// <summary>
    /// Decreases one bullet from the clip.
    /// If the clip is empty it still remains empty,
    /// </summary>
    protected void ExpendAmmo()
    {
        // The event fires only when a round was really removed. At zero the count stays at zero
        // and no event fires.
        _clip.ammo--;

        if (_clip.ammo < 0)
        {
            _clip.ammo = 0;
        }
        else if (OnAmmoExpend != null)
        {
            OnAmmoExpend(this);
        }

        // OnAmmoEmpty fires on every call while the total is zero, not only on the transition.
        if (_clip.totalAmmo == 0 && OnAmmoEmpty != null)
        {
            OnAmmoEmpty(this);
        }
    }

    public void SetAmmo(int amount)
    {
        _clip.SetAmmo(amount);
    }

    public void SetAmmo(int current, int maxAmmo)
    {
        _clip.SetMaxAmmo(maxAmmo);
        _clip.SetAmmo(current);
        Debug.Log(String.Format("Ammo: {0}, {1}", _clip.totalAmmo, _clip.maxTotalAmmo));
    }

    /// <summary>
    /// Fills the current clip to the new size, with no clamp of clips against maxClips.
    /// </summary>
    public void SetClip(int clips, int maxClips, int clipSize)
    {
        _clip.ammo = clipSize;
        _clip.size = clipSize;
        _clip.clips = clips;
        _clip.maxClips = maxClips;
    }

    /// <summary>
    /// Adds an extra clip to the end of the current clip size
    /// </summary>
    public void AddClip()
    {
        _clip.clips++;
        // Caps spare clips at maxClips.
        if (_clip.clips >= _clip.maxClips)
        {
            _clip.clips = _clip.maxClips;
        }
    }

    #endregion
    #endregion

    #region Subclasses
    [Serializable]
    public class Clip
    {
        public int ammo = 20;
        public int size = 20;
        public int clips = 5;
        public int maxClips = 5;

        /// <summary>
        /// Gets the total ammo inside the clip right now.
        /// </summary>
        /// <value>The total ammo.</value>
        public int totalAmmo
        {
            get
            {
                // Counts the current clip's rounds on top of every spare clip. With 5 clips of 20
                // and 7 loaded, the total is 107.
                return (clips * size) + ammo;
            }
        }

        /// <summary>
        /// Gets the max ammo for the weapon based on 
        /// clip size and number of clips
        /// </summary>
        /// <value>The max total ammo.</value>
        public int maxTotalAmmo
        {
            get
            {
                return (maxClips * size);
            }
        }

        /// <summary>
        /// Sets the current ammo for this 
        /// </summary>
        /// <param name="ammo"></param>
        public void SetAmmo(int ammo)
        {
            // A size of zero throws instead of dividing by zero below.
            if (size == 0)
            {
                throw new ArgumentException("Clip size should be set to greater then zero");
            }

            if (maxClips == 1)
            {
                this.ammo = Mathf.Min(ammo, size);
                clips = 1;
            }
            else
            {
                // Integer division, so CeilToInt has no effect. An amount of 45 with size 20 gives
                // 2 clips and a remainder of 5.
                this.clips = Math.Min(maxClips, Mathf.CeilToInt(ammo / size));
                int clippedAmmo = (ammo % size);

                if (this.clips == maxClips)
                {
                    this.ammo = size;
                }
                else
                {
                    this.ammo = clippedAmmo;
                }
            }
        }

        public void SetMaxAmmo(int ammo)
        {
            if (size == 0)
            {
                throw new ArgumentException("Clip size should be set to greater then zero");
            }

            // Floors. An amount of 50 with size 20 gives 2 max clips, and current clips are cut
            // down to match.
            maxClips = Mathf.FloorToInt(ammo / size);
            clips = Math.Min(maxClips, clips);
        }
    }
    #endregion
}
