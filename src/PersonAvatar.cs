/*
 * Drives a character's Animator: parameter hashes are cached once, properties and Do methods set
 * parameters, and coroutines pulse bools on and off. During the IK pass the head looks at its
 * target on every layer. Hand goals are set only on layer 1, and their weights ease toward on or
 * off, so hand IK fades rather than snapping. The component's enabled state is mirrored onto the
 * Animator.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animator))]
public class PersonAvatar : MonoBehaviour 
{
    /// <summary>
    /// Hashing the names once lets every call use the int overloads instead of string lookups.
    /// </summary>
    public static readonly int SpeedID = Animator.StringToHash("Speed");
    public static readonly int DirectionID = Animator.StringToHash("Direction");
    public static readonly int TurnID = Animator.StringToHash("Turn");
    public static readonly int IsAttackingID = Animator.StringToHash("IsAttacking");
    public static readonly int IsSubduedID = Animator.StringToHash("IsSubdued");
    public static readonly int IsInteracting = Animator.StringToHash("IsInteracting");
    public static readonly int IsCrouchingID = Animator.StringToHash("IsCrouching");
    public static readonly int IsKickingID = Animator.StringToHash("IsKicking");

    public static readonly int StateID_Interact = Animator.StringToHash("Interact");
    public static readonly int StateID_Attack = Animator.StringToHash("Attack");
    public static readonly int StateID_Kick = Animator.StringToHash("Kick");

    [SerializeField]
    private bool _enableHeadIK = true;
    [SerializeField]
    private Transform _headIKTarget;

    [SerializeField]
    private bool _enableRightHandIK;
    [SerializeField]
    private Transform _rightHandIK;

    [SerializeField]
    private bool _enableLeftHandIK;
    [SerializeField]
    private Transform _leftHandIK;

    [SerializeField]
    private Transform _headTransform;
    [SerializeField]
    private Transform _shoulderTransform;
    [SerializeField]
    private Transform _shoulderPivot;

    [SerializeField]
    private AudioPlayer _footStep;

    protected Animator _animator;

    private float _locomotionSpeed;
    private float _locomotionSpeedTarget;

    private float _leftHandWeight;
    private float _rightHandWeight;

    public bool enableHeadIK { get { return _enableHeadIK; } set { _enableHeadIK = value; } }
    public Transform headIKTarget { get { return _headIKTarget; } }

    public bool enableRightHandIK { get { return _enableRightHandIK; } set { _enableRightHandIK = value; } }
    public bool enableLeftHandIK { get { return _enableLeftHandIK; } set { _enableLeftHandIK = value; } }

    public Transform headTransform { get { return _headTransform; } }
    public Transform shoulderTransform { get { return _shoulderTransform; } }
    public Transform shoulderPivot { get { return _shoulderPivot; } }
    public Animator animator { get { return _animator; } }

    public float leftHandWeight { get { return _leftHandWeight; } }
    public float rightHandWeight { get { return _rightHandWeight; } }
	
    void Awake()
    {
        _animator = GetComponent<Animator>();

        if (_headIKTarget)
        {
            _animator.SetLookAtPosition(_headIKTarget.position);
            _animator.SetLookAtWeight(1.0f);
        }
    }

    public float speed
    {
        get { return _animator.GetFloat(SpeedID); }
        set { _animator.SetFloat(SpeedID, value); }
    }

    public float direction
    {
        get { return _animator.GetFloat(DirectionID); }
        set { _animator.SetFloat(DirectionID, value); }
    }

    void OnEnable()
    {
        _animator.enabled = true;
    }

    void OnDisable()
    {
        _animator.enabled = false;
    }

    /// <summary>
    /// Footstep hook, called by the walk and run clips' animation events.
    /// </summary>
    void HandleFootStep()
    {
        if(_footStep)
            _footStep.Play();
    }

    public void DoAttack()
    {
        // The bool third argument picks the timed overload, so IsAttacking stays true for 0.1
        // seconds.
        StartCoroutine(HandleBool(IsAttackingID, 0.1f, true));
    }

    public void DoKick()
    {
        _animator.SetTrigger(IsKickingID);
    }

    public void DoSubdue()
    {
        _animator.SetBool(IsSubduedID, true);
    }

    void UpdateIK(AvatarIKGoal goal, Transform target, bool state, ref float currentWeight)
    {
        float shouldBe = state ? 1.0f : 0.0f;

        _animator.SetIKPosition(goal, target.position);
        _animator.SetIKRotation(goal, target.rotation);

        // MoveTowards steps by smoothDeltaTime, so a full blend from 0 to 1 takes about one
        // second; at 60 frames per second each call moves the weight by about 0.017.
        currentWeight = Mathf.MoveTowards(currentWeight, shouldBe, Time.smoothDeltaTime);

        _animator.SetIKPositionWeight(goal, currentWeight);
        _animator.SetIKRotationWeight(goal, currentWeight);
    }

    void OnAnimatorIK(int layerIndex)
    {
        if (_enableHeadIK && _headIKTarget)
        {
            _animator.SetLookAtPosition(_headIKTarget.position);
            _animator.SetLookAtWeight(1.0f);
        }

        // Hand goals are set only during layer 1's pass.
        if (layerIndex == 1)
        {
            if (_leftHandIK)
            {
                // Updates continue after the hand IK is switched off, until the weight has eased
                // back to zero.
                if (_enableLeftHandIK || _leftHandWeight > 0.0f)
                    UpdateIK(AvatarIKGoal.LeftHand, _leftHandIK, _enableLeftHandIK, ref _leftHandWeight);
            }

            if (_rightHandIK)
            {
                if (_enableRightHandIK || _rightHandWeight > 0.0f)
                    UpdateIK(AvatarIKGoal.RightHand, _rightHandIK, _enableRightHandIK, ref _rightHandWeight);
            }
        }
    }

    /// <summary>
    /// Sets the bool, then waits frame by frame while the current or next state on layer 0 carries
    /// tagHash. It clears the bool once either of them passes normalizedTime or neither carries the
    /// tag. The loop body always runs once, so if the tagged state has not been entered by then,
    /// the bool is cleared after two frames.
    /// </summary>
    public IEnumerator HandleBool(int id, float normalizedTime, int tagHash)
    {
        _animator.SetBool(id, true);
        yield return new WaitForEndOfFrame();

        // Wait until the animator isn't in this loop anymore.
        AnimatorStateInfo current = _animator.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo next = _animator.GetNextAnimatorStateInfo(0);

        do
        {
            yield return new WaitForEndOfFrame();

            current = _animator.GetCurrentAnimatorStateInfo(0);
            next = _animator.GetNextAnimatorStateInfo(0);

            if (current.tagHash == tagHash && current.normalizedTime > normalizedTime)
                break;

            if (next.tagHash == tagHash && next.normalizedTime > normalizedTime)
                break;
        }
        while (current.tagHash == tagHash || next.tagHash == tagHash);

        _animator.SetBool(id, false);
        yield return null;
    }

    /// <summary>
    /// Holds the bool at state for length seconds, then flips it back.
    /// </summary>
    public IEnumerator HandleBool(int id, float length, bool state)
    {
        _animator.SetBool(id, state);
        yield return new WaitForSeconds(length);
        _animator.SetBool(id, !state);
        yield return null;
    }
}
