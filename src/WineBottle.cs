using UnityEngine;
using System.Collections;

public class WineBottle : MonoBehaviour {
  [SerializeField] private ParticleSystem _wineParticles;
  [SerializeField] private Collider _bottleCollider;
  [SerializeField] private GameObject _cork;
  [SerializeField] private Collider _corkCollider;
  [SerializeField] private AudioSource _popSound;
  [SerializeField] private float _popSpeed = 1;
  [SerializeField] private float _emptyTimeout = 5;

  private bool _pouring;
  private Transform _transform;
  private bool _popped;
  private float _emptyTimer;
  private bool _empty;

  private void Awake () {
    _transform = transform;
  }

  private void OnEnable () {}

  private void OnDisable () {}

  IEnumerator HandlePop () {
    // remove cork from bottle
    _cork.transform.parent = null;
    // The cork leaves its parent before it gets a body, so physics moves it on its own.
    Rigidbody body = _cork.AddComponent<Rigidbody>();

    // tell physics to ignore the bottle and the cork removed
    if( _bottleCollider && _corkCollider ) {
      Physics.IgnoreCollision(_bottleCollider, _corkCollider);
    }
    // Waits one physics step so the new body and the ignored collision take effect before forces
    // are applied.
    yield return new WaitForFixedUpdate();

    // play pop sound
    if( _popSound ) { _popSound.Play(); }

    // launch cork through the air
    Transform ct = _cork.transform;
    body.AddTorque(ct.right * _popSpeed, ForceMode.VelocityChange);
    // Pushes mostly along the cork's up axis, with a slight sideways lean of 0.1.
    body.AddForce((ct.up + ct.right * 0.1f).normalized * _popSpeed, ForceMode.VelocityChange);

    // start wine particles
    if( _wineParticles ) { _wineParticles.Play(); }

    // The wine splashes briefly on popping and then stops; FixedUpdate takes the wine over only
    // after the splash, and pours again at once if the bottle is tipped over.
    yield return new WaitForSeconds(0.3f);

    _popped = true;

    if( !_pouring && _wineParticles ) { _wineParticles.Stop(); }

    yield return null;
  }

  [ContextMenu("Pop")]
  public void DoPop () {
    // no double popping!
    if( _popped || _cork.GetComponent<Rigidbody>() ) { return; }
    StartCoroutine(HandlePop());
  }

  private void FixedUpdate () {
    // not relevant to us
    if( !_wineParticles || !_popped || _empty ) { return; }

    // DETECT BOTTLE UP?
    if( Vector3.Angle(Vector3.up, _transform.up) > 80f ) {
      _pouring = true;
    }
    else {
      _pouring = false;
    }

    // wine control
    if( _pouring  && !_wineParticles.isPlaying ) {
      _wineParticles.Play();
    }
    else if( !_pouring && _wineParticles.isPlaying ) {
      _wineParticles.Stop();
    }

    // emptiness
    if( _wineParticles.isPlaying ) {
      // Only time spent actually pouring drains the bottle. With the default, that is 5 seconds of
      // total pouring.
      _emptyTimer += Time.fixedDeltaTime;
    }
    if( _emptyTimer >= _emptyTimeout ) {
      _empty = true;
      _wineParticles.Stop();
    }
  }
}
