/*
 * A flag set, so NearBy and InScope can combine into the value 3.
 */
using System;

[Flags]
public enum AIProximity {
	None   = 0x00,
	NearBy = 0x01,
	InScope = 0x02,
}
