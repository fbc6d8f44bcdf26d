/*
 * Trigger volume for one room. It tells the home owner or the player when they enter or leave, and
 * it gives AI code the room's search point, closet link and darkness. Darkness and whether lights
 * can be used come from the optional LightSwitch, and the search point falls back to the room's
 * own position when no waypoint is set.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
public class HouseRoom : MonoBehaviour
{
    public enum RoomType
    {
        General,
        Closet,
    }

    [SerializeField]
    private int _id;

    [SerializeField]
    private RoomType _roomType;

    [SerializeField]
    private LightSwitch _lightSwitch;
    [SerializeField]
    private AIWaypoint _mainWaypoint;
    [SerializeField]
    private HouseRoom _closet;

    [SerializeField]
    private AudioClip _floorSoundClip;

    /// <summary>
    /// Cached in Awake; searchPoint uses it when no main waypoint is assigned.
    /// </summary>
    private Transform _transform;

    public int id
    {
        get { return _id; }
    }

    public RoomType roomType
    {
        get { return _roomType; }
    }

    public LightSwitch lightSwitch
    {
        get { return _lightSwitch; }
        set { _lightSwitch = value; }
    }

    public AIWaypoint mainWaypoint
    {
        get { return _mainWaypoint; }
    }

    public Vector3 searchPoint
    {
        get
        {
            if (_mainWaypoint)
            {
                return _mainWaypoint.position;
            }

            return _transform.position;
        }
    }

    public HouseRoom closet
    {
        get { return _closet; }
    }

    private void Awake ()
    {
        _transform = transform;
    }

    public bool isDark
    {
        get
        {
            // A room without a switch never counts as dark.
            if (!_lightSwitch)
            {
                return false;
            }
            
            // Dark when the switch is off or cannot be used.
            return _lightSwitch && (!_lightSwitch.isTurnedOn || _lightSwitch.isUnusable);
        }
    }

    public bool canTurnOnLights
    {
        get
        {
            // Without a switch, lights can never be turned on.
            if (!_lightSwitch)
            {
                return false;
            }

            return !_lightSwitch.isUnusable;
        }
    }

    private void OnTriggerEnter (Collider collider)
    {
        if (collider.CompareTag("HomeOwner"))
        {
            // Assumes a collider tagged HomeOwner carries a HomeOwner component.
            HomeOwner owner = collider.GetComponent<HomeOwner>();
            owner.DoEnterRoom(this);
        }
        else if (collider.CompareTag("Player"))
        {
            ThiefController player = collider.GetComponent<ThiefController>();
            player.DoEnterRoom(this);
        }
    }

    private void OnTriggerExit (Collider collider)
    {
        if (collider.CompareTag("HomeOwner"))
        {
            HomeOwner owner = collider.GetComponent<HomeOwner>();
            // The owner leaves only its current room, so exiting an overlapping room after
            // entering the next one keeps the new room; player exits are always forwarded.
            if (owner.room == this)
            {
                owner.DoExitRoom(this);
            }
        }
        else if (collider.CompareTag("Player"))
        {
            ThiefController player = collider.GetComponent<ThiefController>();
            player.DoExitRoom(this);
        }
    }
}
