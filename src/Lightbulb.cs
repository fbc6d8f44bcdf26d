/*
 * Breaks a light once: the bulb brightens with a decelerating ease over _delayLength seconds, then
 * its light turns off and a break sound plays. The broken flag turns later DoBreak calls into
 * no-ops, and LightSwitch checks it so it stops toggling this light.
 */
using UnityEngine;
using System.Collections;

public class Lightbulb : MonoBehaviour
{
    [SerializeField]
    private AudioVariations _breakSound;

    [SerializeField]
    private float _delayLength = 2.5f;

    [SerializeField]
    private float _brightenAmount = 0.5f;

    private bool _isBroken;
    private Light _attachedLight;
    public bool isBroken { get { return _isBroken; } }
    public Light attachedLight { get { return _attachedLight; } }

    void Awake()
    {
        _attachedLight = light;
        if(!_attachedLight)
            _attachedLight = GetComponentInChildren<Light>();
    }

    [ContextMenu("Break")]
    public void DoBreak()
    {
        if (_isBroken)
            return;

        StartCoroutine(HandleBreak());

        _isBroken = true;
    }

    IEnumerator HandleBreak()
    {
        Light light = _attachedLight;

        float timer = 0.0f;
        if (light)
        {
            float startIntensity = light.intensity;
            // With intensity 1 and _brightenAmount 0.5 the light heads toward 1.5; halfway through
            // _delayLength the ease value is 0.5.
            float targetIntensity = light.intensity + _brightenAmount;
            while (timer < _delayLength)
            {
                float ease = AnimUtil.RangeConvert(0.0f, _delayLength, 0.0f, 1.0f, timer);

                light.intensity = AnimUtil.Deceleration(startIntensity, targetIntensity, ease);

                timer += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            // Turn it off.
            light.enabled = false;
        }
        else
        {
            yield return new WaitForSeconds(_delayLength);
        }

        Debug.Log("Breaking!");
        if (_breakSound)
            _breakSound.PlayOneShot();
    }
}
