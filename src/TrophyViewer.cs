using UnityEngine;

public delegate void ViewerHandler(TrophyViewer viewer);

/// <summary>
/// Draws a view of the currently available achievements.
/// </summary>
public class TrophyViewer : MonoBehaviour {
  [SerializeField]
  private TVOAchievements _achievementData;

  [SerializeField]
  private GUISkin _skin;

  [SerializeField]
  private bool _isShowing;


  private GUIStyle _style_windowTitle;
  private GUIStyle _style_achievementTitle;

  /// <summary>
  /// The width of the window.
  /// </summary>
  [SerializeField] private float _width = 200;

  /// <summary>
  /// The height of each achievement button.
  /// </summary>
  [SerializeField] private float _buttonHeight = 80f;

  /// <summary>
  /// The current scroll position of the view.
  /// </summary>
  private Vector2 _scrollPosition = Vector2.zero;


  /// <summary>
  /// Occurs when the trophy viewer has been closed.
  /// </summary>
  public event ViewerHandler OnClosed;

  /// <summary>
  /// Sets the achievement data.
  /// </summary>
  /// <param name="data">Achievement data.</param>
  public void SetAchievementData(TVOAchievements data) {
    _achievementData = data;
  }

  /// <summary>
  /// Gets a value indicating whether this <see cref="TrophyViewer"/> is showing.
  /// </summary>
  /// <value><c>true</c> if is showing; otherwise, <c>false</c>.</value>
  public bool isShowing {
    get {
      return _isShowing;
    }
  }

  /// Awake this instance.
  void Awake() {
    // Without a skin both custom styles stay null and OnGUI falls back to the default label style.
    if (_skin != null) {
      _style_windowTitle = _skin.FindStyle("WindowTitle");
      _style_achievementTitle = _skin.FindStyle("AchievementTitle");
    }
  }

  /// Shows the view.
  [ContextMenu("Show")]
  public void Show() {
    _isShowing = true;
  }

  /// Forces the view to close.
  [ContextMenu("Close")]
  public void Close() {
    _isShowing = false;
  }

  /// OnGUI is called for rendering and handling GUI events.
  void OnGUI() {
    if (!_isShowing) { return; }

    if (_skin != null) { GUI.skin = _skin; }

    // The window is centred horizontally with a 20-pixel margin above and below. For example, a
    // 1080-pixel screen gives a 1040-pixel window.
    Rect windowRect = new Rect(Screen.width * 0.5f - _width * 0.5f, 20, _width, Screen.height - 40);
    // Every Begin call here must be matched by its End call in the same OnGUI pass, or IMGUI
    // raises layout errors.
    GUI.BeginGroup(windowRect);

    GUI.Box(new Rect(0, 0, windowRect.width, windowRect.height), GUIContent.none);
    string title = "Trophies";
    GUI.Label(new Rect(10, 10, windowRect.width - 20, 20f), title, _style_windowTitle != null ? _style_windowTitle : GUI.skin.label);

    // The scroll area leaves 40 pixels for the title and 40 for the close button. A 1040-pixel
    // window gives a 960-pixel area starting at y 40.
    Rect scrollRect = new Rect(10, 40, windowRect.width - 20, windowRect.height - 80);
    // Each row takes _buttonHeight plus a 2-pixel gap, so 10 entries at 80 give 820 pixels of
    // content. The 18 pixels taken off the width leave room for the always-visible vertical
    // scrollbar.
    Rect scrollSize = new Rect(0, 0, scrollRect.width - 18, _achievementData.infoCount * (_buttonHeight + 2));

    _scrollPosition = GUI.BeginScrollView(scrollRect, _scrollPosition, scrollSize, false, true);

    GUIStyle achievementTitleStyle = (_style_achievementTitle != null) ? _style_achievementTitle : GUI.skin.label;

    Color oldColor = GUI.color;

    for (int i = 0; i < _achievementData.infoCount; ++i) {
      TVOAchievements.AchievementInfo info = _achievementData.GetAchievementInfo(i);

      Rect achievementRect = new Rect(2, i * (_buttonHeight + 2), scrollRect.width - 14f, _buttonHeight);

      GUI.BeginGroup(achievementRect);

      bool hasAchieved = Achievements.HasAchieved(info.identity);
      // Unearned entries are drawn at half alpha. A secret one shows the shared secret icon if
      // there is one; otherwise an empty box.
      if (hasAchieved) {
        GUI.color = oldColor;
        GUI.DrawTexture(new Rect(5, 5, 70, 70), info.icon);
      }
      else {
        GUI.color = new Color(oldColor.r, oldColor.g, oldColor.b, 0.5f);
        if (info.secret && _achievementData.secretIcon) {
          GUI.DrawTexture(new Rect(5, 5, 70, 70), _achievementData.secretIcon);
        }
        else if (info.icon && !info.secret) {
          GUI.DrawTexture(new Rect(5, 5, 70, 70), info.icon);
        }
        else {
          GUI.Box(new Rect(5, 5, 70, 70), GUIContent.none);
        }
      }

      GUI.Label(new Rect(85, 10, scrollRect.width - 119, 20), info.title, achievementTitleStyle);
      // The title is always shown, but a secret description stays hidden as "????" until it is
      // earned.
      GUI.Label(new Rect(85, 35, scrollRect.width - 119, _buttonHeight - 40), hasAchieved || !info.secret ? info.description : "????");

      GUI.EndGroup();
    }

    // Restores the colour so the half alpha of the last locked row does not dim the close button.
    GUI.color = oldColor;

    GUI.EndScrollView();

    Rect closeButtonRect = new Rect(windowRect.width * 0.5f - 75, scrollRect.yMax + 5, 150, 28);
    // OnClosed fires only from this button, never from Close().
    if (GUI.Button(closeButtonRect, "Close")) {
      _isShowing = false;
      if (OnClosed != null) {
        OnClosed(this);
      }
    }

    GUI.EndGroup();
  }
}
