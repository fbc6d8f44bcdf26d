using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows queued popups one after another, each for its duration, in the skin set here.
/// </summary>
public static class NotificationsManager
{
	private static readonly Queue<NotificationPopup> _queue = new Queue<NotificationPopup>();
	private static NotificationPopup _current;
	private static float _shownAt;
	private static GameObject _host;

	public static GUISkin skin { get; set; }

	public static void Queue(NotificationPopup popup)
	{
		if (!_host)
		{
			// The popups are drawn by an object of their own that outlasts level loads; one left
			// from before is gone, with its popups.
			_queue.Clear();
			_current = null;
			_host = new GameObject("_NotificationsManager");
			_host.AddComponent<Presenter>();
			Object.DontDestroyOnLoad(_host);
		}
		_queue.Enqueue(popup);
	}

	private sealed class Presenter : MonoBehaviour
	{
		private void Update()
		{
			if (_current != null && Time.time - _shownAt >= _current.duration)
				_current = null;
			if (_current == null && _queue.Count > 0)
			{
				_current = _queue.Dequeue();
				_shownAt = Time.time;
			}
		}

		private void OnGUI()
		{
			if (_current == null)
				return;
			if (skin)
				GUI.skin = skin;
			_current.Draw();
		}
	}
}
