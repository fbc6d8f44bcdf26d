using UnityEngine;

/// <summary>
/// The base of the doors that the thief and the owner open and close. A subclass moves its door
/// and raises the events once the door gets where it was sent, so listeners only see finished moves.
/// </summary>
public abstract class BaseDoor : MonoBehaviour
{
	public event BaseDoorHandler OnOpened;
	public event BaseDoorHandler OnClosed;
	public event BaseDoorHandler OnChanged;

	public abstract bool isClosed { get; }

	public abstract void DoOpen();
	public abstract void DoClose();
	public abstract void DoToggle();

	protected void Raise_OnOpened()
	{
		if(OnOpened != null)
			OnOpened(this);
	}

	protected void Raise_OnClosed()
	{
		if(OnClosed != null)
			OnClosed(this);
	}

	protected void Raise_OnChanged()
	{
		if(OnChanged != null)
			OnChanged(this);
	}
}
