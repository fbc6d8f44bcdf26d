/*
 * Fades a list of materials in and out. After its own start wait, each Blending entry moves its
 * material's alpha back and forth between _OutTarget and _InTarget, and can also scroll the main
 * texture offset. The component passes its Start and Update on to every entry, and each entry
 * needs its Start run before its Update.
 */
using UnityEngine;

public enum TransitionDirection { In, Out }

public class BlendTransitions : MonoBehaviour
{
	public Blending[] _Blends;

	[System.Serializable]
	public class Blending
	{
		public Material _Material;
		public float _StartAlpha = 1.0f;
		public TransitionDirection _StartFadeDirection;
		public float _StartWaitLength;
		public float _TransitionLength = 1.0f;
		public float _InTarget = 1.0f;
		public float _OutTarget;
		public bool _EnableScrolling;
		public Vector2 _ScrollSpeed = Vector2.one;

		/// <summary>
		/// Current alpha and direction are runtime state. Start resets them from the serialized
		/// start values.
		/// </summary>
		[System.NonSerialized] public float _CurrentAlpha;
		[System.NonSerialized] public TransitionDirection _CurrentDirection;
		float _StartTime;

		public void Start()
		{
			_CurrentAlpha = _StartAlpha;
			_CurrentDirection = _StartFadeDirection;
			_StartTime = Time.time + _StartWaitLength;
			_Material.mainTextureOffset = Vector2.zero;
		}

		public void Update()
		{
			if(Time.time < _StartTime)
			{ return; }
			if(_CurrentDirection == TransitionDirection.Out)
			{
				// Within 0.01 of the target, alpha snaps to it and the direction flips. The step
				// is deltaTime / _TransitionLength per frame, so with targets 0 and 1 and a length
				// of 2, each leg takes about two seconds.
				if(_CurrentAlpha <= _OutTarget + 0.01f)
				{
					_CurrentAlpha = _OutTarget; 
					_CurrentDirection = TransitionDirection.In;
				}
				else
				{ _CurrentAlpha = Mathf.MoveTowards(_CurrentAlpha, _OutTarget, Time.deltaTime / _TransitionLength); }
			}
			else if(_CurrentDirection == TransitionDirection.In)
			{
				if(_CurrentAlpha >= _InTarget - 0.01f)
				{
					_CurrentAlpha = _InTarget;
					_CurrentDirection = TransitionDirection.Out;
				}
				else
				{ _CurrentAlpha = Mathf.MoveTowards(_CurrentAlpha ,_InTarget, Time.deltaTime / _TransitionLength); }
			}
			if(_EnableScrolling)
			{
				Vector2 offset = _Material.mainTextureOffset;
				offset += (_ScrollSpeed * Time.deltaTime);
				// Each offset axis goes back to zero once it reaches plus or minus 1.
				if(offset.x >= 1.0f || offset.x <= -1.0f)
				{ offset.x = 0; }
				if(offset.y >= 1.0f || offset.y <= -1.0f)
				{ offset.y = 0; }
				_Material.mainTextureOffset = offset;
			}
			// Only the alpha channel changes; red, green and blue are written back unchanged.
			_Material.color = new Color(_Material.color.r, _Material.color.g, _Material.color.b, _CurrentAlpha);
		}
	}

	private void Start()
	{
		foreach(Blending b in _Blends)
		{
			b.Start();
		}
	}

	private void Update()
	{
		foreach(Blending b in _Blends)
		{
			b.Update();
		}
	}
}
