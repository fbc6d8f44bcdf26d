// Stand-in of the engine: Animator (and Animation, named by the component shortcut). Nothing is
// animated: the Animator keeps its parameters by hash, and its state infos are what the host sets;
// the IK calls do nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private float _speed = 1f;
		[NonSerialized] private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
		[NonSerialized] private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
		[NonSerialized] private readonly Dictionary<int, AnimatorStateInfo> _current = new Dictionary<int, AnimatorStateInfo>();
		[NonSerialized] private readonly Dictionary<int, AnimatorStateInfo> _next = new Dictionary<int, AnimatorStateInfo>();

		public float speed
		{
			get { return _speed; }
			set { _speed = value; }
		}

		#region Parameters

		public void SetFloat(int id, float value)
		{
			_floats[id] = value;
		}

		public float GetFloat(int id)
		{
			float value;
			return _floats.TryGetValue(id, out value) ? value : 0f;
		}

		public void SetBool(int id, bool value)
		{
			_bools[id] = value;
		}

		public bool GetBool(int id)
		{
			bool value;
			return _bools.TryGetValue(id, out value) && value;
		}

		/// <summary>Sets a trigger; it stays set (nothing consumes it here) until ResetTrigger.</summary>
		public void SetTrigger(int id)
		{
			_bools[id] = true;
		}

		public void ResetTrigger(int id)
		{
			_bools[id] = false;
		}

		/// <summary>The hash the engine gives a parameter or tag name (its CRC-32).</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach(byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for(int i = 0; i < 8; i++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		#endregion

		#region States

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info;
			_current.TryGetValue(layerIndex, out info);
			return info;
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info;
			_next.TryGetValue(layerIndex, out info);
			return info;
		}

		/// <summary>Host side: the state a layer is in (its tag's hash and how far it has played, 1 a loop).</summary>
		public void SetState(int layer, int tagHash, float normalizedTime)
		{
			_current[layer] = new AnimatorStateInfo(tagHash, normalizedTime);
		}

		/// <summary>Host side: the state a layer is passing into (tag hash 0: none).</summary>
		public void SetNextState(int layer, int tagHash, float normalizedTime)
		{
			_next[layer] = new AnimatorStateInfo(tagHash, normalizedTime);
		}

		#endregion

		#region IK

		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition)
		{
		}

		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation)
		{
		}

		public void SetIKPositionWeight(AvatarIKGoal goal, float value)
		{
		}

		public void SetIKRotationWeight(AvatarIKGoal goal, float value)
		{
		}

		public void SetLookAtPosition(Vector3 lookAtPosition)
		{
		}

		public void SetLookAtWeight(float weight)
		{
		}

		#endregion
	}

	public struct AnimatorStateInfo
	{
		private readonly int _tagHash;
		private readonly float _normalizedTime;

		internal AnimatorStateInfo(int tagHash, float normalizedTime)
		{
			_tagHash = tagHash;
			_normalizedTime = normalizedTime;
		}

		public int tagHash
		{
			get { return _tagHash; }
		}

		public float normalizedTime
		{
			get { return _normalizedTime; }
		}
	}

	public enum AvatarIKGoal
	{
		LeftFoot,
		RightFoot,
		LeftHand,
		RightHand
	}

	public class Animation : Behaviour
	{
	}
}
