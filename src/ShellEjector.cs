/*
 * Spawns a shell casing at the ejection point and destroys it after _despawnTimer seconds. If the
 * casing has a Rigidbody, it is pushed along the point's forward axis and given a random spin
 * about world z. Without a prefab or an ejection point it does nothing.
 */
using UnityEngine;

[AddComponentMenu("Combat Kit/Effects/Shell Ejector")]
public class ShellEjector : MonoBehaviour
{
    [SerializeField] private GameObject _shellPrefab;
    [SerializeField] private Transform _ejectionPoint;

    [SerializeField] private float _ejectSpeed = 10f;
    [SerializeField] private float _despawnTimer = 6f;


    /// <summary>
    /// Spawn the shell casing and throw it out with a
    /// small force, also schedule its despawning
    /// </summary>
    [ContextMenu("Eject")]
    public void DoEject()
    {
        if (!_shellPrefab || !_ejectionPoint)
        {
            return;
        }

        GameObject shell = Instantiate(_shellPrefab, _ejectionPoint.position, _ejectionPoint.rotation) as GameObject;
        Rigidbody body = shell.rigidbody;
        if (body)
        {
            // AddForce uses the default force mode, so _ejectSpeed acts as a force over one
            // physics step rather than a set speed.
            body.AddForce(_ejectionPoint.forward * _ejectSpeed);
            body.AddTorque(0f, 0f, Random.Range(-180f, 180f));
        }

        Destroy(shell, _despawnTimer);
    }
}
