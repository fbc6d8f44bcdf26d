/// <summary>
/// Base of the serialized data that a state keeps for each controller.
/// </summary>
[System.Serializable]
public class AIData : IAIData {
	/// <summary>
	/// Whether the controller may use the state that this data belongs to.
	/// </summary>
	public bool enabled = true;
}
