// Stand-in for the SocialConnector share plug-in: nothing is posted; the post is reported on
// standard output, and nothing of the service is checked.
using UnityEngine;

public static class SocialConnector
{
	public enum ServiceType
	{
		Twitter
	}

	public static void PostMessage(ServiceType service, string text, string url, string imagePath)
	{
		Debug.Log("[SocialConnector] " + service + " post: " + text + " url: " + url + " image: " + imagePath);
	}
}
