/*
 * Trigger that subdues any Player-tagged collider entering it.
 */
using UnityEngine;

public class InstantKill : MonoBehaviour
{
    private void OnTriggerEnter (Collider other)
    {
        if (other.CompareTag("Player"))
        {
            ThiefController tc = other.GetComponent<ThiefController>();
            tc.DoSubdued();
        }
    }
}
