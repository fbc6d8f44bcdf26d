// Stand-in of WellFired uSequencer: USEventBase, an event on a sequence's timeline, fired by the USSequencer above it.
using UnityEngine;

namespace WellFired
{
	public abstract class USEventBase : MonoBehaviour
	{
		[SerializeField]
		private float _fireTime;

		/// <summary>Time on the sequence's timeline at which the event fires, set by the scene.</summary>
		public float FireTime
		{
			get { return _fireTime; }
			set { _fireTime = value; }
		}

		/// <summary>Called once, when the sequence's running time passes FireTime.</summary>
		public abstract void FireEvent();

		/// <summary>Called each frame the sequence plays from then on, with the time since FireTime.</summary>
		public abstract void ProcessEvent(float runningTime);
	}
}
