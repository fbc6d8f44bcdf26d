using UnityEngine;

/// <summary>
/// Base for every weapon part. The controller is optional; when it is absent, weapons use their
/// base damage.
/// </summary>
public abstract class GunComponent : MonoBehaviour
{
    [SerializeField]
    private GunController _mainController;

    //Properties that should be overriden in derived classes
    public abstract bool canFire { get; }

    public abstract bool canReload { get; }

    public abstract bool shouldReload { get; }

    //Public Methods

    /// <summary>
    /// Attempts to do a fire
    /// </summary>
    [ContextMenu("Fire")]
    public abstract bool DoFire();

    /// <summary>
    /// Attempts to do a reload.
    /// </summary>
    [ContextMenu("Reload")]
    public abstract bool DoReload();

    public GunController mainController
    {
        get
        {
            return _mainController;
        }
    }

    public void SetController(GunController controller)
    {
        // Replaces the controller assigned in the inspector, including with null.
        _mainController = controller;
    }
}
