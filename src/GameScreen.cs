using UnityEngine;

/// <summary>
/// Stores visibly game information.
/// </summary>
public abstract class GameScreen : MonoBehaviour 
{
	#region Fields
	/// <summary>
	/// Tracks Show and Hide calls, not whether the object is active.
	/// </summary>
	private bool _isShowing = false;
	#endregion

	#region Properties

	/// <summary>
	/// Determines if the <see cref="GameScreen"/> is showing and active.
	/// </summary>
	/// <description>
	/// This will become true when you call Show, HOWEVER it will only become false once you Hide it.
	/// So if you still have fade in or something, you can override Hide and still have it true.
	/// This means should not check activeInHeirarchy!
	/// </description>
	/// <value><c>true</c> if is showing; otherwise, <c>false</c>.</value>
	public bool isShowing
	{
		get { return _isShowing; }
	}
	#endregion

	#region Screen Handling

	/// <summary>
	/// Handle behaviours for the showing screen call.
	/// </summary>
	public virtual void Show()
	{
		// Subclasses call this after starting their own fade in so the flag is set once showing
		// begins.
		_isShowing = true;
	}

	/// <summary>
	/// Handle behaviours for the hiding screen call.
	/// </summary>
	/// <description>
	/// You can handle fade out calls in here then Invoke a HideDelay with the delay.
	/// </description>
	public virtual void Hide()
	{
		// Subclasses can delay this until a fade out ends, so isShowing stays true meanwhile.
		_isShowing = false;
	}
	#endregion
}
