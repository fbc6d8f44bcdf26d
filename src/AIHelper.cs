/*
 * Geometry and debug-drawing helpers for AI code. The point and angle helpers work in the
 * horizontal XZ plane with Y as up. The drawing methods emit line segments through Gizmos or, for
 * the capsule, immediate-mode GL, so they belong in gizmo callbacks such as OnDrawGizmos.
 * DrawWedgeSegment hands a zero inner distance to DrawWedge, and DrawGizmoCylinderY builds on
 * DrawGizmoCircleY. Methods that change Gizmos.matrix or the GL matrix restore it before
 * returning.
 */
using UnityEngine;
using System;

public static class AIHelper {
	public static Vector3 RandomPoint(Vector3 point, float radius) {
		// Distance is uniform in [0, radius] and the direction is forward turned by a random yaw
		// about up, so the result keeps point's Y. Example: angle 90 and dist 2 give dir (1,0,0)
		// and return point + (2,0,0).
		float dist = UnityEngine.Random.Range(0.0f, radius);
		float angle = UnityEngine.Random.Range(-180.0f, 180.0f);
		Vector3 dir = UnityEngine.Quaternion.AngleAxis(angle, Vector3.up) * Vector3.forward;
		return dir * dist + point;
	}

	/// <summary>
	/// Example: (3, 5, 4) becomes (3, 0, 4).
	/// </summary>
	public static Vector3 FlattenY(Vector3 v) {
		return new Vector3(v.x, 0.0f, v.z);
	}

	public static float RelativeTurnAngle(Transform turn, Vector3 target) {
		// Atan2(x, z) in the turner's local frame gives the signed yaw in degrees, positive to the
		// right, within -180..180. Example: local (1,0,1) gives 45 and local (-1,0,0) gives -90.
		Vector3 local = turn.InverseTransformPoint(target);
		return Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
	}
	#region Gizmos

	/// <summary>
	/// Draws the wedge segment.
	/// </summary>
	/// <param name="center">Center.</param>
	/// <param name="forward">Forward.</param>
	/// <param name="angle">Angle of the wedge in degrees.</param>
	/// <param name="minDistance">Inner distance of the wedge.</param>
	/// <param name="maxDistance">Outer distance of the wedge.</param>
	public static void DrawWedgeSegment(Vector3 center, Vector3 forward, float angle, float minDistance, float maxDistance) {
		// A zero inner distance means the wedge reaches its apex, which DrawWedge draws with edges
		// from the center.
		if (minDistance == 0.0f) {
			DrawWedge(center, forward, angle, maxDistance);
			return;
		}
		// Saved so it can be restored at the end; everything below is drawn in a local frame with
		// center at the origin and +Z along forward.
		Matrix4x4 oldMatrix = Gizmos.matrix;
		forward.Normalize();
		Quaternion rotaion = Quaternion.LookRotation(forward);

		Gizmos.matrix = Matrix4x4.TRS(center, rotaion, Vector3.one);


		float angleHalfRadians = angle * 0.5f * Mathf.Deg2Rad;
		Vector3 forwardMax = Vector3.forward * maxDistance;
		Vector3 forwardMin = Vector3.forward * minDistance;
		Vector3 maxRight = new Vector3(Mathf.Sin(angleHalfRadians), 0.0f, Mathf.Cos(angleHalfRadians)) * maxDistance;
		Vector3 maxLeft = maxRight;
		maxLeft.x = -maxRight.x;
		Vector3 minRight = maxRight.normalized * minDistance;
		Vector3 minLeft = minRight;
		minLeft.x = -minLeft.x;
		Gizmos.DrawLine(minRight, maxRight);
		Gizmos.DrawLine(minLeft, maxLeft);
		float arcStep = 5.0f;
		// Number of 5 degree steps per half arc, which is floor(angle / 10). Example: angle 60
		// gives 6, so the loop draws steps up to 25 degrees and the last piece joins 25 to the 30
		// degree edge.
		int arcLineCount = Mathf.FloorToInt(angle / arcStep * 0.5f);
		arcStep *= Mathf.Deg2Rad;
		// Below 20 degrees there are too few steps, so each arc becomes two chords from the
		// forward point to the edges.
		if (arcLineCount > 1) {
			Vector3 p0 = forwardMin;
			Vector3 p1;
			// Each pass draws one right-side piece and its mirror on the left; rp0 mirrors the
			// previous point before p0 advances, and p1 is negated only after p0 has taken its
			// unmirrored value.
			for (int i = 1; i < arcLineCount; i++) {
				p1.x = Mathf.Sin(arcStep * i) * minDistance;
				p1.y = 0.0f;
				p1.z = Mathf.Cos(arcStep * i) * minDistance;
				Gizmos.DrawLine(p0, p1);
				Vector3 rp0 = p0;
				rp0.x = -rp0.x;
				p0 = p1;
				p1.x = -p1.x;
				Gizmos.DrawLine(rp0, p1);
			}
			Gizmos.DrawLine(p0, minRight);
			p0.x = -p0.x;
			Gizmos.DrawLine(p0, minLeft);
			p0 = forwardMax;
			for (int i = 1; i < arcLineCount; i++) {
				p1.x = Mathf.Sin(arcStep * i) * maxDistance;
				p1.y = 0.0f;
				p1.z = Mathf.Cos(arcStep * i) * maxDistance;
				Gizmos.DrawLine(p0, p1);
				Vector3 rp0 = p0;
				rp0.x = -rp0.x;
				p0 = p1;
				p1.x = -p1.x;
				Gizmos.DrawLine(rp0, p1);
			}

			Gizmos.DrawLine(p0, maxRight);
			p0.x = -p0.x;
			Gizmos.DrawLine(p0, maxLeft);
		} else {
			Gizmos.DrawLine(forwardMin, minRight);
			Gizmos.DrawLine(forwardMin, minLeft);
			Gizmos.DrawLine(forwardMax, maxRight);
			Gizmos.DrawLine(forwardMax, maxLeft);
		}

		Gizmos.matrix = oldMatrix;
	}

