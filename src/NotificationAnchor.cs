/*
 * Six screen anchors: top or bottom row, each left, centre or right.
 */
using UnityEngine;

public enum NotificationAnchor {
	TopLeft,
	TopCenter,
	TopRight,
	BottomLeft,
	BottomCenter,
	BottomRight
}
