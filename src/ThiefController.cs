/*
 * Drives the first-person thief: movement animation, crouching, carrying and throwing physics
 * objects, interacting with doors and switches, stealing items onto a hand-held checklist, and
 * being subdued. Awake builds the checklist on the left hand, subscribes to the Health component
 * and records the standing head and shoulder positions that crouching and head motion later move
 * away from and back to. Several coroutines run in parallel and share state through the nested
 * settings objects: HandleHold runs while the holding flag is set, HandleCrouch runs while the
 * crouch flag is unchanged, and HandleHideChecklist runs while the left-hand IK stays off. Outside
 * code learns about the end of a run through the OnDeath and OnEscape events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

public delegate void ThiefHandler ( ThiefController thief );
public delegate void ThiefHitHandler ( ThiefController thief, DamageInfo info );

/// <summary>
/// A single instance is allowed: Awake throws if one is already registered in the static Instance.
/// </summary>
public class ThiefController : FPSController
{
	#region Sub Classes
	/// <summary>
	/// Movement tuning. standingHeight is not serialized; it is copied from the movement height in
	/// Awake and restored by StopCrouching.
	/// </summary>
	[Serializable]
	public class Locomotion
	{
		public Transform standTransform;
		public LayerMask standingMask;

		public float walkSpeed = 2.5f;
		public float runSpeed = 3.5f;
		public float crouchSpeed = 1.8f;
		public float crouchHeight = 1f;

		[NonSerialized]
		public float standingHeight;
	}

	/// <summary>
	/// Settings and runtime state for carrying an object. The non-serialized fields are filled by
	/// Pickup and cleared when the throw at the end of HandleHold finishes.
	/// </summary>
	[Serializable]
	public class Interaction
	{
		public LayerMask pickMask;
		public Torch torch;

		public float pickDistance = 1f;
		public float holdDistance = 1f;
		public float throwPower = 500f;

		[NonSerialized]
		public Rigidbody holdingBody;
		[NonSerialized]
		public Collider holdingCollider;
		/// <summary>
		/// Every collider under the held body. Collisions between these and the thief are ignored
		/// while it is carried.
		/// </summary>
		[NonSerialized]
		public Collider[] holdingColliders;
		[NonSerialized]
		public Interactive holdingInteractive;
		[NonSerialized]
		public GameObject holdingObject;
		[NonSerialized]
		public bool holding;
	}

	/// <summary>
	/// Settings for the stolen-items checklist shown in the left hand, plus running totals of what
	/// was taken. The counters below feed the seasonal achievement thresholds in DoInteract.
	/// </summary>
	[Serializable]
	public class Checklist
	{
		public GameObject checklistPrefab;
		public Transform lookAtPoint;
		public Transform pocketPoint;
		public Transform leftHandJoint;

		public float speed = 10f;
		public float pocketDespawnDistance = 0.3f;
		public Vector3 checklistPosition = new Vector3(0f, 0.13f, -0.01f);
		public Vector3 checklistRotation = new Vector3(0f, 270f, 0f);

		[NonSerialized]
		public float totalStolenCost;
		[NonSerialized]
		public int moneyCount;
		[NonSerialized]
		public float totalMoneyStolen;
		[NonSerialized]
		public GameObject checklistInst;
		[NonSerialized]
		public bool isShowing;

		[NonSerialized]
		public int giftCount;
		[NonSerialized]
		public int candyCaneCount;
		[NonSerialized]
		public int australiaFlagCount;
		[NonSerialized]
		public int easterBunnies;
		[NonSerialized]
		public int candyCount;
	}

	/// <summary>
	/// Feedback for being hit or killed. The blood effect's length is switched between
	/// hitFadeLength and deathFadeLength before each flash.
	/// </summary>
	[Serializable]
	public class Death
	{
		public AudioSource hitSound;
		public Renderer modelRenderer;
		public Transform headJoint;
		public ScreenFader bloodEffect;
		public float hitFadeLength = 0.5f;
		public float deathFadeLength = 2f;
	}
	#endregion

	#region Variables

	public static readonly int SpeedID = Animator.StringToHash("Speed");

	private static ThiefController g_instance;
	private HouseRoom _room;
	private bool _isClimbingStairs;

	[SerializeField]
	private Locomotion _locomotion = new Locomotion();
	[SerializeField]
	private float _pushPower = 100f;

	[SerializeField]
	private Interaction _interaction = new Interaction();
	[SerializeField]
	private Checklist _checklist = new Checklist();
	[SerializeField]
	private bool _enableHeadMotion;

	private ThiefChecklist _thiefChecklist;

	[SerializeField]
	private Death _death = new Death();

	private Health _health;

	/// <summary>
	/// Standing local positions of the look transform and the shoulder pivot, captured in Awake;
	/// StopCrouching animates back to these y values.
	/// </summary>
	private Vector3 _headPosition;
	private Vector3 _shoulderPosition;
	/// <summary>
	/// Offset from the avatar head to the camera in the thief's local space. Update rotates it by
	/// the look rotation to keep the camera on the animated head.
	/// </summary>
	private Vector3 _lookHeadOffset = Vector3.zero;
	private Vector3 _shoulderHeadOffset = Vector3.zero;

	private ThiefAvatar _avatar;
	private Transform _transform;
	private KickstarterTracker _kickstarterTracker;
	private bool _hasOfficeKey;
	private bool _isSubdued;
	private bool _isCrouching;

    #endregion

    #region Events

    /// <summary>
    /// Raised by DoSubdued with the damage that caused it, or with null when subdued through the
    /// context menu.
    /// </summary>
    public event ThiefHitHandler OnDeath;
	public event ThiefHandler OnEscape;
	#endregion

	#region Properties
	public static ThiefController Instance
	{
		get
		{
			return g_instance;
		}
	}

	#endregion

	#region Public Functions
	/// <summary>
	/// Looks the thief up by the "Player" tag instead of reading the static Instance, so it depends
	/// on that tag being set on this object.
	/// </summary>
	public static ThiefController GetThief()
	{
		return GameObject.FindWithTag("Player").GetComponent<ThiefController>();
	}

	public HouseRoom room
	{
		get
		{
			return _room;
		}
	}

	public bool isClimbingStairs
	{
		get { return _isClimbingStairs; }
		set { _isClimbingStairs = value; }
	}

	public bool isTorchOn
	{
		get
		{
			return _interaction.torch && _interaction.torch.enabled;
		}
	}

	public void DoEnterRoom(HouseRoom room)
	{
		_room = room;
	}

	/// <summary>
	/// Clears the room only when leaving the room currently recorded. Entering a new room before
	/// the old one's exit fires therefore keeps the new room.
	/// </summary>
	public void DoExitRoom(HouseRoom room)
	{
		if (_room == room)
		{
			_room = null;
		}
	}

	public float totalStolenCost
	{
		get
		{
			return _checklist.totalStolenCost;
		}
	}

	public int moneyCount
	{
		get
		{
			return _checklist.moneyCount;
		}
	}

	public float totalMoneyStolen
	{
		get
		{
			return _checklist.totalMoneyStolen;
		}
	}

	public float walkSpeed
	{
		get
		{
			return _locomotion.walkSpeed;
		}
	}

	public float runSpeed
	{
		get
		{
			return _locomotion.runSpeed;
		}
	}

	public float crouchSpeed
	{
		get
		{
			return _locomotion.crouchSpeed;
		}
	}

	public ThiefChecklist checklist
	{
		get
		{
			return _thiefChecklist;
		}
	}

	public int health
	{
		get
		{
			return (int)_health.health;
		}
	}

	void OnEnable()
	{
		if (_avatar)
		{
			_avatar.enabled = true;
		}
	}

	void OnDisable()
	{
		if (_avatar)
		{
			_avatar.enabled = false;
		}
	}

	public Vector3 position
	{
		get
		{
			return _transform.position;
		}
	}

	/// <summary>
	/// Returns false when there is no checklist instance or it has no ThiefChecklist component;
	/// otherwise the checklist decides.
	/// </summary>
	public bool CanTake(Stealable.Identity item)
	{
		if (!_checklist.checklistInst)
		{
			return false;
		}

		ThiefChecklist c = _checklist.checklistInst.GetComponent<ThiefChecklist>();
		if (!c)
		{
			return false;
		}

		return c.CanTake(item);
	}
	#endregion

	#region Event Handlers
	/// <summary>
	/// The transform is cached before base.Awake, so the base class can already rely on position.
	/// Setup throws when a second thief exists or when the checklist prefab, look-at point or
	/// pocket point is missing.
	/// </summary>
	protected override void Awake()
	{
		_transform = base.transform;

		base.Awake();

		if (g_instance)
		{
			throw new ArgumentException("Thief already exists!");
		}

		g_instance = this;

		// check if in a checklist mode
		if (_checklist.checklistPrefab && _checklist.lookAtPoint && _checklist.pocketPoint)
		{
			// create checklist position
			GameObject offset = new GameObject("Checklist_Offset"); // instantiate the checklist on the left hand
			// The checklist hangs from an offset object under the left-hand joint, so the
			// configured position and rotation apply in hand space and the instance itself sits at
			// zero under it.
			Transform offsetT = offset.transform;
			offsetT.parent = _checklist.leftHandJoint;
			offsetT.localPosition = _checklist.checklistPosition;
			offsetT.localRotation = Quaternion.Euler(_checklist.checklistRotation);

			// create checklist instance
			GameObject checklist = Instantiate(_checklist.checklistPrefab) as GameObject;
			_thiefChecklist = checklist.GetComponent<ThiefChecklist>();
			if (_thiefChecklist)
			{
				_thiefChecklist.mode = Options.checklistMode;
			}

			// give it to this thief instance
			_checklist.checklistInst = checklist;
			Transform checklistT = checklist.transform;
			checklistT.parent = offsetT;
			checklistT.localPosition = Vector3.zero;
			checklistT.localRotation = Quaternion.identity;
		}
		else
		{
			throw new MissingComponentException("Cannot create a checklist!");
		}

		_avatar = GetComponentInChildren<ThiefAvatar>();
		_health = GetComponent<Health>();
		_health.OnDamage += Health_OnDamage;
		_health.OnDeath += Health_OnDeath;

		_enableHeadMotion = Options.headMotion;
		if ( _death.modelRenderer )
		{
			_death.modelRenderer.enabled = _enableHeadMotion;
		}

		// Records how far the camera sits from the avatar head, in local space, so Update can keep
		// that gap while the head animates.
		Vector3 headWP = _transform.InverseTransformPoint(_avatar.headTransform.position);
		_lookHeadOffset = lookTransform.localPosition - headWP;

		_shoulderHeadOffset = _transform.InverseTransformPoint(_avatar.shoulderTransform.position);

		// Must run before any crouch, because StartCrouching and StopCrouching compute their
		// targets from these rest values.
		_locomotion.standingHeight = movement.height;
		_headPosition = lookTransform.localPosition;
		_shoulderPosition = _avatar.shoulderPivot.localPosition;

		if (Seasonal.isKickstarter)
		{
			_kickstarterTracker = gameObject.AddComponent<KickstarterTracker>();
		}
		else
		{
			_kickstarterTracker = GetComponent<KickstarterTracker>();
		}
	}

	/// <summary>
	/// Flashes the blood effect: it fades out, waits until that finishes, then fades back in,
	/// checking once per frame. Overlapping hits each start their own copy.
	/// </summary>
	IEnumerator HandleFlash()
	{
		_death.bloodEffect.FadeOut();
		while (!_death.bloodEffect.isFadedOut)
		{
			yield return new WaitForEndOfFrame();
		}

		_death.bloodEffect.FadeIn();
		while (!_death.bloodEffect.isFadedIn)
		{
			yield return new WaitForEndOfFrame();
		}

		yield return null;
	}

	/// <summary>
	/// Each hit plays the sound and uses the short hit fade length for the flash.
	/// </summary>
	void Health_OnDamage(Health health, DamageInfo damage)
	{
		if (_death.hitSound)
		{
			_death.hitSound.Play();
		}

		_death.bloodEffect.length = _death.hitFadeLength;

		StartCoroutine(HandleFlash());
	}

	/// <summary>
	/// Any carried object is dropped before subduing, so the held-object coroutine releases it
	/// instead of leaving it parented to the camera.
	/// </summary>
	void Health_OnDeath(Health health, DamageInfo damage)
	{
		if (_death.hitSound)
		{
			_death.hitSound.Play();
		}
		_death.bloodEffect.length = _death.deathFadeLength;

		if (isHolding)
		{
			DoDrop();
		}

		DoSubdued(damage);
	}

	protected override void Start()
	{
		base.Start();

		// The checklist is created active in Awake and hidden here until ShowChecklist is called.
		if (_checklist.checklistInst)
		{
			_checklist.checklistInst.SetActive(false);
		}
	}

	public bool canInteract
	{
		get
		{
			return !_interaction.holdingObject;
		}
	}

	public bool isHolding
	{
		get
		{
			return _interaction.holdingObject;
		}
	}

	public GameObject holdingObject
	{
		get
		{
			return _interaction.holdingObject;
		}
	}

	public bool TestStand()
	{
		return false;
	}

	/// <summary>
	/// Casts from the camera along its view for at most pickDistance against pickMask. It succeeds
	/// only if the first hit is on the Interactive layer, so a nearer blocking collider in the mask
	/// hides an interactive one behind it.
	/// </summary>
	public bool TestInteract( out RaycastHit hit )
	{
		int iLayer = LayerMask.NameToLayer("Interactive");
		Transform t = attachedCamera.transform;
		if (Physics.Raycast(t.position, t.forward, out hit, _interaction.pickDistance, _interaction.pickMask.value))
		{
			// Only an object on the Interactive layer counts.
			if (hit.collider.gameObject.layer == iLayer)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Turns on left-hand IK so the avatar raises the checklist, then activates it. Calling it
	/// while already showing does nothing.
	/// </summary>
	public void ShowChecklist()
	{
		if (_checklist.isShowing)
		{
			return;
		}

		_checklist.isShowing = true;
		_avatar.enableLeftHandIK = true;

		_checklist.checklistInst.SetActive(true);
	}

	/// <summary>
	/// Turns off the IK and lets HandleHideChecklist deactivate the checklist once the hand has
	/// lowered.
	/// </summary>
	public void HideChecklist()
	{
		if (!_checklist.isShowing)
		{
			return;
		}

		_checklist.isShowing = false;
		_avatar.enableLeftHandIK = false;

		StartCoroutine(HandleHideChecklist());
	}

	/// <summary>
	/// Waits until the left-hand IK weight reaches exactly zero before hiding. If the checklist is
	/// shown again meanwhile, the IK flag is back on and the coroutine quits, leaving the checklist
	/// active.
	/// </summary>
	IEnumerator HandleHideChecklist()
	{
		while (_avatar.leftHandWeight != 0f)
		{
			if (_avatar.enableLeftHandIK)
			{
				yield break;
			}

			yield return new WaitForEndOfFrame();
		}

		_checklist.checklistInst.SetActive(false);
	}

	/// <summary>
	/// The right-hand IK follows the torch state, so the avatar raises its hand only while the
	/// torch is lit.
	/// </summary>
	public void DoToggleTorch()
	{
		if (!_interaction.torch)
		{
			return;
		}

		_interaction.torch.enabled = !_interaction.torch.enabled;
		_avatar.enableRightHandIK = _interaction.torch.enabled;
	}

	/// <summary>
	/// Only clears the holding flag and restores collisions; the HandleHold loop sees the flag,
	/// unparents the object and throws it along the camera's forward direction. Both halves are
	/// needed, or the object stays parented to the camera or stays unable to collide with the
	/// thief.
	/// </summary>
	public void DoDrop()
	{
		if (!_interaction.holdingObject)
		{
			return;
		}

		_interaction.holding = false;

		Breakable breakable = _interaction.holdingBody.GetComponent<Breakable>();
		if (breakable)
		{
			breakable.OnBreak -= Breakable_OnBreak;
		}

		// The hit collider may not be among the body's child colliders, so its collision is
		// restored separately when the loop did not cover it.
		bool hasPicked = false;
		foreach (Collider c in _interaction.holdingColliders)
		{
			Physics.IgnoreCollision(collider, c, false);
			if (c == _interaction.holdingCollider)
			{
				hasPicked = true;
			}
		}
		if (!hasPicked)
		{
			Physics.IgnoreCollision(collider, _interaction.holdingCollider, false);
		}
	}

	/// <summary>
	/// The parameter hides the component's own collider, so the thief's collider is reached through
	/// base.collider below.
	/// </summary>
	void Pickup(Collider collider)
	{
		// setup our object for pickup
		Rigidbody rb = collider.attachedRigidbody;

		Breakable breakable = rb.GetComponent<Breakable>();
		if (breakable)
		{
			breakable.OnBreak += Breakable_OnBreak;
		}

		Transform t = rb.transform;

		_interaction.holding = true;
		_interaction.holdingInteractive = rb.GetComponent<Interactive>();
		_interaction.holdingBody = rb;
		_interaction.holdingCollider = collider;
		_interaction.holdingColliders = rb.GetComponentsInChildren<Collider>();
		_interaction.holdingObject = t.gameObject;

		// Gravity is turned off so the body floats where HandleHold places it; it stays
		// non-kinematic so it still collides with the world.
		rb.useGravity = false;
		rb.isKinematic = false;

		Vector3 offset;
		if (_interaction.holdingInteractive)
		{
			if (_interaction.holdingInteractive.pickupSound)
			{
				_interaction.holdingInteractive.pickupSound.Play();
			}

			// The held point is the Interactive's centerOffset when there is one, otherwise the
			// body's centre of mass. HandleHold subtracts it so that point, not the pivot, lands
			// in front of the camera.
			offset = _interaction.holdingInteractive.centerOffset;
		}
		else
		{
			offset = rb.centerOfMass;
		}

		// The object becomes a child of the look transform, so HandleHold works in camera-local
		// space.
		t.parent = lookTransform;

		bool hasPicked = false;
		foreach (Collider c in _interaction.holdingColliders)
		{
			Physics.IgnoreCollision(base.collider, c, true);
			if (c == collider)
			{
				hasPicked = true;
			}
		}
		if (!hasPicked)
		{
			Physics.IgnoreCollision(base.collider, collider, true);
		}

		StartCoroutine(HandleHold(t, offset));
	}

	/// <summary>
	/// A held breakable that shatters is dropped. If it breaks after being dropped, the handler
	/// just unsubscribes.
	/// </summary>
	void Breakable_OnBreak(Breakable breakable)
	{
		if (_interaction.holding)
		{
			DoDrop();
		}
		else
		{
			breakable.OnBreak -= Breakable_OnBreak;
		}
	}

	/// <summary>
	/// Once per physics step, moves the held object toward a point straight ahead of the camera,
	/// pulled in when the House layer is closer than holdDistance. Example: holdDistance 1 with a
	/// wall 0.6 ahead gives a target of (0, 0, 0.6) minus offset. When holding turns false, it
	/// releases and throws the object.
	/// </summary>
	IEnumerator HandleHold(Transform target, Vector3 offset)
	{
		_interaction.holdingBody.isKinematic = false;

		int layerMask = 1 << LayerMask.NameToLayer("House");

		Transform ct = attachedCamera.transform;
		bool faceCamera = _interaction.holdingInteractive && _interaction.holdingInteractive.faceCamera;
		if (faceCamera)
		{
			_interaction.holdingBody.freezeRotation = true;
		}

		Vector3 lastPosition = target.position;
		Vector3 velocity = Vector3.zero;
		while (_interaction.holding)
		{
			lastPosition = target.position;

			// The flag is checked only after the step's positioning, so one more positioning step
			// runs after DoDrop before the release.
			yield return new WaitForFixedUpdate();

			float minDistance = _interaction.holdDistance;
			RaycastHit hit;
			if (Physics.Raycast(ct.position, ct.forward, out hit, minDistance, layerMask))
			{
				minDistance = hit.distance;
			}

			Vector3 targetPos = Vector3.forward * minDistance - offset;
			// The smooth time is 8 times the frame delta, for example 0.16 s at a 0.02 s step, so
			// the object trails the camera slightly.
			Vector3 pos = Vector3.SmoothDamp(target.localPosition, targetPos, ref velocity, 8f * Time.deltaTime);

			target.localPosition = pos;
			Debug.DrawLine(lastPosition, target.position);

			if (faceCamera)
			{
				// Objects marked faceCamera are held tipped 90 degrees about the left axis, with
				// rotation frozen so physics cannot spin them.
				target.localRotation = Quaternion.identity;
				target.localRotation = Quaternion.AngleAxis(90f, Vector3.left);
			}
		}

		Transform t = _interaction.holdingObject.transform;
		t.parent = null;
		_interaction.holdingBody.useGravity = true;
		if (faceCamera)
		{
			_interaction.holdingBody.freezeRotation = false;
		}

		// throw the object!
		Vector3 throwDir = attachedCamera.transform.forward;
		float throwSpeed = _interaction.throwPower;
		// The force uses acceleration mode and ignores mass, so every thrown object gets the same
		// velocity change for the same throwPower.
		_interaction.holdingBody.AddForce(throwDir * throwSpeed, ForceMode.Acceleration);
		_interaction.holdingBody.WakeUp();
		_interaction.holdingBody = null;
		_interaction.holdingObject = null;

		yield return null;
	}

	/// <summary>
	/// Picks up only Item- or Moveable-tagged colliders with a rigidbody that pass the interact
	/// raycast.
	/// </summary>
	public void DoHold()
	{
		// raycast to see if we hit a moveable
		RaycastHit hit;
		if (!TestInteract(out hit))
		{
			return;
		}

		if (hit.collider.CompareTag("Item") || hit.collider.CompareTag("Moveable"))
		{
			if (hit.collider.attachedRigidbody)
			{
				Pickup(hit.collider);
			}
		}
	}

	public bool hasOfficeKey
	{
		get
		{
			return _hasOfficeKey;
		}
	}

	public bool isSubdued
	{
		get
		{
			return _isSubdued;
		}
	}

	[ContextMenu("Subdue")]
	public void DoSubdued()
	{
		DoSubdued(null);
	}

	/// <summary>
	/// Stops crouching first so the crouch coroutines return the head upward. Then the camera is
	/// parented to the head joint and the model renderer is forced on, so the player sees from the
	/// collapsing avatar.
	/// </summary>
	public void DoSubdued(DamageInfo info)
	{
		if (isCrouching)
		{
			StopCrouching();
		}
		_isSubdued = true;
		attachedCamera.transform.parent = _death.headJoint;

		_death.modelRenderer.enabled = true;

		_death.bloodEffect.FadeOut();

		if (_avatar)
		{
			_avatar.DoSubdue();
		}

		// trigger event
		if (OnDeath != null)
			OnDeath(this, info);
	}

	/// <summary>
	/// Handles the use action on whatever the interact raycast hits, choosing by tag in a fixed
	/// order. The first matching tag wins.
	/// </summary>
	public void DoInteract()
	{
		RaycastHit hit;
		if (!TestInteract(out hit))
		{
			return;
		}

		// A TrackedObject on the hit collider records this object's tag as the one that touched
		// it.
		TrackedObject t = hit.collider.GetComponent<TrackedObject>();
		if (t)
		{
			t.SetContactBy(tag);
		}

		// The front door ends the run when the owner is home and inside, or when the owner is away
		// and no checklist items remain. Otherwise nothing happens.
		if (hit.collider.CompareTag("FrontDoor"))
		{
			if (House.Instance.isOwnerHome)
			{
				if (House.Instance.isOwnerInside)
				{
					if (OnEscape != null)
					{
						OnEscape(this);
					}
				}
			}
			else
			{
				if (checklist.itemsRemaining <= 0)
				{
					if (OnEscape != null)
					{
						OnEscape(this);
					}
				}
			}
		}
		else if (hit.collider.CompareTag("SlidingDoor"))
		{
			SlidingDoor d = hit.collider.GetComponent<SlidingDoor>();
			if (!d || d.isLocked)
			{
				return;
			}

			if (d.isOpen)
			{
				d.DoClose();
			}
			else
			{
				d.DoOpen();
			}
		}
		else if (hit.collider.CompareTag("ActionObject"))
		{
			ActionObject a = hit.collider.GetComponent<ActionObject>();
			if (!a || !a.canPerform)
			{
				return;
			}

			a.DoAction();
		}
		else if (hit.collider.CompareTag("Door") || hit.collider.CompareTag("SafeDoor") || hit.collider.CompareTag("OfficeDoor") || hit.collider.CompareTag("CabinetDoor"))
		{
			// Door colliders are children, so the Door is looked up on the parent transform. A
			// locked office door is unlocked only while the office key is held; it is not opened
			// in the same action.
			Door d = hit.collider.transform.parent.GetComponent<Door>();
			if (d && !d.isLocked)
			{
				d.DoToggle();
			}
			else
			{
				if (_hasOfficeKey && hit.collider.CompareTag("OfficeDoor"))
				{
					d.DoUnlock();
				}
			}

			t = d.GetComponent<TrackedObject>();
			if (t)
			{
				t.SetContactBy(tag);
			}
		}
		else if (hit.collider.CompareTag("Drawer"))
		{
			SlideDrawer d = hit.collider.transform.parent.GetComponent<SlideDrawer>();
			if (d)
			{
				d.DoToggle();
			}
		}
		else if ((hit.collider.CompareTag("Item") && _checklist.checklistInst) || hit.collider.CompareTag("OfficeKey"))
		{
			Rigidbody rb = hit.collider.attachedRigidbody;
			GameObject obj = rb.gameObject;

			Stealable s = obj.GetComponent<Stealable>();
			if (s)
			{
				ThiefChecklist cl = _checklist.checklistInst.GetComponent<ThiefChecklist>();
				bool pickedUp = true;

				// Seasonal and collectible identities are counted rather than struck off.
				// Achievements fire at fixed counts: 10 candy, 10 presents, 12 candy canes, 10
				// flags and 5 chocolate bunnies.
				if (s.identity == Stealable.Identity.KickstarterLetter && _kickstarterTracker)
				{
					KickstarterLetter letter = s.GetComponent<KickstarterLetter>();
					_kickstarterTracker.Pickup(letter);
					if (_kickstarterTracker.allFound)
					{
						Debug.Log("Found All KICKSTARTER!");
						if (!Achievements.HasAchieved(Achievements.Identity.Kickstarter))
						{
							Achievements.DoAchieve(Achievements.Identity.Kickstarter);
						}
					}
				}
				else if (s.identity == Stealable.Identity.Candy)
				{
					_checklist.candyCount++;
					// Candy adds to the money total like a money stack but keeps its own count.
					_checklist.totalMoneyStolen += s.monataryValue;
					if (_checklist.candyCount >= 10 && !Achievements.HasAchieved(Achievements.Identity.TrickedNTreated))
					{
						Achievements.DoAchieve(Achievements.Identity.TrickedNTreated);
					}
				}
				else if (s.identity == Stealable.Identity.OfficeKey)
				{
					_hasOfficeKey = true;
				}
				else if (s.identity == Stealable.Identity.MoneyStack)
				{
					_checklist.moneyCount++;
					_checklist.totalMoneyStolen += s.monataryValue;
				}
				else if (s.identity == Stealable.Identity.ChristmasPresent)
				{
					_checklist.giftCount++;
					if (_checklist.giftCount >= 10 && !Achievements.HasAchieved(Achievements.Identity.PresentFiend))
					{
						Achievements.DoAchieve(Achievements.Identity.PresentFiend);
					}
				}
				else if (s.identity == Stealable.Identity.CandyCane)
				{
					_checklist.candyCaneCount++;
					if (_checklist.candyCaneCount >= 12 && !Achievements.HasAchieved(Achievements.Identity.SweetToothThief))
					{
						Achievements.DoAchieve(Achievements.Identity.SweetToothThief);
					}
				}
				else if (s.identity == Stealable.Identity.AustralianFlag)
				{
					_checklist.australiaFlagCount++;
					if (_checklist.australiaFlagCount >= 10 && !Achievements.HasAchieved(Achievements.Identity.FlagFinder))
					{
						Achievements.DoAchieve(Achievements.Identity.FlagFinder);
					}
				}
				else if (s.identity == Stealable.Identity.ChocolateBunny)
				{
					_checklist.easterBunnies++;
					if (_checklist.easterBunnies >= 5 && !Achievements.HasAchieved(Achievements.Identity.ChocolateFace))
					{
						Achievements.DoAchieve(Achievements.Identity.ChocolateFace);
					}
				}
				else if (!cl.HasFound(s.identity) && cl.DoStrikeOut(s.identity))
				{
					_checklist.totalStolenCost += s.monataryValue;
				}
				else
				{
					pickedUp = false;
				}

				// A taken item is handed over through Take and flown into the pocket; an item that
				// was not taken is simply carried like a moveable object.
				if (pickedUp)
				{
					if (s.pickupSound)
					{
						AudioPlayer.PlayAtPoint(s.pickupSound, s.pickupSound.clip);
					}

					s.Take(gameObject);

					StartCoroutine(HandleTakeObject(obj));
				}
				else
				{
					Pickup(hit.collider);
				}
			}
		}
		else if (hit.collider.CompareTag("Button"))
		{
			SafeButton b = hit.collider.GetComponent<SafeButton>();
			if (b)
			{
				b.DoPress();
			}
		}
		else if (hit.collider.CompareTag("Moveable"))
		{
			Pickup(hit.collider);
		}
		else if (hit.collider.CompareTag("LightSwitch"))
		{
			LightSwitch lightSwitch = hit.collider.GetComponent<LightSwitch>();
			if (lightSwitch)
			{
				lightSwitch.DoToggle();
			}
		}
		else if (hit.collider.CompareTag("BreakerWire"))
		{
			BreakerWire wire = hit.collider.GetComponent<BreakerWire>();
			wire.Disconnect();
		}
	}
	#endregion

	#region Internal Functions
	public bool isCrouching
	{
		get
		{
			return _isCrouching;
		}
	}

	/// <summary>
	/// Sphere-casts upward from the top of the controller capsule (position plus centre plus half
	/// the height) for 0.5 units with the controller radius. Example: centre y 0.5 and height 1
	/// start the cast 1 unit above the feet. Any hit in standingMask means there is no room to
	/// stand.
	/// </summary>
	public bool CanStand()
	{
		Vector3 up = _transform.position + movement.characterController.center;
		up.y += movement.characterController.height*0.5f;
		return !Physics.SphereCast(new Ray(up, Vector3.up), movement.characterController.radius, 0.5f, _locomotion.standingMask.value);
	}

	public void StartCrouching()
	{
		if (_isCrouching)
		{
			return;
		}

		_isCrouching = true;
		movement.SetHeight(_locomotion.crouchHeight);
		_avatar.isCrouching = true;

		// The head target keeps the head the same distance below the top of the capsule. Example:
		// standing height 2 and head y 1.8 leave a 0.2 gap, so a crouch height of 1 gives a target
		// y of 0.8.
		float yOffset = _locomotion.crouchHeight - ( _locomotion.standingHeight - _headPosition.y );
		float shoulderOffset = _locomotion.crouchHeight - (_locomotion.standingHeight - _shoulderPosition.y);
		StartCoroutine(HandleCrouch(lookTransform, yOffset));
		StartCoroutine(HandleCrouch(_avatar.shoulderPivot, shoulderOffset));
	}

	public void StopCrouching()
	{
		if (!_isCrouching)
		{
			return;
		}

		_isCrouching = false;
		_avatar.isCrouching = false;
		movement.SetHeight(_locomotion.standingHeight);
		// Forward speed is reset to walking speed when standing up.
		movement.movement.maxForwardSpeed = _locomotion.walkSpeed;

		StartCoroutine(HandleCrouch(lookTransform, _headPosition.y));
		StartCoroutine(HandleCrouch(_avatar.shoulderPivot, _shoulderPosition.y));
	}

	/// <summary>
	/// Moves the transform's local y toward the target at 2 units per second. It stops within 0.01
	/// or when the crouch state changes, so a newer crouch or stand call takes over from this one.
	/// </summary>
	IEnumerator HandleCrouch(Transform targetTransform, float targetY)
	{
		bool crouch = _isCrouching;
		while (crouch == _isCrouching && Mathf.Abs(targetTransform.localPosition.y - targetY) >= 0.01f)
		{
			Vector3 pos = targetTransform.localPosition;
			pos.y = Mathf.MoveTowards(pos.y, targetY, 2f*Time.smoothDeltaTime);
			targetTransform.localPosition = pos;
			yield return new WaitForEndOfFrame();
		}

		yield return null;
	}

	/// <summary>
	/// Flies a taken object into the pocket point and destroys it once it is within
	/// pocketDespawnDistance. Rigidbodies are made kinematic and moved in physics steps. Collision
	/// detection is turned off after the first step, so the object leaves its resting place before
	/// it stops colliding.
	/// </summary>
	IEnumerator HandleTakeObject(GameObject obj)
	{
		Rigidbody r = obj.rigidbody;
		if (r)
		{
			r.isKinematic = true;
			Vector3 velocity = Vector3.zero;
			while (Vector3.Distance(r.position, _checklist.pocketPoint.position) > _checklist.pocketDespawnDistance)
			{
				r.position = Vector3.SmoothDamp(r.position, _checklist.pocketPoint.position, ref velocity, _checklist.speed * Time.deltaTime);
				if (r.detectCollisions)
				{
					yield return new WaitForFixedUpdate();
					r.detectCollisions = false;
				}

				yield return new WaitForFixedUpdate();
			}
		}
		else
		{
			Transform t = obj.transform;
			Vector3 velocity = Vector3.zero;
			while (Vector3.Distance(t.position, _checklist.pocketPoint.position) > _checklist.pocketDespawnDistance)
			{
				t.position = Vector3.SmoothDamp(t.position, _checklist.pocketPoint.position, ref velocity, _checklist.speed * Time.deltaTime);
				yield return new WaitForEndOfFrame();
			}
		}

		Destroy(obj);

		yield return null;
	}

	/// <summary>
	/// Moves and rotates the checklist from where it started toward the target. It stops when the
	/// showing state no longer matches the requested one, or when the step counter reaches speed;
	/// the counter begins one frame's step in. Hiding finishes by deactivating the checklist.
	/// </summary>
	public IEnumerator HandleChecklist(Transform target, bool showing)
	{
		Transform clt = _checklist.checklistInst.transform;
		Vector3 startPos = clt.position;
		Quaternion startRot = clt.rotation;
		float current = _checklist.speed * Time.deltaTime;
		while (_checklist.isShowing == showing && current < _checklist.speed)
		{
			float t = AnimUtil.RangeConvert(0f, _checklist.speed, 0f, 1f, current);
			clt.position = Vector3.Slerp(startPos, target.position, t);
			clt.rotation = Quaternion.Slerp(startRot, target.rotation, t);

			current += _checklist.speed * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		if (!showing && !_checklist.isShowing)
		{
			_checklist.checklistInst.SetActive(false);
		}

		yield return null;
	}

	protected override void Update()
	{
		base.Update();

		// Forward motion feeds the avatar speed through AnimUtil.RangeConvert with the 0 to
		// runSpeed and 0 to 1 ranges. Backward motion heads toward -0.3; there backwardSpeed is
		// negative, so Max gives a rate of 1 per second. Otherwise the speed eases back to 0.
		if (movement.forwardSpeed > 0f)
		{
			_avatar.speed = Mathf.MoveTowards(_avatar.speed, AnimUtil.RangeConvert(0f, _locomotion.runSpeed, 0f, 1f, movement.forwardSpeed), Time.smoothDeltaTime * Mathf.Max(1f, movement.forwardSpeed));
		}
		else if (movement.backwardSpeed < 0f)
		{
			_avatar.speed = Mathf.MoveTowards(_avatar.speed, -0.3f, Time.smoothDeltaTime * Mathf.Max(1f, movement.backwardSpeed));
		}
		else
		{
			_avatar.speed = Mathf.MoveTowards(_avatar.speed, 0f, Time.smoothDeltaTime * Mathf.Max(1f, movement.strafeSpeed));
		}

		Debug.DrawLine(_transform.position, movement.velocity + _transform.position, Color.green);

		_avatar.direction = Mathf.MoveTowards(_avatar.direction, movement.normalizedStrafe, Time.smoothDeltaTime);

		// A checklist left active after hiding is turned off once it sits within 0.01 of the
		// pocket point.
		if (_checklist.checklistInst && !_checklist.isShowing && _checklist.checklistInst.activeSelf)
		{
			if (Vector3.Distance(_checklist.checklistInst.transform.position, _checklist.pocketPoint.position) < 0.01f)
			{
				_checklist.checklistInst.SetActive(false);
			}
		}

		Vector3 headWP = _transform.InverseTransformPoint(_avatar.headTransform.position);
		Vector3 lookHeadOffset = lookTransform.localRotation * _lookHeadOffset;

		// With head motion on, the camera follows the animated head plus the rotated offset, with
		// no sideways part, moving at most one unit per second.
		if (_enableHeadMotion)
		{
			lookHeadOffset.x = 0f;
			lookTransform.localPosition = Vector3.MoveTowards(lookTransform.localPosition, headWP + lookHeadOffset, Time.smoothDeltaTime);
		}

		Vector3 shoulderWP = _transform.InverseTransformPoint(_avatar.shoulderTransform.position);

		if (_avatar.shoulderPivot)
		{
			if (_enableHeadMotion)
			{
				_avatar.shoulderPivot.localPosition = Vector3.MoveTowards(_avatar.shoulderPivot.localPosition, shoulderWP, Time.smoothDeltaTime);
			}
			// The shoulder pivot always copies the look rotation, so the arms aim where the camera
			// looks.
			_avatar.shoulderPivot.localRotation = lookTransform.localRotation;
		}
	}

	/// <summary>
	/// Pushes loose, non-kinematic rigidbodies the controller walks into, except the one being
	/// carried.
	/// </summary>
	protected override void OnControllerColliderHit(ControllerColliderHit hit)
	{
		base.OnControllerColliderHit(hit);

		Rigidbody rb = hit.collider.attachedRigidbody;
		if (!rb || rb.isKinematic || rb == _interaction.holdingBody)
		{
			return;
		}

		// Downward contacts, such as standing on an object, do not push it.
		if (hit.moveDirection.y < 0f)
		{
			return;
		}

		if (!rb.useGravity)
		{
			rb.useGravity = true;
		}

		float yVel = 0f;

		// Upward push is allowed only for contacts above the thief's origin and is capped at 0.1
		// before normalizing. Example: move direction (1, 0.5, 0) becomes (1, 0.1, 0), about
		// (0.995, 0.0995, 0) after normalizing, times the push power.
		if (hit.point.y > _transform.position.y)
		{
			yVel = Mathf.Clamp(hit.moveDirection.y, 0f, 0.1f);
		}

		Vector3 pushDir = new Vector3(hit.moveDirection.x, yVel, hit.moveDirection.z);
		pushDir.Normalize();

		rb.AddForceAtPosition(pushDir * _pushPower, hit.point);
	}
	#endregion
}
