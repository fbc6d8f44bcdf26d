/*
 * Outcome codes: Error is -1, Failed is 0, and the rest count up from Ready.
 */
using UnityEngine;

public enum AIResult {
	Error    = -1,
	Failed   = 0,
	Ready    = 1,
	Success  = 2,
	Running  = 3,
	Finished = 4,
}
