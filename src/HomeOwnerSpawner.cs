/*
 * Picks which home-owner variant to create and instantiates it at the spawner's transform, either
 * at once or after that variant's sequencer finishes in a coroutine. DoSpawn and InstantSpawn both
 * set _activeSpawn through DetermineSpawn, and CreateOwner, Pause and Continue all read that
 * shared field. CancelSpawn only raises a flag that the coroutine checks each frame; when set, it
 * stops the sequencer and skips creating the owner.
 */
using System.Collections;

using UnityEngine;

using WellFired;

public class HomeOwnerSpawner : MonoBehaviour
{
    [System.Serializable]
    public class Spawn
    {
        public GameObject prefab;
        public USSequencer sequencer;
        /// <summary>
        /// Used as the exclusive upper bound of Random.Range in DetermineSpawn; only the _kangeroo
        /// entry's value is ever read.
        /// </summary>
        public int chance = 10;
    }

    [SerializeField]
    private AIGraph _roomGraph;

    [SerializeField]
    private Spawn _owner;
    [SerializeField]
    private Spawn _reaper;
    [SerializeField]
    private Spawn _kangeroo;

    private bool _isSpawned;
    private HomeOwner _instance;

    /// <summary>
    /// CreateOwner dereferences this, so it must be set by DoSpawn or InstantSpawn before
    /// CreateOwner runs.
    /// </summary>
    private Spawn _activeSpawn;

    private bool _cancelSpawn;
    private bool _isSpawning;

    /// <summary>
    /// Remembers that Pause halted a playing sequencer, so Continue resumes only what Pause
    /// stopped.
    /// </summary>
    private bool _wasPlaying;

    public bool isSpawned
    {
        get { return _isSpawned; }
    }

    public HomeOwner instance
    {
        get { return _instance; }
    }

    [ContextMenu ("Spawn")]
    public void DoSpawn ()
    {
        _activeSpawn = DetermineSpawn();

        if (_activeSpawn == null)
        {
            // Only reached when the chosen Spawn field is null; the coroutine is then never
            // started.
            throw new MissingReferenceException();
        }

        StartCoroutine(HandleSpawn(_activeSpawn));
    }

    public void InstantSpawn ()
    {
        _activeSpawn = DetermineSpawn();

        CreateOwner();
    }

    private void CreateOwner ()
    {
        Transform t = transform;

        // The owner takes the spawner's position and rotation, and the prefab must carry a
        // HomeOwner component for the next line.
        GameObject go = Instantiate(_activeSpawn.prefab, t.position, t.rotation) as GameObject;

        _instance = go.GetComponent<HomeOwner>();
        _instance.movement.SetGraph(_roomGraph);

        // Nothing in this class clears this flag once the owner exists.
        _isSpawned = true;
    }

    private Spawn DetermineSpawn ()
    {
        // Seasonal checks win over the random roll, and Halloween wins over Australia Day.
        if (Seasonal.isHalloween)
        {
            return _reaper;
        }

        if (Seasonal.isAustraliaDay)
        {
            return _kangeroo;
        }

        // Range(int,int) excludes the maximum, so with chance 10 it yields 0 to 9 and only 0 or 1
        // pass, a 2-in-10 chance; with chance 1 or 2 every roll passes.
        if (UnityEngine.Random.Range(0,  _kangeroo.chance) <= 1)
        {
            return _kangeroo;
        }

        return _owner;
    }

    public bool isSpawning
    {
        get { return _isSpawning; }
    }

    public void Pause ()
    {
        // The Unity object check skips a sequencer that is unassigned or destroyed.
        if (_activeSpawn != null && _activeSpawn.sequencer && _activeSpawn.sequencer.IsPlaying)
        {
            _wasPlaying = true;
            _activeSpawn.sequencer.Pause();
        }
    }

    public void Continue ()
    {
        // A Continue without an earlier Pause that caught a playing sequencer does nothing.
        if (_activeSpawn != null && _activeSpawn.sequencer && _wasPlaying)
        {
            _activeSpawn.sequencer.Play();
            _wasPlaying = false;
        }
    }

    public void CancelSpawn ()
    {
        _cancelSpawn = true;
    }

    private IEnumerator HandleSpawn (Spawn spawn)
    {
        _isSpawning = true;
        // Clears any leftover cancel request, so calling CancelSpawn before DoSpawn has no effect
        // on the new spawn.
        _cancelSpawn = false;

        if (spawn.sequencer)
        {
            spawn.sequencer.Play();

            while (!spawn.sequencer.IsComplete)
            {
                if (_cancelSpawn)
                {
                    spawn.sequencer.Stop();
                    // Never creates the owner once cancelled.
                    _isSpawning = false;
                    yield break;
                }

                yield return new WaitForEndOfFrame();
            }
        }

        // Without a sequencer this runs before the first yield, so the owner exists as soon as
        // DoSpawn returns.
        CreateOwner();

        _isSpawning = false;

        yield return null;
    }

    private void OnDrawGizmos ()
    {
        Color c = Gizmos.color;

        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, 0.5f);

        Gizmos.color = c;
    }
}
