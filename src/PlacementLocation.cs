/*
 * Exposes an inspector-assigned transform through the read-only parentTarget property.
 */
using UnityEngine;

public class PlacementLocation : MonoBehaviour
{
    [SerializeField]
    private Transform _parentTarget;

    public Transform parentTarget { get { return _parentTarget; } }
}
