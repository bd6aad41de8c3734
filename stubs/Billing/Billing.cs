// Stand-in for the app store's billing: nothing is ever paid. Every purchase answers unpaid; only a
// test's own call may mark a product as owned.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Store
{
	private static HashSet<string> _owned = new HashSet<string>();

	public static bool IsOwned(string productId)
	{
		return _owned.Contains(productId);
	}

	public static void Purchase(string productId, Action<bool> paid)
	{
		Debug.Log("Store: purchase of " + productId + " not paid");
		paid(false);
	}

	/// <summary>
	/// For tests only.
	/// </summary>
	public static void SetOwnedForTest(string productId)
	{
		_owned.Add(productId);
	}
}
