// Stand-in for the ad network's SDK: no ads are served; it only remembers that its sandbox (test
// mode) was asked for.
using UnityEngine;

public static class AdNetwork
{
	public static bool sandbox;

	public static void EnableSandbox()
	{
		sandbox = true;
		Debug.Log("Ads: sandbox enabled");
	}
}
