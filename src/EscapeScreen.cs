/*
 * Fills the escape result screen from a finished run. SetResult turns loot, checklist progress,
 * house state and escape time into the rating, loot and time texts, submits a leaderboard time and
 * awards achievements. It also records whether the run set a new best time. TextSequencer_OnNext
 * reads that flag when the sequencer reaches the text with id 1, so SetResult must run before Show
 * starts the sequence.
 */
using UnityEngine;

public class EscapeScreen : GameScreen 
{
	#region Fields
	[SerializeField]
	private GUIText _lootResultText = null;
	[SerializeField]
	private GUIText _escapeTimeText = null;
	[SerializeField]
	private GUIText _ratingText = null;

	[SerializeField]
	private GUIText _bestTimeText = null;
	[SerializeField]
	private GUIText _newBestText = null;

	[SerializeField]
	private GUITexture _preorderTexture = null;

	[SerializeField]
	private GUITextSequencer _textSequencer;

	private bool _isBestTime = false;
	#endregion

	#region MonoBehaviour
	private void Awake()
	{
		// The best-time texts and the preorder texture start hidden; TextSequencer_OnNext fades
		// the best-time texts in later.
		_textSequencer.OnNext += TextSequencer_OnNext;
		//Hide.
		_bestTimeText.enabled = false;
		_newBestText.enabled = false;
		_preorderTexture.enabled = false;
	}
	#endregion

	private void TextSequencer_OnNext(GUITextSequencer sequencer, GUITextSequencer.Text text)
	{
		if(text.id == 1) //Time.
		{
			// On a new best, the best-time string is written but only the new-best label is faded
			// in; otherwise that label stays disabled.
			if(Leaderboard.hasLeaderboard && _isBestTime)
			{
				string bestTimeString = Leaderboard.GetBestTimeString(Leaderboard.bestTimeInSeconds);
				_bestTimeText.text = string.Format("Best Time: {0}", bestTimeString);
				StartCoroutine(_textSequencer.HandleGUIFade(_newBestText, 1.0f, 1.0f));
			}
			else
			{
				_newBestText.enabled = false;
			}
		}

		//Only show if we are not the best time.
		if(text.id == 1 && Leaderboard.hasLeaderboard && !_isBestTime && Leaderboard.bestTimeInSeconds != float.MaxValue)
		{
			// Reached only when the run is not a new best and the stored best is not
			// float.MaxValue, so a stored float.MaxValue leaves the best-time text hidden.
			string bestTimeString = Leaderboard.GetBestTimeString(Leaderboard.bestTimeInSeconds);
			_bestTimeText.text = string.Format("Best Time: {0}", bestTimeString);
			StartCoroutine(_textSequencer.HandleGUIFade(_bestTimeText, 1.0f, 1.0f));
		}
	}

