// Stand-in of the Kongregate API (KongAPI): it is never ready, so it submits nothing.
using UnityEngine;

public static class KongAPI
{
	/// <summary>Never raised: the stand-in never connects.</summary>
	public static event SimpleCallback OnReady;

	public static bool isReady
	{
		get { return false; }
	}

	public static void SubmitStatistic(string name, int value)
	{
		Debug.Log("KongAPI: not ready, statistic " + name + " = " + value + " not submitted");
	}
}
