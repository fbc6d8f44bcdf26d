/*
 * Singleton that runs one heist round. Awake subscribes to the alarm, breaker box, safe, wine
 * bottle and teddy bear events, and Update advances the play timer and the owner-arrival
 * countdown. Device events shorten the countdown or send a searching owner to a location, and wine
 * and bear events award achievements. DoPause first records which audio sources, particle systems
 * and sequencers are playing, and SetGameState then pauses or resumes exactly those along with the
 * game scripts. Owner status is read through the spawner: isOwnerHome turns true when arrival is
 * triggered, and isOwnerInside only once the owner object has been created.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using WellFired;

public class House : MonoBehaviour
{
    /// <summary>
    /// Holds the last House whose Awake ran, and Instance returns it.
    /// </summary>
    private static House g_instance;

    [SerializeField]
    private BreakerBox _breakerBox;
    [SerializeField]
    private SafePuzzle _safePuzzle;
    [SerializeField]
    private SilentAlarm _alarmSystem;
    [SerializeField]
    private HomeOwnerSpawner _ownerSpawner;

    [SerializeField]
    private AIGoal _upstairsGoal;
    [SerializeField]
    private AIGoal _downstairsGoal;

    [SerializeField]
    private HouseFloor _groundFloor;
    [SerializeField]
    private HouseFloor _firstFloor;

    [SerializeField]
    private bool _playOnStart;

    private bool _isPlaying;
    /// <summary>
    /// Seconds of unpaused play since DoPlay; Update uses it for the ten-minute achievement.
    /// </summary>
    private float _playLength;

    /// <summary>
    /// Set when arrival is triggered, which can be before the owner object exists while the spawn
    /// sequencer is still playing.
    /// </summary>
    private bool _ownerArrived;
    /// <summary>
    /// Once set by DoEscape, Update stops advancing any timer.
    /// </summary>
    private bool _escaped;

    /// <summary>
    /// Seconds from DoPlay until the owner arrives; it is copied into the countdown in Awake and in
    /// DoPlay.
    /// </summary>
    [SerializeField]
    private float _ownerArrivalTimer = 180f;
    /// <summary>
    /// Remaining seconds before arrival; alarm and red-wire events scale it down.
    /// </summary>
    private float _ownerArrivalCountdown;

    private ThiefController _thief;

    /// <summary>
    /// Counted once in Awake from Money-tagged objects, so money created later is not included.
    /// </summary>
    private int _moneyCount;

    /// <summary>
    /// The bear that was most recently dressed in each role; CheckTeddyBears compares the pair.
    /// </summary>
    private TeddyBear _teddyBear_security;
    private TeddyBear _teddyBear_thief;
    /// <summary>
    /// Counts only bottles broken after the owner has arrived.
    /// </summary>
    private int _wineBottlesBroken;

    public static House Instance
    {
        get { return g_instance; }
    }

    public AIGoal upstairsGoal
    {
        get { return _upstairsGoal; }
    }

    public AIGoal downstairsGoal
    {
        get { return _downstairsGoal; }
    }

    public HouseFloor groundFloor
    {
        get { return _groundFloor; }
    }

    public HouseFloor firstFloor
    {
        get { return _firstFloor; }
    }

    public float playLength
    {
        get { return _playLength; }
    }

    /// <summary>
    /// Cleared when the green wire is cut; nothing in this class sets it back.
    /// </summary>
    private bool _hasPower = true;
    public bool hasPower
    {
        get { return _hasPower; }
    }

    public float ownerArrivalCount
    {
        get { return _ownerArrivalCountdown; }
    }

    public ThiefController thief
    {
        get { return _thief; }
    }

    private void Awake ()
    {
        g_instance = this;
        // Set here as well as in DoPlay, so ownerArrivalCount reads the full timer even before
        // play starts.
        _ownerArrivalCountdown = _ownerArrivalTimer;

        if (_alarmSystem)
        {
            _alarmSystem.OnActivated += AlarmSystem_OnActivated;
        }

        if (_breakerBox)
        {
            _breakerBox.OnDisconnectRed += BreakerBox_OnDisconnectRed;
            _breakerBox.OnDisconnectGreen += BreakerBox_OnDisconnectGreen;
            _breakerBox.OnDisconnectBlue += BreakerBox_OnDisconnectBlue;
        }

        if (_safePuzzle)
        {
            _safePuzzle.OnUnlock += SafePuzzle_OnUnlock;
        }

        // Each bottle's handler unsubscribes after its first break, so a bottle is counted at most
        // once; tagged objects without a Breakable are skipped.
        GameObject[] wines = GameObject.FindGameObjectsWithTag("Wine");
        foreach (GameObject wine in wines)
        {
            Breakable breakable = wine.GetComponent<Breakable>();
            if (!breakable)
            {
                continue;
            }

            breakable.OnBreak += Wine_OnBreak;
        }

        GameObject[] bears = GameObject.FindGameObjectsWithTag("TeddyBear");
        foreach (GameObject bear in bears)
        {
            TeddyBear teddyBear = bear.GetComponent<TeddyBear>();
            if (!teddyBear)
            {
                continue;
            }

            teddyBear.OnChanged += TeddyBear_OnChanged;
        }

        GameObject[] money = GameObject.FindGameObjectsWithTag("Money");
        if (money != null)
        {
            _moneyCount = money.Length;
        }
    }

    public int moneyCount
    {
        get { return _moneyCount; }
    }

    private void CheckTeddyBears ()
    {
        // Both roles must have been recorded by TeddyBear_OnChanged before the check can pass.
        if (!_teddyBear_security || !_teddyBear_thief)
        {
            return;
        }

        // One bear cannot fill both roles; the achievement needs two different bears.
        if (_teddyBear_security == _teddyBear_thief)
        {
            return;
        }

        // The kits are checked again because a recorded bear may have been changed to another kit
        // since it was stored.
        if (_teddyBear_security.isSecurityBear && _teddyBear_thief.isThiefBear &&
            !Achievements.HasAchieved(Achievements.Identity.ItsMyFirstDay))
        {
            Achievements.DoAchieve(Achievements.Identity.ItsMyFirstDay);
        }
    }

    private void TeddyBear_OnChanged (TeddyBear bear, TeddyBear.Kit prevKit)
    {
        // A bear is stored under whichever role its current kit matches, and a polar bear kit
        // awards its own achievement instead.
        if (bear.isSecurityBear)
        {
            _teddyBear_security = bear;
        }
        else if (bear.isThiefBear)
        {
            _teddyBear_thief = bear;
        }
        else if (bear.isPolarBear && !Achievements.HasAchieved(Achievements.Identity.PolarBear))
        {
            Achievements.DoAchieve(Achievements.Identity.PolarBear);
        }
        
        CheckTeddyBears();
    }

    private void SafePuzzle_OnUnlock (SafePuzzle puzzle)
    {
        // The owner reacts only if the alarm is still live and the owner is inside and already
        // searching; it is then sent to the safe's position.
        if (_alarmSystem && !_alarmSystem.isDisabled && isOwnerInside && _ownerSpawner.instance.isSearching)
        {
            Debug.Log("OWNER WILL CHECK THE SAFE!");
            _ownerSpawner.instance.DoSearch(puzzle.transform.position, true);
        }
    }

    private void Wine_OnBreak (Breakable breakable)
    {
        // Breaks before arrival are ignored; the tenth bottle broken after arrival unlocks
        // Smashed.
        if (isOwnerHome)
        {
            ++_wineBottlesBroken;

            if (_wineBottlesBroken >= 10 && !Achievements.HasAchieved(Achievements.Identity.Smashed))
            {
                Achievements.DoAchieve(Achievements.Identity.Smashed);
            }
        }

        // Unsubscribes whether or not the break counted.
        breakable.OnBreak -= Wine_OnBreak;
    }

    private void AlarmSystem_OnActivated (SilentAlarm alarmSystem)
    {
        if (!isOwnerHome)
        {
            // The remaining time is scaled, so repeated activations compound; for example, 100 s
            // left becomes 35 s.
            _ownerArrivalCountdown *= 0.35f;
        }
    }

    private void Start ()
    {
        // Requires a thief with a ThiefInput, and applies the invert-Y option to it.
        _thief = ThiefController.GetThief();
        ThiefInput input = _thief.GetComponent<ThiefInput>();
        input.invertY = Options.invertY;

        // Without play on start, Update does nothing until DoPlay is called.
        if (_playOnStart)
        {
            DoPlay();
        }
    }

    public bool isAlarmDisabled
    {
        // Reports false when no alarm is assigned.
        get { return _alarmSystem && _alarmSystem.isDisabled; }
    }

    private void BreakerBox_OnDisconnectRed (object sender, EventArgs e)
    {
        // The red wire trips a live alarm and, before arrival, cuts the countdown to 42%; for
        // example, a full 180 s becomes 75.6 s.
        if (_alarmSystem && !_alarmSystem.isDisabled)
        {
            _alarmSystem.DoActivate();

            if (!isOwnerHome)
            {
                _ownerArrivalCountdown *= 0.42f;
            }
        }
    }

    private void BreakerBox_OnDisconnectGreen (object sender, EventArgs e)
    {
        // The green wire cuts power to every LightSwitch under the house, and a searching owner
        // who is inside is sent to the breaker box.
        LightSwitch[] lights = GetComponentsInChildren<LightSwitch>();
        foreach (LightSwitch light in lights)
        {
            light.DoNoPower();
        }

        _hasPower = false;

        if (isOwnerInside && _ownerSpawner.instance.isSearching)
        {
            Debug.Log("Check power box!");
            _ownerSpawner.instance.DoSearch(_breakerBox.transform.position, true);
        }
    }

    private void BreakerBox_OnDisconnectBlue (object sender, EventArgs e)
    {
        // Cutting blue first leaves the alarm disabled, so a later red cut no longer trips it.
        if (_alarmSystem && !_alarmSystem.isDisabled)
        {
            _alarmSystem.DoDisable();
        }
    }

    public void DoPlay ()
    {
        _isPlaying = true;
        // Calling DoPlay again restarts both timers; it does not resume paused objects, which
        // DoUnpause does.
        _playLength = 0f;
        _ownerArrivalCountdown = _ownerArrivalTimer;
    }

    public void DoFail ()
    {
        DoPause();
    }

    public void DoEscape ()
    {
        DoPause();
        // Cancels a pending spawn sequence so the owner is never created after the escape;
        // _escaped then stops Update for good.
        _ownerSpawner.CancelSpawn();
        _escaped = true;
    }

    private void SetGameState (bool enabled)
    {
        ThiefInput controller = _thief.GetComponent<ThiefInput>();
        controller.enabled = enabled;

        // While pausing, the thief is stopped and a held object's rigidbody is put to sleep so
        // nothing keeps moving.
        if (!enabled)
        {
            _thief.movement.StopMovement();
            _thief.turner.inputTurn = 0f;

            if (_thief.isHolding)
            {
                _thief.holdingObject.rigidbody.Sleep();
            }
        }

        if (!enabled) { _ownerSpawner.Pause(); }
        else { _ownerSpawner.Continue(); }

        if (_alarmSystem)
        {
            _alarmSystem.enabled = enabled;
        }

        // HomeOwner scripts are found by tag, unlike the types below, which are found with
        // FindObjectsOfType.
        SetEnableState<HomeOwner>("HomeOwner", enabled);
        SetEnableState<Clock>(enabled);
        SetEnableState<SafeCombination>(enabled);
        SetEnableState<WineBottle>(enabled);
        SetEnableState<Candlestick>(enabled);
        SetEnableState<LightningManager>(enabled);

        // Particle Systems
        foreach (ParticleSystem system in _pausedParticles)
        {
            // Only objects recorded by DoPause are touched, and any destroyed since then are
            // skipped.
            if (!system) { continue; }
            else if (enabled) { system.Play(); }
            else { system.Pause(); }
        }

        // Audio Sources
        foreach (AudioSource source in _pausedAudio)
        {
            if (!source) { continue; }
            else if (!enabled) { source.Pause(); }
            else { source.Play(); }
        }


        // Sequencers
        foreach (USSequencer seq in _pausedSequences)
        {
            if (!seq) { continue; }
            else if (enabled) { seq.Play(); }
            else { seq.Pause(); }
        }

        // These types are toggled only during Halloween.
        if (Seasonal.isHalloween)
        {
            SetEnableState<Ghost>(enabled);
            SetEnableState<MaterialColorOscillator>(enabled);
        }
    }

    /// <summary>
    /// DoPause fills these lists, so a DoUnpause without an earlier DoPause resumes none of them.
    /// </summary>
    private List<AudioSource> _pausedAudio = new List<AudioSource>();
    private List<ParticleSystem> _pausedParticles = new List<ParticleSystem>();
    private List<USSequencer> _pausedSequences = new List<USSequencer>();
    

    public void DoPause ()
    {
        // The snapshot must come before SetGameState(false), because once things are paused they
        // no longer report as playing and would not be recorded.
        _pausedAudio.Clear();
        AudioSource[] sources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource source in sources)
        {
            if (source.enabled && source.isPlaying)
            {
                _pausedAudio.Add(source);
            }
        }

        _pausedParticles.Clear();
        ParticleSystem[] particles = FindObjectsOfType<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            // Particle systems with emission turned off are left out.
            if (particle.enableEmission && particle.isPlaying)
            {
                _pausedParticles.Add(particle);
            }
        }

        _pausedSequences.Clear();
        USSequencer[] sequencers = FindObjectsOfType<USSequencer>();
        foreach (USSequencer sequencer in sequencers)
        {
            if (sequencer.IsPlaying)
            {
                _pausedSequences.Add(sequencer);
            }
        }

        SetGameState(false);
        _isPlaying = false;
    }

    private void SetEnableState<T> (bool state) where T : MonoBehaviour
    {
        // Toggles every instance of T that FindObjectsOfType returns.
        T[] scripts = FindObjectsOfType(typeof(T)) as T[];
        foreach (T script in scripts)
        {
            script.enabled = state;
        }
    }

    private void SetEnableState<T> (string tag, bool state) where T : MonoBehaviour
    {
        // Only tagged objects that also carry a T are changed.
        GameObject[] objects = GameObject.FindGameObjectsWithTag(tag);
        foreach (GameObject obj in objects)
        {
            T script = obj.GetComponent<T>();
            if (script)
            {
                script.enabled = state;
            }
        }
    }

    public void DoUnpause ()
    {
        SetGameState(true);
        _isPlaying = true;
    }

    [ContextMenu ("Instant Owner Spawn")]
    public void DoInstantSpawn ()
    {
        // Creates the owner without the sequencer and marks arrival in the same call.
        _ownerSpawner.InstantSpawn();
        _ownerArrived = true;
    }

    public bool isOwnerInside
    {
        get { return _ownerSpawner.isSpawned; }
    }

    /// <summary>
    /// True only between the arrival trigger and the owner's creation, while the arrival sequence
    /// plays.
    /// </summary>
    public bool isOwnerOutside
    {
        get { return _ownerArrived && !_ownerSpawner.isSpawned; }
    }

    public HomeOwner owner
    {
        get { return _ownerSpawner.instance; }
    }

    [ContextMenu ("Owner Arrive")]
    public void DoSpawnOwner ()
    {
        // If DoSpawn throws, _ownerArrived stays false and Update will trigger it again on the
        // next frame.
        _ownerSpawner.DoSpawn();
        _ownerArrived = true;
    }

    public bool isOwnerHome
    {
        get { return _ownerArrived; }
    }

    public int GetFloorNumberAt (Vector3 position)
    {
        // The ground floor is checked first, so a height on a shared boundary reports 0; -1 means
        // neither floor matched.
        if (_groundFloor.IsAtFloor(position))
        {
            return 0;
        }

        if (_firstFloor.IsAtFloor(position))
        {
            return 1;
        }

        return -1;
    }

    private void Update ()
    {
        // A subdued thief, an escape, or a pause each freeze both the play timer and the arrival
        // countdown.
        if (_thief.isSubdued) { return; }
        if (_escaped) { return; }
        if (!_isPlaying) { return; }

        _playLength += Time.deltaTime;

        // Whole minutes are used; 605 s gives 10, which unlocks the achievement.
        int minutes = Mathf.FloorToInt (_playLength / 60f);
        if (minutes >= 10 && !Achievements.HasAchieved(Achievements.Identity.TenMinutesOfTerror))
        {
            Achievements.DoAchieve(Achievements.Identity.TenMinutesOfTerror);
        }

        if (!_ownerArrived)
        {
            _ownerArrivalCountdown -= Time.deltaTime;
            if (_ownerArrivalCountdown <= 0f)
            {
                DoSpawnOwner();
                // Clamped to 0 so ownerArrivalCount never reads negative; _ownerArrived now stops
                // further ticking.
                _ownerArrivalCountdown = 0f;
            }
        }
    }
}
