using UnityEngine;
using WellFired;

/// <summary>
/// Changes game to the Halloween style effects (spooky atmos, fog, etc)
/// </summary>
[USequencerEvent("TVOThief/Halloween"), USequencerFriendlyName("Halloween")]
public class HalloweenUSEvent : USEventBase
{
	//------------------------------------
	// Enums
	//------------------------------------
	public enum State
	{
		Ominous,
		Spooky
	}

	//------------------------------------
	// Public Values
	//------------------------------------
	public State state;
	public HalloweenController controller;
	
	//--------------------------------------
	// Event Function
	//--------------------------------------
	public override void FireEvent()
	{
		//-- Don't run if app is not running!
		if (!Application.isPlaying)
		{
			return;
		}

		// With no controller set the event does nothing.
		if (controller)
		{
			switch (state)
			{
			case State.Ominous:
				controller.DoOminous();
				break;

			case State.Spooky:
				//-- Spooky!
				controller.DoSpooky();
				break;
			}
		}
	}
	
	//---------------------------------------
	// Process Regardless
	//---------------------------------------
	public override void ProcessEvent(float runningTime)
	{
	}
} //-- class HalloweenUSEvent --
