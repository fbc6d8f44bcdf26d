using UnityEngine;

/// <summary>
/// An object the thief works with the Interact button (tag ActionObject), such as the toilet's
/// flush handle. The prompt reads Do "label"; an empty label keeps it from being highlighted.
/// </summary>
public abstract class ActionObject : MonoBehaviour
{
	[SerializeField]
	private string _label = "";

	public string label
	{
		get { return _label; }
	}

	public abstract bool canPerform { get; }

	public abstract void DoAction();
}