	/// <summary>
	/// Works in world space without touching Gizmos.matrix: each point is built in the wedge's
	/// local frame, turned by the look rotation and offset by center. forward is used as given, so
	/// its length scales the tip and the arc start.
	/// </summary>
	public static void DrawWedge(Vector3 center, Vector3 forward, float angle, float distance) {
		Quaternion rotaion = Quaternion.LookRotation(forward);

		float angleHalfRadians = angle * 0.5f * Mathf.Deg2Rad;
		Vector3 forwardMax = forward * distance + center;
		Vector3 right = new Vector3(Mathf.Sin(angleHalfRadians) * distance, 0.0f, Mathf.Cos(angleHalfRadians) * distance);
		Vector3 left = right;
		left.x = -right.x;

		right = rotaion * right + center;
		left = rotaion * left + center;

		Gizmos.DrawLine(center, right);
		Gizmos.DrawLine(center, left);

		float arcStep = 5.0f;
		int arcLineCount = Mathf.FloorToInt(angle / arcStep * 0.5f);
		arcStep *= Mathf.Deg2Rad;

		if (arcLineCount > 1) {
			// Undoing the rotation maps forward to local +Z, giving (0, 0, distance) for a unit
			// forward.
			Vector3 p0 = Quaternion.Inverse(rotaion) * forward * distance;
			Vector3 p1;
			for (int i = 1; i < arcLineCount; i++) {
				p1.x = Mathf.Sin(arcStep * i) * distance;
				p1.y = 0.0f;
				p1.z = Mathf.Cos(arcStep * i) * distance;
				Gizmos.DrawLine(rotaion * p0 + center, rotaion * p1 + center);
				Vector3 rp0 = p0;
				rp0.x = -rp0.x;
				p0 = p1;
				p1.x = -p1.x;
				Gizmos.DrawLine(rotaion * rp0 + center, rotaion * p1 + center);
			}
			Gizmos.DrawLine(rotaion * p0 + center, right);
			p0.x = -p0.x;
			Gizmos.DrawLine(rotaion * p0 + center, left);
		} else {
			Gizmos.DrawLine(forwardMax, right);
			Gizmos.DrawLine(forwardMax, left);
		}
	}

	/// <summary>
	/// Circle in the YZ plane around the X axis; the loop runs to i == segments so the last segment
	/// reaches 360 degrees and closes the ring. Example: 4 segments draw a square through (0,r,0),
	/// (0,0,r), (0,-r,0), (0,0,-r).
	/// </summary>
	public static void DrawGizmoCircleX(Vector3 center, float radius, int segments) {
		float angle = 360.0f / segments;
		float angleRadians = angle * Mathf.Deg2Rad;
		Vector3 p0 = new Vector3(0, radius, 0);
		Vector3 p1 = p0;
		for (int i = 1; i <= segments; i++) {
			p0.y = Mathf.Cos(angleRadians * i) * radius;
			p0.z = Mathf.Sin(angleRadians * i) * radius;
			Gizmos.DrawLine(center + p1, center + p0);
			p1 = p0;
		}
	}

