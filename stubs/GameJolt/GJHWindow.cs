// Stand-in of the Game Jolt API helper: GJHWindow, a window of the helper; it logs what it shows and
// raises OnDismiss when it is dismissed.
using System.Collections.Generic;
using UnityEngine;

public class GJHWindow
{
	public event GJHWindowHandler OnDismiss;

	private readonly string _title;
	private bool _isShowing;

	internal GJHWindow(string title)
	{
		_title = title;
	}

	internal void Show(List<string> lines)
	{
		_isShowing = true;
		Debug.Log("[" + _title + "]" + (lines.Count == 0 ? " (empty)" : "\n" + string.Join("\n", lines.ToArray())));
	}

	/// <summary>Closes the window (also host side: the player closing it) and raises OnDismiss.</summary>
	public void Dismiss()
	{
		if(!_isShowing)
			return;
		_isShowing = false;
		Debug.Log("[" + _title + "] closed");
		if(OnDismiss != null)
			OnDismiss(this);
	}
}
