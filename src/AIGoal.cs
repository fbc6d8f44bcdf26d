using UnityEngine;

/// <summary>
/// A labelled goal point; the graph it sits under groups its goals by label.
/// </summary>
public class AIGoal : MonoBehaviour, IAITransform {
	[SerializeField]
	private string _label;

	public string label {
		get {
			return _label;
		}
	}

	public Vector3 position {
		get {
			return transform.position;
		}
	}
}
