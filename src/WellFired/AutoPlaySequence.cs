/*
 * Plays the sequence once after delay seconds of accumulated frame time. Start only logs when none
 * is assigned. If one is assigned later, it plays on a later frame.
 */
using UnityEngine;

namespace WellFired
{
	public class AutoPlaySequence : MonoBehaviour
	{
		public USSequencer           sequence;
		public float                 delay = 1;
		
		float        currentTime;
		bool        hasPlayed;
		
		void Start()
		{
			if(!sequence)
			{
				Debug.LogError("You have added an AutoPlaySequence, however you haven't assigned it a sequence", gameObject);
				return;
			}
		}
		
		void Update()
		{
			if(hasPlayed)   { return; }
			
			currentTime += Time.deltaTime;
			if(currentTime >= delay && sequence)
			{
				sequence.Play();
				hasPlayed = true;
			}
		}
	}
}
