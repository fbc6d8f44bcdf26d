using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Provides an easy to access list of AI, and ways to gather common settings from
/// them.
/// </summary>
public class AIGroup : MonoBehaviour, IEnumerable {

	/// <summary>
	/// Reads the group's live list by index without a version check, so registering or
	/// unregistering during a foreach shifts or skips items rather than throwing.
	/// </summary>
	public class Enumerator : IEnumerator {
		private AIGroup _group;
		private int _currentIndex;
		
		public Enumerator (AIGroup grp) {
			_group = grp;
			_currentIndex = -1;
		}

		public bool MoveNext () {
			_currentIndex++;
			if (_currentIndex >= _group._references.Count) {
				return false;
			}
			return true;
		}

		public void Reset () {
			_currentIndex = -1;
		}

		public object Current {
			get {
				// Yields ControllerReference objects, not AIControllers, so a foreach over the
				// group must cast to ControllerReference.
				return _group._references[_currentIndex];
			}
		}
	}

	public class DetectRadius {
		public Vector3 position;
		public float activateRadius;
		public float deactivateRadius;
	}

	/// <summary>
	/// Allows the AIGroup instance to control the internal type of cleanup that should
	/// occour during the Release stage.
	/// </summary>
	public enum InternalType {
		World,
		Spawned
	}

	[System.Serializable]
	public class ControllerReference {
		private AIController _controller;
		private InternalType _internalType;

		public ControllerReference (AIController controller, InternalType type) {
			_controller = controller;
			_internalType = type;
		}

		public AIController controller {
			get {
				return _controller;
			}
			set {
				_controller = value;
			}
		}

		public InternalType internalType {
			get {
				return _internalType;
			}
		}
	}

	private bool _isActivated;
	[SerializeField]
	private bool _sleeping = true;
	private List<ControllerReference> _references = new List<ControllerReference>();

	/// <summary>
	/// Called when all the AIControllers this AIGroup is managing are garbage.
	/// </summary>
	public event AIGroupHandler AllReleased;

	#region IEnumerable
	public IEnumerator GetEnumerator () {
		return new Enumerator(this);
	}
	#endregion

	/// <summary>
	/// Gets a reference of the ControllerReference list of AIController
	/// referenced by this instance.
	/// </summary>
	protected List<ControllerReference> references {
		get {
			return _references;
		}
	}

	/// <summary>
	/// Gets the number of controllers that are in this instance.
	/// </summary>
	public int count {
		get {
			return _references.Count;
		}
	}

	#region Unity Methods
	void Awake () {
		// A group that starts asleep reports not activated until Activate is called.
		_isActivated = !_sleeping;
	}

	void Start () {
		// Children found at Start are tagged World; controllers added later through the public
		// overload are tagged Spawned.
		AIController[] controllers = GetComponentsInChildren<AIController>();
		foreach (AIController controller in controllers) {
			RegisterController (controller, InternalType.World);
		}
	}
	#endregion

	#region Controller Methods
	public ControllerReference FindReference (AIController controller) {
		foreach (ControllerReference con in _references) {
			if (con.controller == controller) {
				return con;
			}
		}

		return null;
	}

	/// <summary>
	/// Determine whether the specified controller is registered in this instance.
	/// </summary>
	/// <param name="controller">The controller to check.</param>
	public bool IsRegistered (AIController controller) {
		foreach (ControllerReference con in _references) {
			if (con.controller == controller) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Registers the given controller as being managed by this AIGroup.
	/// </summary>
	/// <param name="controller">The AIController to register.</param>
	public bool RegisterController (AIController controller) {
		return RegisterController (controller, InternalType.Spawned);
	}
	
	private bool RegisterController (AIController controller, InternalType type) {
		ControllerReference cref = new ControllerReference(controller, type);
		// The enabled flag follows isActivated, so a controller registered later runs only while
		// the group is activated.
		controller.enabled = _isActivated;
		// A rejected controller keeps the enabled value just assigned but gets no release handler
		// and no reference.
		if (!OnRegisterController(controller)) {
			return false;
		}
		controller.OnRelease += AIController_OnRelease;
		// There is no duplicate check, so registering the same controller twice adds two
		// references and two handlers.
		_references.Add(cref);
		return true;
	}

	/// <summary>
	/// Unregisters the given AIController from this instance.
	/// </summary>
	/// <param name="controller">The AIController to unregister.</param>
	public void UnregisterController (AIController controller) {
		ControllerReference cref = FindReference(controller);
		if (cref == null) {
			return;
		}
		// Only one handler and the first matching reference are removed per call.
		controller.OnRelease -= AIController_OnRelease;
		OnUnregisterController(controller);
		_references.Remove(cref);
	}

	/// <summary>
	/// Called when one of the AIController this AIGroup is managing is
	/// garbage.
	/// </summary>
	/// <param name="controller">The AIController that has been released.</param>
	private void AIController_OnRelease (AIController controller) {
		UnregisterController(controller);
		// AllReleased fires only when the list empties because of a release, not when
		// UnregisterController is called directly.
		if (_references.Count == 0 && AllReleased != null) {
			AllReleased(this);
		}
	}

	protected virtual bool OnRegisterController (AIController controller) {
		return true;
	}

	protected virtual void OnUnregisterController (AIController controller) {

	}
	#endregion

	#region Activation Methods
	/// <summary>
	/// Gets whether or not this AI Group is activated and running or not.
	/// </summary>
	public bool isActivated {
		get {
			return _isActivated;
		}
	}

	/// <summary>
	/// Activates the system of AI, enabling the "enabled" bool on the 
	/// AIControllers registered to this AIGroup.
	/// </summary>
	public void Activate () {
		foreach (ControllerReference con in _references) {
			// Throws if a registered controller has been destroyed without being released or
			// unregistered.
			if (!con.controller.enabled) {
				con.controller.enabled = true;
			}
		}
		_isActivated = true;
	}

	/// <summary>
	/// Deactivates the system of AI, disabling the "enabled" bool on the 
	/// AIControllers registered to this AIGroup.
	/// </summary>
	public void Deactivate () {
		foreach (ControllerReference con in _references) {
			con.controller.enabled = false;
		}
		_isActivated = false;
	}
	#endregion
}
