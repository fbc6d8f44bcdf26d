/*
 * Gives camera layer 8 a cull distance of _interactiveDistance. The other layers stay 0, which
 * means the far clip plane.
 */
using UnityEngine;

public class VoCamera : MonoBehaviour {
  [SerializeField] private bool _use = true;
  [SerializeField] private float _interactiveDistance = 5;
  private float[] _distances = new float[32];

  private void Awake () {
    if( _use ) {
      _distances[8] = _interactiveDistance;
      camera.layerCullDistances = _distances;
    }
  }
}
