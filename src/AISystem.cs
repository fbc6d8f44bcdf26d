using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The AI manager: it keeps the states registered for each controller type (one instance of each
/// state, shared by every controller of that type) and the data that each controller stores for each
/// of those states.
/// </summary>
public class AISystem {
	private static AISystem _instance;

	private Dictionary<Type, Dictionary<Type, IAIState>> _states = new Dictionary<Type, Dictionary<Type, IAIState>>();
	private Dictionary<AIController, Dictionary<Type, IAIData>> _data = new Dictionary<AIController, Dictionary<Type, IAIData>>();

	/// <summary>
	/// The one AISystem, made when first asked for.
	/// </summary>
	public static AISystem Instance {
		get {
			if (_instance == null) {
				_instance = new AISystem();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Whether states have been registered for the given controller type.
	/// </summary>
	public bool IsRegistered (Type controllerType) {
		return _states.ContainsKey(controllerType);
	}

	/// <summary>
	/// Makes the instance of state T that controllers of the given type share. False if T is
	/// already registered for that type.
	/// </summary>
	public bool RegisterState<T> (Type controllerType) where T : IAIState {
		Dictionary<Type, IAIState> states;
		if (!_states.TryGetValue(controllerType, out states)) {
			states = new Dictionary<Type, IAIState>();
			_states.Add(controllerType, states);
		}
		if (states.ContainsKey(typeof(T))) {
			return false;
		}
		IAIState state = (IAIState)Activator.CreateInstance(typeof(T));
		state.Prepare();
		states.Add(typeof(T), state);
		return true;
	}

	/// <summary>
	/// Stores the controller's data for state T, replacing what it stored before. False, and nothing
	/// stored, when T isn't registered for the controller's type.
	/// </summary>
	public bool Store<T> (AIController controller, IAIData data) where T : IAIState {
		if (controller == null || FindState(controller.GetType(), typeof(T)) == null) {
			return false;
		}
		// Forget controllers that have been destroyed.
		List<AIController> gone = new List<AIController>();
		foreach (AIController key in _data.Keys) {
			if (!key) {
				gone.Add(key);
			}
		}
		foreach (AIController key in gone) {
			_data.Remove(key);
		}

		Dictionary<Type, IAIData> stored;
		if (!_data.TryGetValue(controller, out stored)) {
			stored = new Dictionary<Type, IAIData>();
			_data.Add(controller, stored);
		}
		stored[typeof(T)] = data;
		return true;
	}

	/// <summary>
	/// The data the controller stored for the given state type, or null.
	/// </summary>
	public IAIData GetData (AIController controller, Type stateType) {
		Dictionary<Type, IAIData> stored;
		IAIData data;
		if (_data.TryGetValue(controller, out stored) && stored.TryGetValue(stateType, out data)) {
			return data;
		}
		return null;
	}

	/// <summary>
	/// Moves the controller into its type's instance of state T, with the data it stored for T.
	/// </summary>
	public void SetState<T> (AIController controller) where T : IAIState {
		IAIState state = FindState(controller.GetType(), typeof(T));
		if (state == null) {
			Debug.LogError("State " + typeof(T).Name + " is not registered for " + controller.GetType().Name);
			return;
		}
		controller.SetData(GetData(controller, typeof(T)));
		controller.SetState(state);
	}

	/// <summary>
	/// The state registered for the controller type, or for the nearest of its base types.
	/// </summary>
	private IAIState FindState (Type controllerType, Type stateType) {
		for (Type t = controllerType; t != null && t != typeof(AIController); t = t.BaseType) {
			Dictionary<Type, IAIState> states;
			IAIState state;
			if (_states.TryGetValue(t, out states) && states.TryGetValue(stateType, out state)) {
				return state;
			}
		}
		return null;
	}
}
