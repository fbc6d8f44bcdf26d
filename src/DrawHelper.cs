using UnityEngine;

/// <summary>
/// Gizmo drawing helpers for the editor's scene view.
/// </summary>
public static class DrawHelper
{
	/// <summary>
	/// Draws a circle of line segments around center, in the plane whose normal is given.
	/// </summary>
	public static void DrawGizmoCircle(Vector3 center, Vector3 normal, float radius, int segments)
	{
		if (segments < 3 || normal == Vector3.zero)
			return;
		// Any axis not along the normal gives a direction in the circle's plane.
		Vector3 side = Vector3.Cross(normal, Mathf.Abs(normal.normalized.y) < 0.99f ? Vector3.up : Vector3.right).normalized * radius;
		Vector3 last = center + side;
		for (int i = 1; i <= segments; i++)
		{
			Vector3 point = center + Quaternion.AngleAxis(360.0f * i / segments, normal) * side;
			Gizmos.DrawLine(last, point);
			last = point;
		}
	}
}
