// Stand-in for the GoogleAnalytics plug-in: nothing is sent anywhere; each event hit is reported
// on standard output with its category and action.
using UnityEngine;

public enum GoogleAnalyticsHitType
{
	EVENT
}

public class GoogleAnalytics
{
	public static readonly GoogleAnalytics Client = new GoogleAnalytics();

	string category;
	string action;

	public void CreateHit(GoogleAnalyticsHitType hitType)
	{
		category = null;
		action = null;
	}

	public void SetEventCategory(string eventCategory)
	{
		category = eventCategory;
	}

	public void SetEventAction(string eventAction)
	{
		action = eventAction;
	}

	public void Send()
	{
		Debug.Log("[GoogleAnalytics] event " + category + " / " + action);
	}
}
