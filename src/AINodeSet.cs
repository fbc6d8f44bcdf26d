using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds a serialized node list for the inspector only.
/// </summary>
public class AINodeSet : MonoBehaviour {
	#region Variables
	[SerializeField]
	private List<AINode> _nodes = new List<AINode>();
	#endregion

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
