/*
 * Drives a group of lights from an on/off switch, turning a toggle handle and playing a click on
 * each change. The switch position is tracked separately from power: after DoNoPower, turning on
 * or off still moves the handle but leaves the lights dark. Broken bulbs are skipped whenever the
 * lights are set. Each turn-on may also break any working bulb on a random roll.
 */
using UnityEngine;

public class LightSwitch : MonoBehaviour
{
    public enum SwitchState
    {
        On,
        Off
    }

    public enum InternalState
    {
        Usable,
        Powerless
    }

    [SerializeField]
    private UnityEngine.Light[] _lights;

    [SerializeField]
    private bool _enableBreak = true;
    [SerializeField]
    private int _breakingOdds = 10000;

    [SerializeField]
    private SwitchState _startState = SwitchState.Off;

    [SerializeField]
    private Transform _toggleTransform;
    [SerializeField]
    private float _toggleAngle = 70.0f;

    [SerializeField]
    private AudioSource _toggleSound;

    /// <summary>
    /// Awake overwrites this with _startState, so the inspector value only reflects the current
    /// position at runtime.
    /// </summary>
    [SerializeField]
    private SwitchState _switchState = SwitchState.Off;
    private InternalState _state;
    private Transform _transform;

    public bool isUnusable { get { return _state != InternalState.Usable; } }
    public bool isTurnedOn { get { return _switchState == SwitchState.On; } }

    public Vector3 position { get { return _transform.position; } }

    void Awake()
    {
        _transform = transform;
        _switchState = _startState;

        if (_lights.Length == 0)
            return;

        // Empty entries are dropped so the later loops can call GetComponent on every light
        // without null checks.
        System.Collections.Generic.List<UnityEngine.Light> innerLights = new System.Collections.Generic.List<UnityEngine.Light>();
        foreach (UnityEngine.Light light in _lights)
            if (light)
                innerLights.Add(light);
        _lights = innerLights.ToArray();

        if (_startState == SwitchState.On)
            SetLights(true);
        else
            SetLights(false);
    }

    void SetLights(bool state)
    {
        if (_lights.Length > 0)
        {
            foreach (UnityEngine.Light light in _lights)
            {
                Lightbulb bulb = light.GetComponent<Lightbulb>();
                if (bulb && bulb.isBroken)
                    continue;
                light.enabled = state;
            }
        }
    }

    public void DoNoPower()
    {
        SetLights(false);
        // Nothing in this class sets the state back to Usable, so the lights stay off from here
        // on.
        _state = InternalState.Powerless;
    }

    public void DoTurnOn()
    {
        _switchState = SwitchState.On;
        
        if(_state == InternalState.Usable)
            SetLights(true);

        if (_toggleTransform)
            _toggleTransform.localEulerAngles = new Vector3(_toggleAngle, 0.0f, 0.0f);

        if (_toggleSound)
            _toggleSound.Play();

        // Breaity!
        if (_enableBreak)
        {
            foreach (UnityEngine.Light light in _lights)
            {
                Lightbulb bulb = light.GetComponent<Lightbulb>();
                // Random.Range with ints excludes the upper bound, so the roll passes only on 0.
                // With _breakingOdds at 10000, each working bulb breaks once in 10000 turn-ons; at
                // 1, every bulb breaks.
                if (bulb && !bulb.isBroken && Random.Range(0, _breakingOdds) < 1)
                    bulb.DoBreak();
            }
        }
    }

    public void DoTurnOff()
    {
        _switchState = SwitchState.Off;

        if (_state == InternalState.Usable)
            SetLights(false);

        if (_toggleTransform)
            _toggleTransform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        if (_toggleSound)
            _toggleSound.Play();
    }

    public void DoToggle()
    {
        if (_switchState == SwitchState.On)
            DoTurnOff();
        else
            DoTurnOn();
    }
}
