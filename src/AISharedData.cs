/*
 * Empty component adding no members beyond MonoBehaviour.
 */
using UnityEngine;

public class AISharedData : MonoBehaviour {
}
