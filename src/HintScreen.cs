/*
 * Holds a serialized hint fader reference and defines no behaviour.
 */
using UnityEngine;

public class HintScreen : MonoBehaviour
{
	#region Fields
	[SerializeField]
	private GUIElementsFader _moveHints = null;
	#endregion
}
