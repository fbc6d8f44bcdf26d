/*
 * Listener called when an Item is added to or removed from an inventory.
 */
using UnityEngine;

#region IInventoryDelegate
public interface IInventoryDelegate {
	void OnAddItem(Item item);
	void OnRemoveItem(Item item);
}
#endregion
