using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Percentage places text relative to screen size; Pixels uses absolute screen coordinates.
/// </summary>
public enum LocationMethod {
    Percentage,
    Pixels,
}
public delegate void GUITextSequencerTextHandler(GUITextSequencer sequencer, GUITextSequencer.Text text);
