/*
 * Searches for a path between two AINodes and fills an AIPath; one overload also takes a length.
 */
using UnityEngine;

#region Interface
public interface IAIAlgorithm {
	bool            GetPath	  (AINode start, AINode target, ref AIPath path);
	bool            GetPath   (AINode start, AINode target, int length, ref AIPath path);
	void				Refresh();
}
#endregion
