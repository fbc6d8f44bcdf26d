using UnityEngine;

#region Lambdas
public delegate void BaseDoorHandler(BaseDoor door);
#endregion

#region Interface
/// <summary>
/// Open and Close are called on a door's delegate.
/// </summary>
public interface IDoorDelegate
{
	void Open();
	void Close();
}	
#endregion
