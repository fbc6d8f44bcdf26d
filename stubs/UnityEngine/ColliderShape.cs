// Stand-in of the engine: the world shape of a collider (the stand-in's own, not Unity's API): an
// oriented box, or a capsule (a segment with a radius; a sphere when the segment is a point), with the
// plain geometry that the physics needs: bounds, closest points, overlaps, the push out of an overlap
// and casts of a ray or a sphere.
using System;

namespace UnityEngine
{
	internal struct ColliderShape
	{
		internal bool isBox;
		// Box: its centre, its three unit axes and its half size along them.
		internal Vector3 center;
		internal Vector3 axisX, axisY, axisZ;
		internal Vector3 half;
		// Capsule: the ends of its segment and its radius.
		internal Vector3 a, b;
		internal float radius;

		internal static ColliderShape Box(Vector3 center, Quaternion rotation, Vector3 half)
		{
			ColliderShape s = new ColliderShape();
			s.isBox = true;
			s.center = center;
			s.axisX = rotation * Vector3.right;
			s.axisY = rotation * Vector3.up;
			s.axisZ = rotation * Vector3.forward;
			s.half = half;
			return s;
		}

		internal static ColliderShape Capsule(Vector3 a, Vector3 b, float radius)
		{
			ColliderShape s = new ColliderShape();
			s.a = a;
			s.b = b;
			s.radius = radius;
			return s;
		}

		/// <summary>The axis-aligned box around the shape.</summary>
		internal Bounds bounds
		{
			get
			{
				if(isBox)
				{
					Vector3 extents = Abs(axisX) * half.x + Abs(axisY) * half.y + Abs(axisZ) * half.z;
					return new Bounds(center, extents * 2f);
				}
				Bounds box = new Bounds();
				box.SetMinMax(Vector3.Min(a, b) - Vector3.one * radius, Vector3.Max(a, b) + Vector3.one * radius);
				return box;
			}
		}

		/// <summary>The point of the shape nearest to p (p itself when inside).</summary>
		internal Vector3 ClosestPoint(Vector3 p)
		{
			if(isBox)
				return ClosestOnBox(p);
			Vector3 onSegment = ClosestOnSegment(a, b, p);
			Vector3 away = p - onSegment;
			float distance = away.magnitude;
			return distance <= radius ? p : onSegment + away * (radius / distance);
		}

		private Vector3 ClosestOnBox(Vector3 p)
		{
			Vector3 d = p - center;
			return center
				+ axisX * Mathf.Clamp(Vector3.Dot(d, axisX), -half.x, half.x)
				+ axisY * Mathf.Clamp(Vector3.Dot(d, axisY), -half.y, half.y)
				+ axisZ * Mathf.Clamp(Vector3.Dot(d, axisZ), -half.z, half.z);
		}

