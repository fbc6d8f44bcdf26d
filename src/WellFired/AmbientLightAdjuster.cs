using UnityEngine;

namespace WellFired
{
	/// <summary>
	/// Also runs in the editor, so colour changes show without entering play mode.
	/// </summary>
	[ExecuteInEditMode]
	public class AmbientLightAdjuster : MonoBehaviour
	{
		public Color ambientLightColor = Color.red;

		// Update is called once per frame
		void Update()
		{
			// This is written every frame, so any other code that sets ambientLight is
			// overwritten.
			RenderSettings.ambientLight = ambientLightColor;
		}
	}
}
