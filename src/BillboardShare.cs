using UnityEngine;

// In charge of calculating the billboard rotation and sharing with its children
public class BillboardShare : MonoBehaviour 
{
	public bool _Flip = true;
	Quaternion _BillboardRotation = Quaternion.identity;

	public Quaternion BillboardRotation
	{
		get { return _BillboardRotation; }
	}

	/// <summary>
	/// Yaw in degrees about Y of the direction from target to turn; Atan2(x, z) gives 0 along +Z
	/// and 90 along +X.
	/// </summary>
	public float RelativeTurnAngle(Transform turn, Transform target)
	{
		Vector3 dif = turn.position - target.position;
		return Mathf.Atan2(dif.x, dif.z) * (180.0f / Mathf.PI);
	}
	
	// Update is called once per frame
	void Update() 
	{
		// Camera.current is null when no camera is rendering; the previous rotation is then kept.
		if (Camera.current == null)
		{
			return;
		}

		float turnAngle = Camera.current.transform.eulerAngles.y;
		if(_Flip)
		{
			// Negating both sine and cosine turns the yaw by 180 degrees, e.g. 30 becomes -150, so
			// the face points back at the camera.
			float flipCosValue = Mathf.Cos(turnAngle * Mathf.Deg2Rad);
			float flipSinValue = Mathf.Sin(turnAngle * Mathf.Deg2Rad);	
			turnAngle = Mathf.Atan2(-flipSinValue, -flipCosValue)* (180.0f / Mathf.PI);
		}
		_BillboardRotation = Quaternion.AngleAxis(turnAngle, Vector3.up);
	}
}