		internal static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float length2 = ab.sqrMagnitude;
			if(length2 < 1e-12f)
				return a;
			return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / length2);
		}

		/// <summary>Distance from a segment to this box: projections back and forth between the two
		/// convex sets, which meet at the nearest pair.</summary>
		private float SegmentDistance(Vector3 p, Vector3 q)
		{
			Vector3 onSegment = ClosestOnSegment(p, q, center);
			for(int i = 0; i < 16; i++)
			{
				Vector3 next = ClosestOnSegment(p, q, ClosestOnBox(onSegment));
				bool settled = (next - onSegment).sqrMagnitude < 1e-12f;
				onSegment = next;
				if(settled)
					break;
			}
			return (ClosestOnBox(onSegment) - onSegment).magnitude;
		}

		private static float SegmentSegmentDistance(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = d1.sqrMagnitude, e = d2.sqrMagnitude, f = Vector3.Dot(d2, r);
			float s, t;
			if(a < 1e-12f && e < 1e-12f)
				return r.magnitude;
			if(a < 1e-12f)
			{
				s = 0f;
				t = Mathf.Clamp01(f / e);
			}
			else
			{
				float c = Vector3.Dot(d1, r);
				if(e < 1e-12f)
				{
					t = 0f;
					s = Mathf.Clamp01(-c / a);
				}
				else
				{
					float bb = Vector3.Dot(d1, d2);
					float denom = a * e - bb * bb;
					s = denom > 1e-12f ? Mathf.Clamp01((bb * f - c * e) / denom) : 0f;
					t = (bb * s + f) / e;
					if(t < 0f)
					{
						t = 0f;
						s = Mathf.Clamp01(-c / a);
					}
					else if(t > 1f)
					{
						t = 1f;
						s = Mathf.Clamp01((bb - c) / a);
					}
				}
			}
			return ((p1 + d1 * s) - (p2 + d2 * t)).magnitude;
		}

		/// <summary>True when the shapes overlap, or come within margin of each other (a negative
		/// margin asks for an overlap deeper than that). Two boxes are tested by their bounds.</summary>
		internal static bool Overlap(ColliderShape s, ColliderShape t, float margin)
		{
			if(s.isBox && t.isBox)
				return BoundsOverlap(s.bounds, t.bounds, margin);
			if(s.isBox)
			{
				ColliderShape swap = s;
				s = t;
				t = swap;
			}
			if(t.isBox)
				return t.SegmentDistance(s.a, s.b) <= s.radius + margin;
			return SegmentSegmentDistance(s.a, s.b, t.a, t.b) <= s.radius + t.radius + margin;
		}

		internal static bool BoundsOverlap(Bounds x, Bounds y, float margin)
		{
			Vector3 d = x.center - y.center;
			Vector3 reach = x.extents + y.extents;
			return Mathf.Abs(d.x) <= reach.x + margin && Mathf.Abs(d.y) <= reach.y + margin && Mathf.Abs(d.z) <= reach.z + margin;
		}

		/// <summary>The shortest push along a world axis that takes the box self out of the box other;
		/// false when they overlap by no more than depth along some axis.</summary>
		internal static bool Penetration(Bounds self, Bounds other, float depth, out Vector3 push)
		{
			push = Vector3.zero;
			float best = float.PositiveInfinity;
			Vector3 selfLo = self.min, selfHi = self.max, otherLo = other.min, otherHi = other.max;
			for(int i = 0; i < 3; i++)
			{
				float up = otherHi[i] - selfLo[i];
				float down = selfHi[i] - otherLo[i];
				if(up <= depth || down <= depth)
					return false;
				float amount = up < down ? up : -down;
				if(Mathf.Abs(amount) < best)
				{
					best = Mathf.Abs(amount);
					push = Vector3.zero;
					push[i] = amount;
				}
			}
			return true;
		}

		/// <summary>Casts a sphere of the given radius (0 for a ray) from origin along the unit
		/// direction. False when it misses, or when it starts inside or overlapping the shape (as the
		/// engine's casts ignore those).</summary>
		internal bool Cast(Vector3 origin, Vector3 direction, float sweep, out float distance, out Vector3 normal)
		{
			return isBox ? CastBox(origin, direction, sweep, out distance, out normal) : CastCapsule(origin, direction, sweep, out distance, out normal);
		}

		private bool CastBox(Vector3 origin, Vector3 direction, float sweep, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 d = origin - center;
			Vector3[] axes = { axisX, axisY, axisZ };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			bool inside = true;
			for(int i = 0; i < 3; i++)
			{
				float h = half[i] + sweep;
				float o = Vector3.Dot(d, axes[i]);
				float dir = Vector3.Dot(direction, axes[i]);
				if(Mathf.Abs(o) >= h)
					inside = false;
				if(Mathf.Abs(dir) < 1e-9f)
				{
					if(Mathf.Abs(o) > h)
						return false;
					continue;
				}
				float t1 = (-h - o) / dir;
				float t2 = (h - o) / dir;
				float side = dir > 0f ? -1f : 1f;
				if(t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if(t1 > near)
				{
					near = t1;
					normal = axes[i] * side;
				}
				far = Mathf.Min(far, t2);
				if(near > far)
					return false;
			}
			if(inside || near < 0f || float.IsNegativeInfinity(near))
				return false;
			distance = near;
			return true;
		}

		private bool CastCapsule(Vector3 origin, Vector3 direction, float sweep, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			double r = radius + sweep;
			if((origin - ClosestOnSegment(a, b, origin)).magnitude < r)
				return false;
			double best = double.PositiveInfinity;
			double t;
			if(CastSphere(origin, direction, a, r, out t))
				best = t;
			if(CastSphere(origin, direction, b, r, out t) && t < best)
				best = t;
			// The side of the capsule, a cylinder around the segment.
			double[] ba = { b.x - a.x, b.y - a.y, b.z - a.z };
			double[] oa = { origin.x - a.x, origin.y - a.y, origin.z - a.z };
			double[] rd = { direction.x, direction.y, direction.z };
			double baba = Dot(ba, ba), bard = Dot(ba, rd), baoa = Dot(ba, oa), rdoa = Dot(rd, oa), oaoa = Dot(oa, oa);
			double k2 = baba - bard * bard;
			if(baba > 1e-12 && k2 > 1e-12)
			{
				double k1 = baba * rdoa - baoa * bard;
				double k0 = baba * oaoa - baoa * baoa - r * r * baba;
				double h = k1 * k1 - k2 * k0;
				if(h >= 0.0)
				{
					t = (-k1 - Math.Sqrt(h)) / k2;
					double y = baoa + t * bard;
					if(t >= 0.0 && y > 0.0 && y < baba && t < best)
						best = t;
				}
			}
			if(double.IsPositiveInfinity(best))
				return false;
			distance = (float)best;
			Vector3 hit = origin + direction * distance;
			normal = (hit - ClosestOnSegment(a, b, hit)).normalized;
			return true;
		}

		private static bool CastSphere(Vector3 origin, Vector3 direction, Vector3 center, double r, out double t)
		{
			double ox = origin.x - center.x, oy = origin.y - center.y, oz = origin.z - center.z;
			double b = ox * direction.x + oy * direction.y + oz * direction.z;
			double c = ox * ox + oy * oy + oz * oz - r * r;
			double h = b * b - c;
			t = h < 0.0 ? -1.0 : -b - Math.Sqrt(h);
			return t >= 0.0;
		}

		private static double Dot(double[] u, double[] v)
		{
			return u[0] * v[0] + u[1] * v[1] + u[2] * v[2];
		}

		private static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
		}
	}
}