	/// <summary>
	/// Sets the result screen UI with data.
	/// </summary>
	public void SetResult(ThiefController thief, float time)
	{
		string moneyStr = "with $";
		float stolen = 0;

		// Only positive totals are added, so a negative stolen-item or money total adds nothing to
		// the loot figure.
		if(thief.totalStolenCost > 0)
			stolen += thief.totalStolenCost;
		if(thief.totalMoneyStolen > 0)
			stolen += thief.totalMoneyStolen;			

		//Determine if we got over 90% of the money.
		bool moneyMax = thief.moneyCount >= Mathf.FloorToInt(House.Instance.moneyCount * 0.9f);

		// The moneyMax threshold above rounds down: with 15 money in the house, 0.9 × 15 = 13.5
		// floors to 13, so collecting 13 counts.
		int itemsFound = thief.checklist.totalItems - thief.checklist.itemsRemaining;
		bool veryOrganized = false;

		bool foundAll = itemsFound == thief.checklist.totalItems;

		// Zero loot wins over any item count. The item ranges are tested before foundAll, so a
		// checklist of five or fewer items that is fully found gets a range rating instead; 5 of 5
		// gives Everyday Thief.
		if(stolen == 0)
		{
			_ratingText.text = "Newbie Intruder";
		}
		else if(itemsFound == 0)
		{
			if(moneyMax)
			{
				_ratingText.text = "Greedy Thief";
			}
			else
			{
				_ratingText.text = "Newbie Thief";
			}
		}
		else if(itemsFound >= 1 && itemsFound <= 3)
		{
			if(moneyMax)
			{
				_ratingText.text = "Greedy Thief";
			}
			else
			{
				_ratingText.text = "Unorganized Thief";
			}
		}
		else if(itemsFound >= 4 && itemsFound <= 5)
		{
			_ratingText.text = "Everyday Thief";
		}
		else if(itemsFound >= 6 && itemsFound < thief.checklist.totalItems)
		{
			_ratingText.text = "Organized Thief";
		}
		else if(foundAll)
		{
			// Very Organized Thief, the only case that sets veryOrganized, needs the owner away
			// and the alarm disabled.
			if(!House.Instance.isOwnerHome)
			{
				if(House.Instance.isAlarmDisabled)
				{
					_ratingText.text = "Very Organized Thief";
					veryOrganized = true;
				}
				else
				{
					_ratingText.text = "Professional Thief";
				}
			}
			else
			{
				if(House.Instance.isAlarmDisabled)
				{
					_ratingText.text = "Master Thief";
				}
				else
				{
					_ratingText.text = "Professional Thief";
				}
			}
		}


		_lootResultText.text = moneyStr + string.Format("{0} of loot", (int)stolen);
		// Both parts are floored: 125.7 seconds gives 2 minutes and 5 seconds.
		int minutes = Mathf.FloorToInt(time / 60.0f);
		int seconds = Mathf.FloorToInt(time % 60.0f);

		_escapeTimeText.text = string.Format("{0} minutes {1} seconds", minutes, seconds);

		// Reset on every call so an earlier run's result cannot reach the text sequence;
		// IsBestTime is asked before SubmitTime records the time.
		_isBestTime = false;

		//We can only submit a time if the thief has successfully found all items.
		//This achievement does not need to happen in Leaderboard.
		if(foundAll && Leaderboard.hasLeaderboard && Leaderboard.IsBestTime(time))
		{
        	_isBestTime = true;
			Leaderboard.SubmitTime(time);
		}		

		//Mark the achievements.
		if(itemsFound > 0)
			Achievements.EscapeSuccessfully();
		if(stolen >= 40000 && !Achievements.HasAchieved(Achievements.Identity.LOOT))
			Achievements.DoAchieve(Achievements.Identity.LOOT);
		// Uses the floored display time, so 103.9 seconds shows as 1 minute 43 seconds and still
		// qualifies; SevenMinuteThrill is only checked when this speed branch is not taken.
		if(foundAll && minutes * 60 + seconds <= 103)
		{
			if(!Achievements.HasAchieved(Achievements.Identity.SpeedThief))
				Achievements.DoAchieve(Achievements.Identity.SpeedThief);
		}
		else if(minutes >= 7 && !Achievements.HasAchieved(Achievements.Identity.SevenMinuteThrill))
		{
			Achievements.DoAchieve(Achievements.Identity.SevenMinuteThrill);
		}
		if(veryOrganized && !Achievements.HasAchieved(Achievements.Identity.VeryOrganized))
			Achievements.DoAchieve(Achievements.Identity.VeryOrganized);
	}

	[ContextMenu("Show")]
	public override void Show()
	{
		// The preorder link fades in with an argument of 3 only if the texture is assigned and
		// carries a LinkButton; base.Show then marks the screen as showing.
		_textSequencer.Play();
		if(_preorderTexture)
		{
			var linkButton = _preorderTexture.GetComponent<LinkButton>();
			if(linkButton)
				linkButton.FadeIn(3);
		}
		
		base.Show();
	}

	[ContextMenu("Hide")]
	public override void Hide()
	{
		base.Hide();
	}
}
