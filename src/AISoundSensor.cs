using UnityEngine;

/// <summary>
/// Base for sensors that actively push a stimulus to nearby AI when Emit is called.
/// </summary>
public abstract class AISensor : MonoBehaviour {
	/// <summary>
	/// Do the physics check
	/// </summary>
	public abstract void Emit();
}

[AddComponentMenu("AI/Sensor/Sound Sensor")]
public class AISoundSensor : AISensor {
	[SerializeField]
	private LayerMask _layerMask;
	[SerializeField]
	private float _radius = 0.5f;
	
	public float radius { get { return _radius; } set { _radius = value; } }
	
	public override void Emit() {
		// Only colliders on layers in _layerMask are tested. The radius is in world units around
		// this transform.
		Collider[] colliders = Physics.OverlapSphere(transform.position, _radius, _layerMask.value);
		foreach( Collider col in colliders ) {
			AIController ai = col.GetComponent<AIController>();
			// Colliders without an AIController, or with a disabled one, cannot hear the sound.
			if(ai == null || !ai.enabled)
				continue;
			
			// call the AI Sense method
			ai.Sense(this);
		}
	}
	
	// Debug draw the radius
	void OnDrawGizmos() {
		// Restores the previous gizmo colour so other gizmo drawing is unaffected.
		Color oldColor = Gizmos.color;
		
		Gizmos.color = Color.blue;
		
		// Draw a circle
		Gizmos.DrawWireSphere(transform.position, _radius);
		
		Gizmos.color = oldColor;
	}
}
