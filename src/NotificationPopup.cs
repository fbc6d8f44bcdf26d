using UnityEngine;

/// <summary>
/// A popup with a title, a description and an optional icon, shown at a corner or edge of the
/// screen by NotificationsManager.
/// </summary>
public class NotificationPopup
{
	private const float Width = 300f;
	private const float Height = 80f;
	private const float Margin = 10f;

	/// <summary>
	/// Seconds the popup stays on screen.
	/// </summary>
	public float duration = 4f;
	public Texture2D icon;

	private readonly string _title;
	private readonly string _description;
	private readonly NotificationAnchor _anchor;

	public NotificationPopup(string title, string description, NotificationAnchor anchor)
	{
		_title = title;
		_description = description;
		_anchor = anchor;
	}

	public void Draw()
	{
		float x;
		switch (_anchor)
		{
			case NotificationAnchor.TopLeft: case NotificationAnchor.BottomLeft: x = Margin; break;
			case NotificationAnchor.TopRight: case NotificationAnchor.BottomRight: x = Screen.width - Width - Margin; break;
			default: x = (Screen.width - Width) * 0.5f; break;
		}
		bool top = _anchor == NotificationAnchor.TopLeft || _anchor == NotificationAnchor.TopCenter || _anchor == NotificationAnchor.TopRight;
		Rect rect = new Rect(x, top ? Margin : Screen.height - Height - Margin, Width, Height);

		GUI.Box(rect, GUIContent.none);
		float textX = rect.x + 10f;
		if (icon)
		{
			GUI.DrawTexture(new Rect(rect.x + 8f, rect.y + 8f, Height - 16f, Height - 16f), icon);
			textX += Height - 10f;
		}
		GUI.Label(new Rect(textX, rect.y + 10f, rect.xMax - textX - 10f, 20f), _title);
		GUI.Label(new Rect(textX, rect.y + 35f, rect.xMax - textX - 10f, Height - 45f), _description);
	}
}
