/*
 * Serialized holder of patrol points and a patrol method; the list is returned by reference, so
 * callers edit it in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIPatrolPoints : MonoBehaviour {
	#region Variables
	[SerializeField]
	private PatrolMethod _method;
	[SerializeField]
	private List<AIPatrolPoint> _points = new List<AIPatrolPoint>();
	#endregion

	#region Properties
	public PatrolMethod method {
		get { return _method; }
		set { _method = value; }
	}

	public List<AIPatrolPoint> points {
		get { return _points; }
	}
	#endregion
}
