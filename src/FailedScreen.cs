/*
 * Failure screen that shows a message set by the caller and fades its element group in on Show and
 * out on Hide.
 */
using UnityEngine;

public class FailedScreen : GameScreen 
{
	[SerializeField]
	private GUIText _failedMessage = null;

	[SerializeField]
	private GUIElementsFader _elementsFader = null;

	public void SetMessage(string message)
	{
		_failedMessage.text = message;
	}
	#region Screen Handling

	public override void Show()
	{
		_elementsFader.DoFadeIn();
		base.Show();
	}

	public override void Hide()
	{
		_elementsFader.DoFadeOut();
		base.Hide();
	}
	#endregion
}
