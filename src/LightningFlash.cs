/*
 * Flash sets the starting alpha, Update eases it down and ends the flash, and OnGUI draws the
 * overlay only while a flash is active. Calling Flash mid-fade restarts the fade from the new
 * intensity.
 */
using UnityEngine;

/// <summary>
/// A full-screen white overlay that fades from the flash's intensity to zero over _fadeLength seconds.
/// </summary>
public class LightningFlash : MonoBehaviour
{
    [SerializeField]
    private float _fadeLength = 2.5f;

    private Texture2D _white;
    private bool _isFlashing;
    private float _alpha;
    private float _intensity;
    private float _timer;

    [ContextMenu("Flash")]
    public void Flash()
    {
        Flash(1.0f);
    }

    public void Flash(float intensity)
    {
        _isFlashing = true;
        _alpha = intensity;
        _intensity = intensity;
        _timer = 0.0f;
    }

    void Update()
    {
        if (_isFlashing)
        {
            _timer += Time.deltaTime;
            // The ease value runs from 1 at the start to 0 at _fadeLength, so the alpha moves from
            // _intensity down to 0.
            float ease = AnimUtil.RangeConvert(0.0f, _fadeLength, 1.0f, 0.0f, _timer);
            _alpha = AnimUtil.EaseOut(0.0f, _intensity, ease);

            if (_alpha <= 0.0f)
            {
                _alpha = 0.0f;
                _isFlashing = false;
                _timer = 0.0f;
            }
        }
    }

    void OnGUI()
    {
        if (!_isFlashing || _alpha == 0.0f)
            return;

        if (!_white)
            _white = new Texture2D(32, 32, TextureFormat.ARGB32, false);

        GUI.color = new Color(1.0f, 1.0f, 1.0f, _alpha);
        Rect rect = new Rect(0.0f, 0.0f, Screen.width, Screen.height);
        GUI.DrawTexture(rect, _white, ScaleMode.StretchToFill);
    }
}