	/// <summary>
	/// The same walk in the horizontal XZ plane, starting at (radius, 0, 0).
	/// </summary>
	public static void DrawGizmoCircleY(Vector3 center, float radius, int segments) {
		float angle = 360.0f / segments;
		float angleRadians = angle * Mathf.Deg2Rad;
		Vector3 p0 = new Vector3(radius, 0, 0);
		Vector3 p1 = p0;
		for (int i = 1; i <= segments; i++) {
			p0.x = Mathf.Cos(angleRadians * i) * radius;
			p0.z = Mathf.Sin(angleRadians * i) * radius;
			Gizmos.DrawLine(center + p1, center + p0);
			p1 = p0;
		}
	}

	/// <summary>
	/// center is the base, not the middle: the second ring sits at center.y + height and is skipped
	/// when height is zero, then one vertical line per segment joins matching ring points.
	/// </summary>
	public static void DrawGizmoCylinderY(Vector3 center, float radius, float height, int segments) {
		DrawGizmoCircleY(center, radius, segments);
		if (height != 0.0f) {
			Vector3 top = center;
			top.y += height;
			DrawGizmoCircleY(top, radius, segments);
		}
		float angle = 360.0f / segments;
		float angleRadians = angle * Mathf.Deg2Rad;
		Vector3 p0 = new Vector3(radius, 0, 0);
		Vector3 p1 = new Vector3(radius, height, 0.0f);

		for (int i = 1; i <= segments; i++) {
			// p0 and p1 share x and z and differ only in y, giving the vertical edge at this
			// angle.
			p1.x = p0.x = Mathf.Cos(angleRadians * i) * radius;
			p1.z = p0.z = Mathf.Sin(angleRadians * i) * radius;
			Gizmos.DrawLine(center + p0, center + p1);
		}
	}

