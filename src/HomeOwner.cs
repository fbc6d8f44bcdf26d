/*
 * Drives a house resident through a state machine: it wanders and scans rooms, turns on lights in
 * dark rooms, follows torch light and sounds, changes floors by stair goals, and chases and
 * strikes the player. Awake registers the nine nested state classes once per type. It then binds
 * each state to one serialized Data object on this component. Each Do* method writes the target
 * fields into that Data before calling SetState, and the new state's OnBegin reads them. States
 * also read each other's Data, such as Chase using the attack radius and the charge threshold.
 * OnMovement runs alongside whatever state is active to feed the animator, open doors in front of
 * the eyes and aim head IK.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Awake fetches AIGraphMovement with GetComponent and subscribes to its collision event, so that
/// component has to be present.
/// </summary>
[RequireComponent(typeof(AIGraphMovement), typeof(AIDetector))]
public class HomeOwner : AIController
{
	public enum CharacterType
	{
		Owner,
		Kangaroo,
		Reaper
	}

	public enum Floor
	{
		GroundFloor,
		Floor1
	}
	[Serializable]
	public class Sounds
	{
		public AudioPlayer sourcePlayer;
	}

	/// <summary>
	/// Force applied to bumped Moveable or Item rigidbodies, along a normalized push direction.
	/// </summary>
	[SerializeField]
	float _bumpForce = 100.0f;
	/// <summary>
	/// Sight detector used by ShouldChase, the attack range checks, the eye raycast for doors, and
	/// the near-radius switching in DoEnterRoom.
	/// </summary>
	[SerializeField]
	AIDetector _detector;
	/// <summary>
	/// Checked for colliders tagged TorchLight in LookAround and in non-priority Search.
	/// </summary>
	[SerializeField]
	AIDetector _torchDetector;
	/// <summary>
	/// Length of the eye raycast in OnMovement that opens and closes doors; the gizmo line shows
	/// the same reach.
	/// </summary>
	[SerializeField]
	float _interactDistance = 2.0f;
	[SerializeField]
	float _lookAtDistance = 3.0f;
	/// <summary>
	/// Height added to the chase target's position when aiming head IK, so the head looks above the
	/// target's pivot.
	/// </summary>
	[SerializeField]
	float _lookAtOffsetY = 1.2f;
	[SerializeField]
	CharacterType _characterType;
	/// <summary>
	/// When false, LookAround and Search never divert to ToggleLight for a dark room.
	/// </summary>
	[SerializeField]
	bool _turnOnLights = true;

	/// <summary>
	/// Set only by DoExitRoom; LookAround skips a closet equal to it, so the room just left is not
	/// picked straight back as the next search point.
	/// </summary>
	HouseRoom		_prevRoom;
	HouseRoom		_room;
	HomeOwnerAvatar	_avatar;
	AIGraphMovement	_movement;
	Floor			_floorLevel;
	/// <summary>
	/// Written from outside through isClimbingStairs; ShouldChase and Chase compare it with the
	/// player's own stair flag.
	/// </summary>
	bool			_isClimbingStairs;

	#region States
	/// <summary>
	/// Stands in place turning by random angles; each update checks in priority order for a chase,
	/// an enabled torch, a dark room with a switch, and the time limit, and only then considers
	/// turning again.
	/// </summary>
	public class LookAround : AIDataState<HomeOwner, LookAround.Data>
	{
		[Serializable]
		public class Data : AIData
		{
			/// <summary>
			/// Seconds in this state, compared with stateTimer, before it picks a floor change, a
			/// closet or a random search.
			/// </summary>
			public float	length = 4.0f;
			public float	lookPause = 1.0f;
			public float	stairsDistance = 3.4f;
			public float	minTurnAmount = 40.0f;
			public float	maxTurnAmount = 90.0f;
			public float	turnSpeed = 120.0f;
			[NonSerialized]
			public float	lookTime;
			[NonSerialized]
			public Vector3	lookTarget;
		}

		protected override void OnBegin (HomeOwner controller, Data data)
		{
			Look(controller, data);
		}

		void Look(AIController controller, Data data)
		{
			// Yaw is rotated off the flattened forward, so the target stays level; with the
			// default 40 to 90 degree range every turn goes to the same side.
			float y = UnityEngine.Random.Range(data.minTurnAmount, data.maxTurnAmount);
			Vector3 target = Quaternion.AngleAxis(y, Vector3.up) * AIHelper.FlattenY(controller.transform.forward);
			// Example: facing +Z with y = 90 gives the direction +X, scaled to a point 10 units
			// away from the character.
			target *= 10.0f;
			target += controller.position;

			data.lookTarget = target;
			// Marks when this turn began so lookPause is measured from it.
			data.lookTime = Time.time;

			controller.Face(target);
			// Stops any walking so the turn happens in place.
			controller.StopMoving();
		}

		protected override void OnUpdate (HomeOwner controller, Data data)
		{
			AIDetectInfo info;
			//If we see something going after it.
			if(HomeOwner.Search.ShouldChase(controller, "Player", out info))
			{
				controller.DoChase(info.collider.gameObject);
				return;
			}
			//Check torch light
			if(controller.torchDetector.InScope("TorchLight", out info))
			{
				// A hit on the child collider named Beam is redirected to its parent's collider,
				// which is where the Torch component is looked up.
				Collider col = info.collider;
				if(col.name == "Beam")
				{
					col = col.transform.parent.collider;
				}
				Torch torch = col.GetComponent<Torch>();
				// Only an enabled torch counts; the positional DoSearch makes this a priority
				// search, which suppresses further torch and light diversions for a while.
				if(torch && torch.enabled)
				{
					Debug.Log("Searching for torch light!");
					controller.DoSearch(torch.position);
					return;
				}
			}

			if(controller.turnOnLights && 
				controller.room && 
				controller.room.isDark && 
				controller.room.canTurnOnLights)
			{
				controller.DoLightSwitch(controller.room.lightSwitch);
				return;
			}
			//2 Go to nearest closet.
			if(controller.stateTimer >= data.length)
			{
				// GetFloor returns the stair goal nearest in height, which is the goal on the
				// character's own floor.
				AIGoal goalFloor = controller.GetFloor(controller.position);
				// A floor change needs both the cooldown to have passed and the character to be
				// within stairsDistance of its own floor's stair goal.
				if(
					goalFloor && 
					controller.canChangeFloors &&
					Vector3.Distance(controller.position, goalFloor.position) <=
					data.stairsDistance)
				{
					controller.DoChangeFloor();
				}
				else if(controller.room && 
					controller.room.closet &&
					controller.room.closet != controller.prevRoom &&
					UnityEngine.Random.Range(0, 5) <= 1)
				{
					controller.DoSearch(controller.room.closet.searchPoint);
				}
				else
				{
					controller.DoSearch();
				}
				return;
			}

			//If we have face the location, pause then turn agian.
			if(controller.IsFacing(data.lookTarget, 1.0f) &&
				(Time.time - data.lookTime) > data.lookPause)
			{
				Look(controller, data);
			}
		}

		protected override void OnEnd (HomeOwner controller, Data data)
		{
		}
	}

	#region Search
	/// <summary>
	/// Walks the graph to moveTarget at searchSpeed. On arrival it either looks around or picks a
	/// random node. A priority search, started from a position, ignores torch light and dark rooms
	/// until priorityTimeout seconds pass. Detecting the player interrupts any of this.
	/// </summary>
	public class Search : AIDataState<HomeOwner, Search.Data>
	{
		[Serializable]
		public class Data : AIData
		{
			public float 			searchSpeed = 3.0f;
			public float			stairsDistance = 3.0f;
			public float			lightSwitchDistance = 1.0f;
			public float			nearInLitRadius = 4.0f;
			public float			nearInDarkRadius = 2.0f;
			public float			lookTimer = 10.0f;
			public float			priorityTimeout = 8.0f;
			/// <summary>
			/// Set by DoSearch(Vector3, bool); while true, the torch and light-switch diversions in
			/// OnUpdate are skipped.
			/// </summary>
			[NonSerialized]
			public bool				prioritySearch;
			[NonSerialized]
			public float			priorityTime;
			/// <summary>
			/// Must be set before entering the state, as OnBegin reads its position; both DoSearch
			/// overloads fill it.
			/// </summary>
			[NonSerialized]
			public AINode			moveTarget;
			[NonSerialized]
			public float			transitionTime;
			[NonSerialized]
			public float			lastLookTime;
			[NonSerialized]
			public bool				allowChangeFloors = true;
		}

		/// <summary>
		/// The priority clock starts here, so every re-entry into a priority Search restarts the
		/// timeout.
		/// </summary>
		protected override void OnBegin(HomeOwner controller, Data data)
		{
			if(data.prioritySearch)
			{
				data.priorityTime = Time.time;
				Debug.Log("Priority Search!");
			}
			data.lastLookTime = Time.time;
			controller.movement.speed = data.searchSpeed;
			controller.SetDestination(data.moveTarget.position);
		}

		/// <summary>
		/// Static so the other states can share the same sight rule. A target that is both in scope
		/// and near is always a chase. A detected collider with no ThiefController is also a chase.
		/// For the player, the owner never chases from the stairs onto a player who is off them.
		/// Otherwise the player is seen if their torch is on, if they are in no room, or if their
		/// room is lit. In a shared dark room the player is seen inside nearInDarkRadius only while
		/// the owner is moving, and farther out at random.
		/// </summary>
		public static bool ShouldChase(HomeOwner controller, string tag, out AIDetectInfo detect)
		{
			if(controller.detector.CanDetect(tag, out detect))
			{
				if(detect.isInScope && detect.isNearBy)
					return true;

				ThiefController player = detect.collider.GetComponent<ThiefController>();
				if(player)
				{
					if(
						controller.isClimbingStairs && 
						!player.isClimbingStairs)
					{
						return false;
					}
					// Example: player in a dark room, owner in another room; none of the branches
					// set seen, so this returns false.
					bool seen = false;
					if(player.isTorchOn)
					{
						seen = true;
					}
					else if(player.room == null)
					{
						seen = true;
					}
					else if(!player.room.isDark)
					{
						Debug.Log("Spoting in a lite room!" + player.room.name);
						seen = true;
					}
					else if(controller.room)
					{
						// Rooms are matched by reference or by id, so two room objects sharing an
						// id count as the same room.
						if(player.room == controller.room || 
							player.room.id == controller.room.id)
						{
							if(player.room.isDark &&	//In their room with the lights off
								controller.detector.IsNear(detect.collider, controller._searching.nearInDarkRadius))
							{
								if(controller.movement.normalizedSpeed > 0.01f)
								{
									seen = true;
								}
							}
							else if(player.room.isDark)
							{
								// Random.Range(0, 10) yields 0 to 9, so this is a 20% chance on
								// each call while the player stays detected.
								seen = UnityEngine.Random.Range(0, 10) <= 1;
								if(seen)
								{
									Debug.Log("Saw you in the dark!");
								}
							}
						}
					}
					if(seen == false)
						return false;
				}

				// Reached for a detection that is not in scope and near and either has no
				// ThiefController or passed the seen checks.
				return true;
			}

			return false;
		}

		protected override void OnUpdate(HomeOwner controller, Data data)
		{
			AIDetectInfo info;
			//Searching might result in a chase.
			if(ShouldChase(controller, "Player", out info))
			{
				ThiefController player = info.collider.GetComponent<ThiefController>();
				if(
					controller.isClimbingStairs && 
					!player.isClimbingStairs)
				{
					//no chase
				}
				else
				{
					controller.DoChase(info.collider.gameObject);
				}
				// Returns whether or not the chase starts, so nothing else runs on a frame the
				// player is detected.
				return;
			}
			//Search Around
			if(controller.movement.HasReached(controller.movement.pathDestination))
			{
				if((Time.time - data.lastLookTime) > data.lookTimer)
				{
					data.lastLookTime = Time.time;
					controller.DoLookAround();
					return;
				}
				// Same 40% draw as in LookAround; otherwise a random graph node becomes the next
				// search point.
				if(UnityEngine.Random.Range(0, 5) <= 1)
				{
					controller.DoLookAround();
				}
				else
				{
					data.moveTarget = controller.movement.graph.GetRandomNode();
					controller.SetDestination(data.moveTarget.position);
				}
			}

			//Are we into a secondary search pattern due to finding things.
			if(data.prioritySearch == false)
			{
				//I saw a torch light?
				if(controller.torchDetector.InScope("TorchLight", out info))
				{
					Collider col = info.collider;
					if(col.name == "Beam")
					{
						col = col.transform.parent.collider;
					}
					Torch torch = col.GetComponent<Torch>();
					if(torch && torch.enabled)
					{
						Debug.Log("Searching for torch light!");
						controller.DoSearch(torch.position);
						return;
					}
				}

				//If I am in a dark room, go to the lightswitch and turn it on.
				if(controller.turnOnLights && 
					controller.room && 
					controller.room.isDark && 
					controller.room.canTurnOnLights)
				{
					controller.DoLightSwitch(controller.room.lightSwitch);
					return;
				}
			}
			//Otherwise time out.
			else
			{
				// When the timeout passes the state stays Search but the torch and dark-room
				// checks resume on the next update.
				if((Time.time - data.priorityTime) >= data.priorityTimeout)
				{
					Debug.Log("Priority Timeout!");
					data.prioritySearch = false;
				}
			}
		}

		protected override void OnEnd (HomeOwner controller, Data data)
		{
			//If I did not change to a different search state, reset variables.
			if(controller.CurrentState is Search == false)
			{
				data.prioritySearch = false;
				data.moveTarget = null;
				data.allowChangeFloors = true;
			}
		}
	}
	#endregion

	#region ChargeAtTarget
	/// <summary>
	/// Sprints toward where the target was when the state began. The caller's move and turn speeds
	/// are saved and restored in OnEnd. On arrival, the state resumes the chase if the target is
	/// near, or else starts a priority search at its last seen position. targetTracker must be set
	/// first, which DoChargeTarget does.
	/// </summary>
	public class ChargeAtTarget : AIDataState<HomeOwner, ChargeAtTarget.Data>
	{
		[Serializable]
		public class Data : AIData
		{
			public float	threshold = 0.01f;
			public float	moveSpeed = 4.0f;
			public float	turnSpeed = 180.0f;
			public float	sprintTimer = 3.0f;
			[NonSerialized]
			public GameObject		targetTracker;
			[NonSerialized]
			public Transform		targetTransform;
			[NonSerialized]
			public Vector3			lastKnownPosition;
			[NonSerialized]
			public float			originMoveSpeed;
			[NonSerialized]
			public float			originTurnSpeed;
			[NonSerialized]
			public float			sprintTime;
		}

		protected override void OnBegin(HomeOwner controller, Data data)
		{
			data.originMoveSpeed = controller.movement.speed;
			data.originTurnSpeed = controller.movement.turnSpeed;
			controller.movement.speed = data.moveSpeed;
			controller.movement.turnSpeed = data.turnSpeed;
			data.sprintTime = Time.time;
			data.targetTransform = data.targetTracker.transform;
			controller.movement.SetDestination(data.targetTransform.position);
		}

		protected override void OnUpdate(HomeOwner controller, Data data)
		{
			// Refreshed every update from the live transform, although the path destination was
			// set once in OnBegin.
			data.lastKnownPosition = data.targetTransform.position;

			// After sprintTimer seconds only the move speed drops back; the boosted turn speed
			// lasts until OnEnd.
			if((Time.time - data.sprintTime) > data.sprintTimer)
			{
				controller.movement.speed = data.originMoveSpeed;
			}

			//If we are near the player, just attack it!
			if(Vector3.Distance(
				controller.position, 
				data.lastKnownPosition) <= controller._attacking.attackRadius)
			{
				controller.DoAttack(data.targetTracker);
				return;
			}
			
			//Did we reach our destination.
			if(controller.movement.HasReached(controller.movement.destination))
			{
				Debug.Log("Reach Destination!");
				// Checks with the detector's own near test, not a radius from this state.
				if(controller.detector.IsNear(data.targetTracker.collider))
				{
					controller.DoChase(data.targetTracker);
				}
				else
				{
					controller.DoSearch(data.lastKnownPosition);
				}
				return;
			}
		}

		protected override void OnEnd (HomeOwner controller, Data data)
		{
			controller.movement.speed = data.originMoveSpeed;
			controller.movement.turnSpeed = data.originTurnSpeed;
			data.targetTracker = null;
			data.targetTransform = null;
		}
	}
	#endregion

	#region Chase

	/// <summary>
	/// Steers straight at the target while ShouldChase still holds. It attacks or kicks when close
	/// on the same floor. Losing sight of the target, or spending too long barely moving, hands off
	/// to ChargeAtTarget. The target must carry a ThiefController, since OnUpdate reads it without
	/// a check.
	/// </summary>
	public class Chase : AIDataState<HomeOwner, Chase.Data>
	{
		public enum InternalState
		{
			HeadOn,
			Manuaver
		}

		[Serializable]
		public class Data : AIData
		{
			public float			moveSpeed = 4.0f;
			public float			turnSpeed = 360.0f;
			public float 			lostDistance = 4.0f;
			public float 			giveupTimer = 5.0f;
			[NonSerialized]
			public GameObject		target;
			[NonSerialized]
			public Transform		targetTransform;
			[NonSerialized]
			public float			giveupTime;

			//Headon internal State
			[NonSerialized]
			public InternalState	state;
			[NonSerialized]
			public float			stateTime;
			[NonSerialized]
			public float			stuckTimer;
			[NonSerialized]
			public Vector3			lastKnownPosition;
			[NonSerialized]
			public Vector3			lastMoveDirection;

			public void SetState(InternalState state)
			{
				this.state = state;
				this.stateTime = Time.time;
			}
		}

		/// <summary>
		/// stuckTimer is cleared only here, so slow time adds up across the whole chase rather than
		/// in one stretch.
		/// </summary>
		protected override void OnBegin(HomeOwner controller, Data data)
		{
			controller.movement.speed = data.moveSpeed;
			controller.movement.turnSpeed = data.turnSpeed;
			data.targetTransform = data.target.transform;
			data.lastKnownPosition = data.targetTransform.position;
			data.lastMoveDirection = Vector3.zero;
			data.stuckTimer = 0.0f;
			data.giveupTime = 0.0f;
			// Faces and steers directly at the target while also setting a graph destination.
			controller.Face(data.targetTransform.position);
			controller.MoveTowards(data.targetTransform.position);
			controller.SetDestination(data.targetTransform.position);
		}

		void Attack_HeadOn(HomeOwner controller, Data data)
		{
			
		}

		void Attack_Manuaver(HomeOwner controller, Data data)
		{

		}
		
		protected override void OnUpdate(HomeOwner controller, Data data)
		{
			ThiefController player = data.target.GetComponent<ThiefController>();
			Collider targetCollider = data.target.collider;
			// Close means both within the attack radius and in the detector's scope.
			bool closeTarget = controller.detector.IsNear(targetCollider, controller._attacking.attackRadius) &&
				controller.detector.InScope(targetCollider);
			bool sameLocation = player.isClimbingStairs && controller.isClimbingStairs;

			//Player is on the same floor as us or close enough to attack
			bool sameFloor = (controller.GetFloor(controller.position) ==
				controller.GetFloor(data.targetTransform.position));
			if(closeTarget && (sameFloor || sameLocation))
			{
				// A crouching player gets a kick when the Kick data is enabled; otherwise an
				// ordinary attack.
				if(controller.canKick && player.isCrouching)
				{
					controller.DoKick(data.target);
				}
				else
				{
					controller.DoAttack(data.target);
				}
				return;
			}

			//Track the last direction movement
			data.lastMoveDirection = data.targetTransform.position - data.lastKnownPosition;
			data.lastKnownPosition = data.targetTransform.position;

			AIDetectInfo info;
			if(Search.ShouldChase(controller, "Player", out info))
			{
				controller.Face(data.targetTransform.position);
				controller.MoveTowards(data.targetTransform.position);
				// Compares against the charge state's threshold, 0.01 by default. Example: at 60
				// frames a second with speed below it, stuckTimer gains about 0.0167 per frame and
				// reaches the default giveupTimer of 5 after 300 such frames.
				if(controller.movement.normalizedSpeed < controller._charging.threshold)
				{
					data.stuckTimer += Time.deltaTime;
				}
				data.giveupTime = 0.0f;
				if(data.stuckTimer >= data.giveupTimer)
				{
					controller.DoChargeTarget(data.target);
					return;
				}
			}
			else
			{
				//Lost track of our target
				controller.DoChargeTarget(data.target);
			}
		}

		protected override void OnEnd (HomeOwner controller, Data data)
		{

		}
	}
	#endregion

	#region CreepUp
	/// <summary>
	/// Only applies its move speed on entry; the serialized moveSpeed defaults to 0.
	/// </summary>
	public class CreepUp : AIDataState<HomeOwner, CreepUp.Data>
	{
		[Serializable]
		public class Data : AIData
		{
			public float moveSpeed;
		}

		protected override void OnBegin(HomeOwner controller, Data data)
		{
			controller.movement.speed = data.moveSpeed;
		}

		protected override void OnUpdate(HomeOwner controller, Data data)
		{
			
		}

		protected override void OnEnd (HomeOwner controller, Data data)
		{

		}
	}
	#endregion

	#region FloorChange
	/// <summary>
	/// Walks the graph to a stair goal set by a DoChangeFloor overload. Once within
	/// stoppingDistance it faces one step past the goal and steers directly at it. Arriving then
	/// either searches the stored target or looks around. A detected player interrupts at any
	/// point.
	/// </summary>
	public class FloorChange : AIDataState<HomeOwner, FloorChange.Data>
	{
		public enum InternalState
		{
			MoveToGoal,
			MoveToEntry
		}

		[Serializable]
		public class Data : AIData
		{
			/// <summary>
			/// Cooldown in seconds read by canChangeFloors; lastChangeTime is stamped both on entry
			/// and on exit, so the count runs from leaving this state.
			/// </summary>
			public float changeLimit = 15.0f;
			[NonSerialized]
			public float	lastChangeTime;
			[NonSerialized]
			public AIGoal	floorGoal;
			[NonSerialized]
			public InternalState	state;
			/// <summary>
			/// Set only by DoChangeFloor(Vector3), and cleared in OnEnd so a later plain floor
			/// change ends in LookAround.
			/// </summary>
			[NonSerialized]
			public bool				searchForTarget;
			[NonSerialized]
			public Vector3			searchTarget = Vector3.zero;
		}

		protected override void OnBegin(HomeOwner controller, Data data)
		{
			data.state = InternalState.MoveToGoal;
			data.lastChangeTime = Time.time;
			controller.SetDestination(data.floorGoal.position);
		}

		protected override void OnUpdate(HomeOwner controller, Data data)
		{
			//If we see something going after it.
			AIDetectInfo info;
			if(HomeOwner.Search.ShouldChase(controller, "Player", out info))
			{
				controller.DoChase(info.collider.gameObject);
				return;
			}
			
			switch(data.state)
			{
				//Wait until we get to our goal
			case InternalState.MoveToGoal:
				if(Vector3.Distance(controller.position, data.floorGoal.position) <= controller.movement.stoppingDistance)
				{
					// Aims at a point one forward step past the goal, keeping the current heading
					// rather than turning back toward it.
					controller.Face(data.floorGoal.position + controller.transform.forward);
					data.state = InternalState.MoveToEntry;
				}
				else
				{
					controller.Face(data.floorGoal.position);
				}
				break;
				//Walk away in a line!
			case InternalState.MoveToEntry:
				controller.Face(data.floorGoal.position + controller.transform.forward);
				controller.MoveTowards(data.floorGoal.position);
				//When we get to our end point, reverse it and head to the original goal
				if(Vector3.Distance(controller.position, data.floorGoal.position) <= controller.movement.stoppingDistance)
				{
					if(data.searchForTarget)
					{
						controller.DoSearch(data.searchTarget);
					}
					else
					{
						controller.DoLookAround();
					}
				}
				break;
			}
		}

		protected override void OnEnd (HomeOwner controller, Data data)
		{
			data.lastChangeTime = Time.time;
			data.searchForTarget = false;
			data.floorGoal = null;
		}
	}
	#endregion

	#region ToggleLight
	/// <summary>
	/// Walks to the switch, stops, faces it and raises the interacting animator flag. Halfway
	/// through the Interact-tagged animation it turns the light on. Past 80% it clears the flag and
	/// chooses the next state. OnEnd clears the flag too, so a chase that interrupts midway leaves
	/// no interaction animation running.
	/// </summary>
	public class ToggleLight : AIDataState<HomeOwner, ToggleLight.Data>
	{
		[Serializable]
		public class Data : AIData
		{
			[NonSerialized]
			public LightSwitch		lightSwitch;
			/// <summary>
			/// Set with previousDestination by DoEnterRoom when the character walks into a dark
			/// room it can light; OnEnd clears it.
			/// </summary>
			[NonSerialized]
			public bool				gotoPreviousDestination;
			[NonSerialized]
			public Vector3			previousDestination;
			public float			distance = 1.2f;
		}

		protected override void OnBegin(HomeOwner controller, Data data)
		{
			controller.SetDestination(data.lightSwitch.position);
		}

		protected override void OnUpdate(HomeOwner controller, Data data)
		{
			AIDetectInfo info;
			if(HomeOwner.Search.ShouldChase(controller, "Player", out info))
			{
				controller.DoChase(info.collider.gameObject);
				return;
			}
			// Returns until within distance (1.2 by default) of the switch.
			if(controller.movement.HasReached(data.lightSwitch.position, data.distance) == false)
			{
				return;
			}
			controller.StopMoving();
			// The tight 0.1 tolerance makes the character finish turning before the animation
			// starts.
			if(controller.IsFacing(data.lightSwitch.position, 0.1f) == false)
			{
				controller.Face(data.lightSwitch.position);
				return;
			}
			controller.avatar.animator.SetBool(PersonAvatar.IsInteracting, true);
			//Wait for animation to play
			AnimatorStateInfo state = controller.avatar.animator.GetCurrentAnimatorStateInfo(0);
			if(state.tagHash == PersonAvatar.StateID_Interact)
			{
				if(state.normalizedTime > 0.8f)
				{
					controller.avatar.animator.SetBool(PersonAvatar.IsInteracting, false);
					//Resume Searching or go off to our previous point
					if(data.gotoPreviousDestination)
					{
						Debug.Log("Go to previous location!");
						// Passes false so returning to the old destination is an ordinary search,
						// not a priority one.
						controller.DoSearch(data.previousDestination, false);
					}
					else if(controller.PreviousState is LookAround)
					{
						controller.DoLookAround();
					}
					else
					{
						controller.DoSearch();
					}
					return;
				}
				// This branch runs on every frame between 50% and 80%; the isTurnedOn test makes
				// DoTurnOn fire only once.
				if(state.normalizedTime > 0.5f &&
					data.lightSwitch.isTurnedOn == false)
				{
					data.lightSwitch.DoTurnOn();
				}
			}
		}

		protected override void OnEnd (HomeOwner controller, Data data)
		{
			controller.avatar.animator.SetBool(PersonAvatar.IsInteracting, false);
			data.gotoPreviousDestination = false;
			data.lightSwitch = null;
		}
	}
	#endregion

	#region Attack
	/// <summary>
	/// Turns and strikes along the direction to the target captured on entry. It lunges along that
	/// line while the melee is striking. When the melee is ready and the target is within
	/// attackRadius it swings again, and it returns to Chase after delayChaseLength seconds without
	/// a swing. Chase.OnBegin sets its own speeds again on return.
	/// </summary>
	public class Attack : AIDataState<HomeOwner, Attack.Data>
	{
		[Serializable]
		public class Data : AIData
		{
			/// <summary>
			/// Also read by Chase and ChargeAtTarget as the range to start an attack, and drawn as
			/// the red gizmo sphere.
			/// </summary>
			public float			attackRadius;
			public float			turnSpeed = 150.0f;
			public float			moveSpeed = 0.5f;
			public float 			delayChaseLength = 1.0f;
			public MeleeController	melee;
			[NonSerialized]
			public GameObject		target;
			[NonSerialized]
			public float			attackTime;
			[NonSerialized]
			public Vector3			attackDir;
		}
	
		protected override void OnBegin(HomeOwner controller, Data data)
		{
			controller.StopMoving();
			controller.movement.turnSpeed = data.turnSpeed;
			controller.movement.speed = data.moveSpeed;
			controller.Face(data.target.transform.position);
			// Fixed for the whole state, so the swing direction does not follow a target that
			// sidesteps.
			data.attackDir = (data.target.transform.position - controller.position).normalized;
		}

		protected override void OnUpdate(HomeOwner controller, Data data)
		{
			controller.Face(data.attackDir + controller.position);
			AnimatorStateInfo state = controller.avatar.animator.GetCurrentAnimatorStateInfo(0);
			//If we are hitting stuff move towards the impact
			if(data.melee.isStriking)
			{
				controller.MoveTowards(data.attackDir + controller.position);
				// During the first half of a Kick-tagged animation the facing tracks the target
				// instead of the fixed direction.
				if(state.tagHash == PersonAvatar.StateID_Kick && 
						state.normalizedTime < 0.5f)
				{
					controller.Face(data.target.transform.position);
				}
			}
			else //Check if our target is within range
			{
				if(data.melee.canAttack && controller.detector.IsNear(data.target.collider, data.attackRadius))
				{
					controller.MoveTowards(data.attackDir + controller.position);
					data.melee.DoAttack();
					controller.avatar.DoAttack();
					controller.Face(data.target.transform.position);
					data.attackTime = Time.time;
				}
				else if((Time.time - data.attackTime) >= data.delayChaseLength)
				{
					controller.StopMoving();
					controller.DoChase(data.target);
				}
			}
		}

		protected override void OnEnd (HomeOwner controller, Data data)
		{
			data.target = null;
		}
	}
	#endregion

	#region Kick
	/// <summary>
	/// Same flow as Attack but plays the avatar's kick and uses its own smaller attackRadius; Chase
	/// enters it for a crouching player when the Kick data is enabled.
	/// </summary>
	public class Kick : AIDataState<HomeOwner, Kick.Data>
	{
		[Serializable]
		public class Data : AIData
		{
			public float			turnSpeed = 150.0f;
			public float			moveSpeed = 0.5f;
			public float			attackRadius = 0.5f;
			public float 			delayChaseLength = 1.0f;
			[UnityEngine.SerializeField]
			public MeleeController	melee;
			[NonSerialized]
			public GameObject		target;
			[NonSerialized]
			public float			attackTime;
			[NonSerialized]
			public Vector3			attackDir;
		}

		protected override void OnBegin(HomeOwner controller, Data data)
		{
			controller.StopMoving();
			controller.movement.turnSpeed = data.turnSpeed;
			controller.movement.speed = data.moveSpeed;
			controller.Face(data.target.transform.position);
			data.attackDir = (data.target.transform.position - controller.position).normalized;
		}

		protected override void OnUpdate(HomeOwner controller, Data data)
		{
			controller.Face(data.attackDir + controller.position);
			AnimatorStateInfo state = controller.avatar.animator.GetCurrentAnimatorStateInfo(0);
			//If we are hitting stuff move towards the impact
			if(data.melee.isStriking)
			{
				controller.MoveTowards(data.attackDir + controller.position);
				if(state.tagHash == PersonAvatar.StateID_Kick && 
						state.normalizedTime < 0.5f)
				{
					controller.Face(data.target.transform.position);
				}
			}
			else //Check if our target is within range
			{
				if(data.melee.canAttack && controller.detector.IsNear(data.target.collider, data.attackRadius))
				{
					controller.MoveTowards(data.attackDir + controller.position);
					data.melee.DoAttack();
					controller.avatar.DoKick();
					controller.Face(data.target.transform.position);
					data.attackTime = Time.time;
				}
				else if((Time.time - data.attackTime) >= data.delayChaseLength)
				{
					controller.StopMoving();
					controller.DoChase(data.target);
				}
			}
		}

		protected override void OnEnd (HomeOwner controller, Data data)
		{
		}
	}
	#endregion
	#endregion

	/// <summary>
	/// State types are registered once per type, but StoreData runs for every instance, so each
	/// HomeOwner binds its own Data objects.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		_avatar = GetComponentInChildren<HomeOwnerAvatar>();
		_movement = GetComponent<AIGraphMovement>();
		_movement.HandleControllerColliderHit += Movement_HandleControllerColliderHit;
		if(IsRegistered(typeof(HomeOwner)) == false)
		{
			Type type = typeof(HomeOwner);
			RegisterState<LookAround>(type);
			RegisterState<Search>(type);
			RegisterState<ToggleLight>(type);
			RegisterState<FloorChange>(type);
			RegisterState<Chase>(type);
			RegisterState<ChargeAtTarget>(type);
			RegisterState<CreepUp>(type);
			RegisterState<Attack>(type);
			RegisterState<Kick>(type);
		}
		StoreData<LookAround>(_lookingAround);
		StoreData<Search>(_searching);
		StoreData<ToggleLight>(_toggleLight);
		StoreData<FloorChange>(_floor);
		StoreData<Chase>(_chasing);
		StoreData<ChargeAtTarget>(_charging);
		StoreData<CreepUp>(_creepUp);
		StoreData<Attack>(_attacking);
		StoreData<Kick>(_kicking);

		// The fastest state speed becomes the top of the animator speed range. Example with
		// defaults: 3, 0.5, 4 and 4 give a maximum of 4.
		List<float> speeds = new List<float>
		{
			_searching.searchSpeed,
			_attacking.moveSpeed,
			_chasing.moveSpeed,
			_charging.moveSpeed
		};
		speeds.Sort();
		_minSpeed = 0.0f;
		_maxSpeed = speeds[speeds.Count-1];
	}

	float _maxSpeed = 1.0f;
	float _minSpeed;

	/// <summary>
	/// Every owner starts by walking to a random room on its current floor.
	/// </summary>
	void Start()
	{
		DoSearch();
	}

	/// <summary>
	/// Pushes loose Moveable or Item rigidbodies the character walks into. Contacts made while
	/// moving down, such as stepping onto an object, are ignored. Gravity is switched on so an
	/// object resting without gravity falls once bumped. A contact above the character's pivot adds
	/// lift. Example: move direction (1, 0, 0) with lift gives (1, 0.3, 0), normalized to about
	/// (0.958, 0.287, 0) and scaled by _bumpForce.
	/// </summary>
	void Movement_HandleControllerColliderHit (AIGraphMovement movement, ControllerColliderHit hit)
	{
		if(hit.collider.CompareTag("Moveable") || hit.collider.CompareTag("Item"))
		{
			Rigidbody body = hit.collider.attachedRigidbody;
			if(body)
			{
				if(hit.moveDirection.y < 0.0f)
				{
					return;
				}
				if(body.useGravity == false)
				{
					body.useGravity = true;
				}
				float upForce = 0.0f;
				if(hit.point.y > _transform.position.y)
				{
					upForce = 0.3f;
				}
				Vector3 dir = new Vector3(hit.moveDirection.x,
					upForce,
						hit.moveDirection.z);
				dir.Normalize();
				body.AddForceAtPosition(dir * _bumpForce, hit.point, ForceMode.Force);
			}
		}
	}

	/// <summary>
	/// Same height comparison as GetFloor, reported through an out value; returns false only when
	/// there is no House instance.
	/// </summary>
	bool Hack_CheckFloor(Vector3 targetLocation, out AIGoal goal)
	{
		goal = null;
		if(House.Instance == null)
		{
			return false;
		}
		Vector3 downstairs = new Vector3(0.0f, House.Instance.downstairsGoal.position.y, 0.0f);
		Vector3 upstairs = new Vector3(0.0f, House.Instance.upstairsGoal.position.y, 0.0f);
		Vector3 target = new Vector3(0.0f, targetLocation.y, 0.0f);
		float distToDown = Vector3.Distance(downstairs, target);
		float distToUp = Vector3.Distance(upstairs, target);
		if(distToDown < distToUp)
		{
			goal = House.Instance.downstairsGoal;
			return true;
		}
		goal = House.Instance.upstairsGoal;
		return true;
	}

	/// <summary>
	/// Compares heights alone, ignoring x and z. Example: stairs goals at y 0 and 3 and a target at
	/// y 2 give distances 2 and 1, so the target is upstairs and the downstairs goal is returned. A
	/// tie also returns downstairs.
	/// </summary>
	AIGoal GetOppositeFloor(Vector3 targetLocation)
	{
		if(House.Instance == null)
		{
			return null;
		}
		Vector3 downstairs = new Vector3(0.0f, House.Instance.downstairsGoal.position.y, 0.0f);
		Vector3 upstairs = new Vector3(0.0f, House.Instance.upstairsGoal.position.y, 0.0f);
		Vector3 target = new Vector3(0.0f, targetLocation.y, 0.0f);
		float distToDown = Vector3.Distance(downstairs, target);
		float distToUp = Vector3.Distance(upstairs, target);
		if(distToDown < distToUp)
		{
			return House.Instance.upstairsGoal;
		}
		return House.Instance.downstairsGoal;
	}

	/// <summary>
	/// Returns the goal nearest in height to the location; a tie goes to the upstairs goal.
	/// </summary>
	AIGoal GetFloor(Vector3 targetLocation)
	{
		if(House.Instance == null)
		{
			return null;
		}
		Vector3 downstairs = new Vector3(0.0f, House.Instance.downstairsGoal.position.y, 0.0f);
		Vector3 upstairs = new Vector3(0.0f, House.Instance.upstairsGoal.position.y, 0.0f);
		Vector3 target = new Vector3(0.0f, targetLocation.y, 0.0f);
		float distToDown = Vector3.Distance(downstairs, target);
		float distToUp = Vector3.Distance(upstairs, target);
		if(distToDown < distToUp)
		{
			return House.Instance.downstairsGoal;
		}
		return House.Instance.upstairsGoal;
	}

	public bool canChangeFloors
	{
		// Example with changeLimit 15: a change ended at time 100 allows another after 115.
		get { return (Time.time - _floor.lastChangeTime) > _floor.changeLimit; }
	}

	float _pauseTime;

	/// <summary>
	/// Shifts lastChangeTime by the time spent disabled, so the cooldown does not run while the
	/// component is off. Example: last change at 100, disabled at 105, enabled at 130: delta is 5
	/// and lastChangeTime becomes 125, leaving 10 seconds.
	/// </summary>
	void OnEnable()
	{
		float delta = _pauseTime - _floor.lastChangeTime;
		_movement.Resume();
		_floor.lastChangeTime = Time.time - delta;
		_avatar.enabled = true;
		_attacking.melee.enabled = true;
	}

	void OnDisable()
	{
		_avatar.enabled = false;
		_attacking.melee.enabled = false;
		_movement.Pause();
		_pauseTime = Time.time;
	}

	[ContextMenu("Change Floors")]
	public void DoChangeFloor()
	{
		// With no House instance the goal is null, an error is logged and the current state
		// continues.
		_floor.floorGoal = GetOppositeFloor(position);
		if(_floor.floorGoal == null)
		{
			Debug.LogError("Failed to find a floor");
			return;
		}
		SetState<FloorChange>();
	}

	public void DoChangeFloor(Vector3 target)
	{
		// Targets the floor of the given point and stores it so FloorChange ends in a priority
		// search there.
		_floor.floorGoal = GetFloor(target);
		_floor.searchForTarget = true;
		_floor.searchTarget = target;
		SetState<FloorChange>();
	}

	[ContextMenu("Search")]
	public void DoSearch()
	{
		if(House.Instance == null)
		{
			return;
		}
		HouseRoom room;
		if(position.y > 2.5f)
		{
			room = House.Instance.firstFloor.GetRandomRoom();
		}
		else
		{
			room = House.Instance.groundFloor.GetRandomRoom();
		}
		_searching.moveTarget = _movement.graph.GetNearest(room.searchPoint);
		_searching.prioritySearch = false;
		SetState<Search>();
	}

	public AIGraphMovement movement { get { return _movement; } }

	public HomeOwner.Floor floorLevel { get { return _floorLevel; } }

	public bool	isClimbingStairs
	{
		get { return _isClimbingStairs; }
		set { _isClimbingStairs = value; }
	}

	public AIGraph graph { get { return _movement.graph; } }


	/// <summary>
	/// Reads the enabled flag on the Kick data, so kicking can be switched off in the inspector.
	/// </summary>
	public bool canKick { get { return _kicking.enabled; } }

	public void DoChargeTarget(GameObject target)
	{
		_charging.targetTracker = target;
		SetState<ChargeAtTarget>();
	}

	public bool isSearching { get { return CurrentState is Search || CurrentState is LookAround; }}

	/// <summary>
	/// A search started from a position is a priority search unless the two-argument overload says
	/// otherwise.
	/// </summary>
	public void DoSearch(Vector3 target) { DoSearch(target, true); }

	public void DoSearch (Vector3 target, bool priority)
	{
		// With no graph node near the target the call does nothing and the current state
		// continues.
		_searching.moveTarget = movement.graph.GetNearest(target);
		if(_searching.moveTarget == null)
		{
			return;
		}
		_searching.prioritySearch = priority;
		// Positional searches clear allowChangeFloors; Search.OnEnd sets it back when leaving
		// Search.
		_searching.allowChangeFloors = false;
		SetState<Search>();
	}

	public void DoLightSwitch(LightSwitch lightSwitch)
	{
		_toggleLight.lightSwitch = lightSwitch;
		SetState<ToggleLight>();
	}

	public void DoLookAround()
	{
		SetState<LookAround>();
	}

	public void DoChase(GameObject target)
	{
		_chasing.target = target;
		SetState<Chase>();
	}

	public void DoAttack(GameObject target)
	{
		_attacking.target = target;
		SetState<Attack>();
	}

	public void DoKick(GameObject target)
	{
		_kicking.target = target;
		SetState<Kick>();
	}

	public bool turnOnLights { get { return _turnOnLights; } }

	protected Attack.Data attack { get { return _attacking; } }

	#region AIController
	public override bool SetDestination (Vector3 target)
	{
		// Resume is called before the path is set, after a StopMoving or a pause from OnDisable.
		_movement.Resume();
		return _movement.SetDestination(target);
	}

	public override void Face(Vector3 target)
	{
		movement.Face(target);
	}

	public override void MoveTowards(Vector3 target)
	{
		// Clears any graph path first so only the direct move toward the target remains.
		_movement.ClearPath();
		movement.MoveTowards(target);
	}

	public override void StopMoving()
	{
		_movement.Stop();
	}
	#endregion

	#region GameData
	/// <summary>
	/// One Data object per state, edited in the inspector. Awake hands each to StoreData, and the
	/// Do* methods write targets into them before switching state.
	/// </summary>
	[SerializeField]
	LookAround.Data _lookingAround = new LookAround.Data();
	[SerializeField]
	ToggleLight.Data _toggleLight = new ToggleLight.Data();
	[SerializeField]
	Search.Data _searching = new Search.Data();
	[SerializeField]
	FloorChange.Data _floor = new FloorChange.Data();
	[SerializeField]
	Chase.Data _chasing = new Chase.Data();
	[SerializeField]
	ChargeAtTarget.Data _charging = new ChargeAtTarget.Data();
	[SerializeField]
	CreepUp.Data _creepUp = new CreepUp.Data();
	[SerializeField]
	Attack.Data _attacking = new Attack.Data();
	[SerializeField]
	Kick.Data _kicking = new Kick.Data();
	#endregion

	#region OnSense
	/// <summary>
	/// A sound during Search or LookAround starts a priority search at the sound's source; in every
	/// other state, and for other sensors, the base handling runs.
	/// </summary>
	protected override void OnSense (AISensor sense)
	{
		if(sense is AISoundSensor)
		{
			if(CurrentState is Search || CurrentState is LookAround)
			{
				Debug.Log("HEARD SOMETHING!");
				DoSearch(sense.transform.position);
				return;
			}
		}
		base.OnSense (sense);
	}
	#endregion
	protected override void OnMovement ()
	{
		base.OnMovement ();
		if(_avatar.animator)
		{
			// The larger of forward and strafe speed, times the current speed, is mapped by
			// AnimUtil.RangeConvert from 0.._maxSpeed into 0..1.
			float normal = Mathf.Max(_movement.normalizedSpeed, _movement.normalizedStrafe);
			float speed = AnimUtil.RangeConvert(_minSpeed, _maxSpeed, 0, 1.0f, _movement.speed * normal);

			float damp = _avatar.animator.GetFloat(ThiefController.SpeedID);
			float dampTurn = _avatar.animator.GetFloat(PersonAvatar.TurnID);

			// Animator parameters move by at most Time.deltaTime per frame, so speed changes by at
			// most 1 per second and turn by 3 per second.
			_avatar.animator.SetFloat(ThiefController.SpeedID, 
				Mathf.MoveTowards(damp, speed, Time.deltaTime));
			_avatar.animator.SetFloat(PersonAvatar.TurnID, 
				Mathf.MoveTowards(dampTurn, _movement.turnDirection, Time.deltaTime * 3.0f));
		}


		// Only moving states use the eye raycast. It marks tracked objects as touched, unlocks and
		// opens closed doors, closes open cabinet doors, and opens closed, unlocked sliding doors.
		if(CurrentState is Search || CurrentState is Chase || CurrentState is ChargeAtTarget)
		{
			RaycastHit hit;
			if(Physics.Raycast(detector.eyePosition, detector.eyeForwards, out hit, 
	                   _interactDistance, _detector.testMask.value))
			{
				TrackedObject obj = hit.collider.GetComponent<TrackedObject>();
				if(obj)
				{
					obj.SetContactBy(tag);
				}
				if(hit.collider.CompareTag("Door") || 
					hit.collider.CompareTag("OfficeDoor"))
				{
					// Door and cabinet components sit on the hit collider's parent; SlidingDoor is
					// looked up on the collider itself.
					Door door = hit.collider.transform.parent.GetComponent<Door>();
					if(door && door.isOpen == false)
					{
						if(door.isLocked)
						{
							door.DoUnlock();
						}
						door.DoOpen();
					}
				}
				else if(hit.collider.CompareTag("CabinetDoor"))
				{
					Door door = hit.collider.transform.parent.GetComponent<Door>();
					if(door && door.isOpen == true)
					{
						door.DoClose();
					}
				}
				else if(hit.collider.CompareTag("SlidingDoor"))
				{
					SlidingDoor door = hit.collider.GetComponent<SlidingDoor>();
					if(door && door.isOpen == false && door.isLocked == false)
					{
						door.DoToggle();
					}
				}
			}
		}
		if(CurrentState is Chase || CurrentState is Attack)
		{
			// Uses _chasing.target, which Chase's OnEnd leaves in place, so it still names the
			// target during Attack.
			if(_chasing.target && _detector.CanDetect(_chasing.target.collider) &&
				_avatar.headIKTarget)
			{
				Transform t = _chasing.target.transform;
				_avatar.enableHeadIK = true;
				_avatar.headIKTarget.position = t.position + new Vector3(0.0f, _lookAtOffsetY, 0.0f);
			}
		}
		else
		{
			if(_avatar.enableHeadIK)
			{
				_avatar.enableHeadIK = false;
			}
		}
	}

	/// <summary>
	/// Shows the dark and lit near radii, the attack radius and the door raycast from the detector,
	/// or from the transform when no detector is set.
	/// </summary>
	void OnDrawGizmos()
	{
		Color prev = Gizmos.color;
		Vector3 start;
		if(_detector)
		{
			start = _detector.nearPosition;
		}
		else
		{
			start = transform.position;
		}
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(start, _searching.nearInDarkRadius);
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(start, _searching.nearInLitRadius);
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(start, _attacking.attackRadius);

		if(_detector)
		{
			Gizmos.DrawLine(_detector.eyePosition, 
				_detector.eyeForwards * _interactDistance + _detector.eyePosition);
		}

		Gizmos.color = prev;
	}

	#region Properties
	public AIDetector detector { get { return _detector; } }
	public AIDetector torchDetector { get { return _torchDetector; } }
	public HouseRoom prevRoom { get { return _prevRoom; } }
	public HouseRoom room { get { return _room; } }
	public CharacterType characterType { get { return _characterType; } }
	
	/// <summary>
	/// Tracks the current room and sets the detector's near radius: the lit radius outside rooms
	/// and in lit rooms, and the smaller dark radius in a dark room that has a switch. Entering
	/// such a room also saves the current destination so ToggleLight can resume it; the light
	/// itself is handled when LookAround or Search next sees the dark room. A dark room with no
	/// switch leaves the radius unchanged.
	/// </summary>
	public void DoEnterRoom(HouseRoom room)
	{
		_room = room;
		if(room == null)
		{
			//Back to lit range when we are not in a room
			_detector.ChangeNearTest(_searching.nearInLitRadius, 0.1f);
			return;
		}
		if(room.isDark && room.canTurnOnLights)
		{
			_toggleLight.previousDestination = movement.destination;
			_toggleLight.gotoPreviousDestination = true;
			//Improve detection to spy on player
			_detector.ChangeNearTest(_searching.nearInDarkRadius, 0.1f);
		}
		else if(room.isDark == false)
		{
			_detector.ChangeNearTest(_searching.nearInLitRadius, 0.1f);
		}
	}
	
	public void DoExitRoom(HouseRoom room)
	{
		// An exit from a room other than the current one is ignored, so leaving an old room after
		// entering a new one keeps the new room.
		if(_room == room)
		{
			_prevRoom = _room;
			_room = null;
		}
	}

	public HomeOwnerAvatar avatar { get { return _avatar; } }
	#endregion
}
