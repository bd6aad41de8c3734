// Stand-in for the app store's billing: nothing is ever paid or owned; every purchase answers
// unpaid.
using System;
using UnityEngine;

public static class Store
{
	public static bool IsOwned(string productId)
	{
		return false;
	}

	public static void Purchase(string productId, Action<bool> paid)
	{
		Debug.Log("Store: purchase of " + productId + " not paid");
		paid(false);
	}
}
