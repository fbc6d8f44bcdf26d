// Stand-in of the engine: AnimationCurve and Keyframe, a curve through keys with Hermite tangents.
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		public Keyframe(float time, float value)
			: this(time, value, 0F, 0F)
		{
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}

		public float time { get; set; }
		public float value { get; set; }
		/// <summary>The slope on arriving at the key.</summary>
		public float inTangent { get; set; }
		/// <summary>The slope on leaving the key.</summary>
		public float outTangent { get; set; }
	}

	[Serializable]
	public class AnimationCurve
	{
		private Keyframe[] m_Keys;

		public AnimationCurve()
		{
			m_Keys = new Keyframe[0];
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			keys = keys ?? new Keyframe[0];
			m_Keys = SortedByTime(keys);
		}

		/// <summary>A copy of the keys, in time order.</summary>
		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set { m_Keys = SortedByTime(value ?? new Keyframe[0]); }
		}

		private static Keyframe[] SortedByTime(Keyframe[] keys)
		{
			Keyframe[] sorted = (Keyframe[])keys.Clone();
			for (int i = 1; i < sorted.Length; i++)
			{
				Keyframe key = sorted[i];
				int j = i - 1;
				while (j >= 0 && sorted[j].time > key.time)
				{
					sorted[j + 1] = sorted[j];
					j--;
				}
				sorted[j + 1] = key;
			}
			return sorted;
		}

		/// <summary>The value at time: the first key's value before it, the last key's after it,
		/// and a cubic Hermite segment between two keys (the left key's outTangent and the right
		/// key's inTangent as slopes; an infinite tangent holds the left value).</summary>
		public float Evaluate(float time)
		{
			int count = m_Keys.Length;
			if (count == 0)
				return 0F;
			if (time <= m_Keys[0].time)
				return m_Keys[0].value;
			if (time >= m_Keys[count - 1].time)
				return m_Keys[count - 1].value;

			int right = 1;
			while (m_Keys[right].time < time)
				right++;
			Keyframe lhs = m_Keys[right - 1];
			Keyframe rhs = m_Keys[right];

			float dt = rhs.time - lhs.time;
			if (dt <= 0F)
				return rhs.value;
			if (float.IsInfinity(lhs.outTangent) || float.IsInfinity(rhs.inTangent))
				return lhs.value;

			float t = (time - lhs.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			float m0 = lhs.outTangent * dt;
			float m1 = rhs.inTangent * dt;
			float h00 = 2F * t3 - 3F * t2 + 1F;
			float h10 = t3 - 2F * t2 + t;
			float h01 = -2F * t3 + 3F * t2;
			float h11 = t3 - t2;
			return h00 * lhs.value + h10 * m0 + h01 * rhs.value + h11 * m1;
		}
	}
}
