/*
 * Two notification kinds, Simple or WithIcon; Simple is the zero default.
 */
using UnityEngine;

public enum GJHNotificationType {
	Simple,
	WithIcon
}