	/// <summary>
	/// Draws the gizmo capsule.
	/// </summary>
	/// <see cref="http://stackoverflow.com/questions/13712911/drawing-capsule-collider-in-unity3d"/>
	/// <param name="center">Center.</param>
	/// <param name="height">Height.</param>
	/// <param name="radius">Radius.</param>
	/// <param name="direction">Direction 0 = X, 1 = Y, 2 = Z.</param>
	static public void DrawGizmoCapsule(Vector3 center, float height, float radius, int direction) {
		// When height is below the diameter the capsule is drawn as one sphere.
		if (height < radius * 2f) {
			Gizmos.DrawWireSphere(center, radius);
		} else {
			// offset is the distance from center to each hemisphere center along the axis.
			// Example: height 4 and radius 1 give h 2 and offset 1, so the caps reach 2 units out.
			float h = height * 0.5f;
			// 10 degree step, so 36 steps make a full ring and 18 a half.
			float an = 10f * Mathf.Deg2Rad;
			float offset = h - radius;
			// Vertices are given relative to center; the matrix is popped after the switch.
			GL.PushMatrix();
			GL.MultMatrix(Matrix4x4.TRS(center, Quaternion.identity, Vector3.one));
			GL.Color(Gizmos.color);
			switch (direction) {
				case 0: {
						// GL.LINES pairs vertices, so every segment emits both endpoints.
						GL.Begin(GL.LINES);
						// End rings lie in the YZ plane at x = -offset and x = +offset.
						Vector3 pp = new Vector3(-offset, Mathf.Sin(an) * radius, Mathf.Cos(an) * radius);
						Vector3 ppp = pp;
						for (float i = 1; i <= 36; ++i) {
							Vector3 np = new Vector3(-offset, Mathf.Sin(an * i) * radius, Mathf.Cos(an * i) * radius);
							GL.Vertex(pp);
							GL.Vertex(np);
							pp = np;
						}
						GL.Vertex(pp);
						GL.Vertex(ppp);
						pp = new Vector3(offset, Mathf.Sin(an) * radius, Mathf.Cos(an) * radius);
						ppp = pp;
						for (float i = 1; i <= 36; ++i) {
							Vector3 np = new Vector3(offset, Mathf.Sin(an * i) * radius, Mathf.Cos(an * i) * radius);
							GL.Vertex(pp);
							GL.Vertex(np);
							pp = np;
						}
						GL.Vertex(pp);
						GL.Vertex(ppp);
						// Outline in the XZ plane: steps up to 180 degrees trace the +X cap, later
						// steps the -X cap, and the jump between them plus the closing segment
						// draw the straight sides.
						pp = new Vector3((Mathf.Sin(0) * radius) + offset, 0, Mathf.Cos(0) * radius);
						ppp = pp;
						for (float i = 1; i <= 18; i++) {
							Vector3 np = new Vector3((Mathf.Sin(an * i) * radius) + offset, 0, Mathf.Cos(an * i) * radius);
							GL.Vertex(pp);
							GL.Vertex(np);
							pp = np;
						}
						for (float i = 19; i <= 36; i++) {
							Vector3 np = new Vector3((Mathf.Sin(an * i) * radius) - offset, 0, Mathf.Cos(an * i) * radius);
							GL.Vertex(pp);
							GL.Vertex(np);
							pp = np;
						}
						GL.Vertex(pp);
						GL.Vertex(ppp);
						pp = new Vector3((Mathf.Sin(0) * radius) + offset, Mathf.Cos(0) * radius, 0);
						ppp = pp;
						for (float i = 1; i <= 18; i++) {
							Vector3 np = new Vector3((Mathf.Sin(an * i) * radius) + offset, Mathf.Cos(an * i) * radius, 0);
							GL.Vertex(pp);
							GL.Vertex(np);
							pp = np;
						}
						GL.Vertex(pp);
						pp = new Vector3((Mathf.Sin(an * 18) * radius) + offset, Mathf.Cos(an * 18) * radius, 0);
						GL.Vertex(pp);
						for (float i = 19; i <= 36; ++i) {
							Vector3 np = new Vector3((Mathf.Sin(an * i) * radius) - offset, Mathf.Cos(an * i) * radius, 0);
							GL.Vertex(pp);
							GL.Vertex(np);
							pp = np;
						}
						GL.Vertex(pp);
						GL.Vertex(ppp);
						GL.End();

						break;
					}
				case 1: {
						GL.Begin(GL.LINES);
						// End rings lie in the XZ plane at y = +offset and y = -offset.
						Vector3 pp = new Vector3(Mathf.Sin(0) * radius, offset, Mathf.Cos(0) * radius);
						Vector3 ppp = pp;
						for (float i = 1; i <= 36; i++) {
							Vector3 np = new Vector3(Mathf.Sin(an * i) * radius, offset, Mathf.Cos(an * i) * radius);
							GL.Vertex(pp);
							GL.Vertex(np);
							pp = np;
						}
						GL.Vertex(pp);
						GL.Vertex(ppp);
						pp = new Vector3(Mathf.Sin(0) * radius, -offset, Mathf.Cos(0) * radius);
						ppp = pp;
						for (float i = 1; i <= 36; i++) {
							Vector3 np = new Vector3(Mathf.Sin(an * i) * radius, -offset, Mathf.Cos(an * i) * radius);
							GL.Vertex(pp);
							GL.Vertex(np);
							pp = np;
						}
						GL.Vertex(pp);
						GL.Vertex(ppp);
						// Outline in the XY plane: upper cap, a side line at x = -radius, lower
						// cap, then the closing side at x = +radius.
						pp = new Vector3(Mathf.Cos(0) * radius, (Mathf.Sin(0) * radius) + offset, 0);
						ppp = pp;
						for (float i = 1; i <= 18; i++) {
							Vector3 np = new Vector3(Mathf.Cos(an * i) * radius, (Mathf.Sin(an * i) * radius) + offset, 0);
							GL.Vertex(pp);
							GL.Vertex(np);
							pp = np;
						}
						GL.Vertex(pp);
						pp = new Vector3(Mathf.Cos(an * 18) * radius, (Mathf.Sin(an * 18) * radius) - offset, 0);
						GL.Vertex(pp);
						for (float i = 19; i <= 36; i++) {
							Vector3 np = new Vector3(Mathf.Cos(an * i) * radius, (Mathf.Sin(an * i) * radius) - offset, 0);
							GL.Vertex(pp);
							GL.Vertex(np);
							pp = np;
						}
						GL.Vertex(pp);
						GL.Vertex(ppp);
						// This outline starts at the lower end, y = -offset, so the first segment
						// up to the upper cap also draws the +Z side; the lower cap then runs from
						// -170 to 0 degrees back to the start.
						pp = new Vector3(0, (Mathf.Sin(0) * radius) - offset, Mathf.Cos(0) * radius);
						ppp = pp;
						for (float i = 1; i <= 18; i++) {
							Vector3 np = new Vector3(0, (Mathf.Sin(an * i) * radius) + offset, Mathf.Cos(an * i) * radius);
							GL.Vertex(pp);
							GL.Vertex(np);
							pp = np;
						}
						GL.Vertex(pp);
						pp = new Vector3(0, (Mathf.Sin(an * 18) * radius) + offset, Mathf.Cos(an * 18) * radius);
						GL.Vertex(pp);
						for (float i = -17; i <= 0; i++) {
							Vector3 np = new Vector3(0, (Mathf.Sin(an * i) * radius) - offset, Mathf.Cos(an * i) * radius);
							GL.Vertex(pp);
							GL.Vertex(np);
							pp = np;
						}
						GL.Vertex(pp);
						GL.Vertex(ppp);
						GL.End();
						break;
					}
				case 2: {
						break;
					}
			}
			GL.PopMatrix();
		}
	}
	#endregion
}
