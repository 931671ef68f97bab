// Stand-in for the Adfurikun ad plug-in: no ads are fetched or shown; each call is reported on
// standard output. A reward video plays to its end at once and reports its progress to the
// object it was given, through SendMessage("MovieRewardCallback", ...), as the plug-in does.
using System.Collections;
using UnityEngine;

public class AdfurikunUtility : MonoBehaviour
{
	public void showBannerAd(int index)
	{
		Debug.Log("[Adfurikun] banner " + index + " shown");
	}

	public void hideBannerAd(int index)
	{
		Debug.Log("[Adfurikun] banner " + index + " hidden");
	}

	public void showIntersAd(GameObject callbackObject, int index)
	{
		Debug.Log("[Adfurikun] interstitial " + index + " shown");
	}
}

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	public enum ADF_MovieStatus
	{
		PrepareSuccess,
		StartPlaying,
		FinishedPlaying,
		FailedPlaying,
		AdClose
	}

	GameObject srcObject;

	public void setMovieRewardSrcObject(GameObject callbackObject)
	{
		srcObject = callbackObject;
	}

	public bool isPreparedMovieReward()
	{
		return true;
	}

	public void playMovieReward()
	{
		Debug.Log("[Adfurikun] reward video played to its end");
		Report(ADF_MovieStatus.StartPlaying);
		Report(ADF_MovieStatus.FinishedPlaying);
		Report(ADF_MovieStatus.AdClose);
	}

	void Report(ADF_MovieStatus status)
	{
		srcObject.SendMessage("MovieRewardCallback", new ArrayList { (int)status, "stand-in", "hint" });
	}
}
