using UnityEngine;

/// <summary>
/// Provides an API to get the version and display it in the UI.
/// </summary>
public class Versioner : MonoBehaviour {
  public const int MAJOR = 1;
  public const int MINOR = 1;
  public const int PATCH = 6;
  [SerializeField] private GUIText _versionText;
  [SerializeField] private string _preText = "v";
  [SerializeField] private string _postText = string.Empty;

  /// <summary>
  /// Returns the version string in the format of MAJOR.MINOR.PATCH.
  /// </summary>
  /// <returns>The version string.</returns>
  public static string GetVersionString () {
    // With the constants above this gives "1.1.6".
    return MAJOR + "." + MINOR + "." + PATCH;
  }

  private void Awake () {
    // Appends the suffix to the serialized value, so with defaults the label reads
    // "v1.1.6-GameJolt". _versionText must be assigned.
    _postText += "-GameJolt";
    _versionText.text = _preText + GetVersionString() + _postText;
  }
}
