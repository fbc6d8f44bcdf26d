/*
 * Holds a labelled list of AIGoal objects and picks the one closest to a given point by
 * straight-line distance.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIGoalGroup {
	private string _label;
	private List<AIGoal> _goals = new List<AIGoal>();

	public AIGoalGroup (string label) {
		_label = label;
	}

	public string label {
		get {
			return _label;
		}
	}

	public List<AIGoal> goals {
		get {
			return _goals;
		}
	}

	/// <summary>
	/// Returns the closest AIGoal to the given Position.
	/// </summary>
	/// <param name="target">The Position to check distances from.</param>
	public AIGoal GetNearest (Vector3 target) {
		// An empty group yields null, and a single goal is returned without measuring any
		// distance.
		if (_goals.Count == 0) {
			return null;
		}

		if (_goals.Count == 1) {
			return _goals[0];
		}

		AIGoal near = _goals[0];
		float nearDist = Vector3.Distance(target, near.position);
		
		for (int i=0; i < _goals.Count; i++) {
			float newDist;
			// Strict less-than keeps the earliest goal on ties; goals at distances 3, 2, 2 return
			// the second.
			if (((newDist = Vector3.Distance(_goals[i].position, target)) < nearDist)) {
				nearDist = newDist;
				near = _goals[i];
			}
		}
		
		return near;
	}
}
