/*
 * Stand-in for the Google billing plug-in. It answers unpaid, a frame later as the store would:
 * the inventory comes back with no purchases and every purchase or consume fails. Test code alone
 * may set paid, and then a purchase succeeds, is owned until it is consumed, and shows up in the
 * inventory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
}

// Hands the store's answers to the game on the next frame.
public class GoogleIABManager : MonoBehaviour
{
	static GoogleIABManager manager;
	static Queue<Action> answers = new Queue<Action>();

	internal static void Answer(Action answer)
	{
		if (!manager) manager = new GameObject("GoogleIABManager").AddComponent<GoogleIABManager>();
		answers.Enqueue(answer);
	}

	void Update()
	{
		while (answers.Count > 0) answers.Dequeue()();
	}
}

public static class GoogleIAB
{
	public static bool paid;
	public static event Action<List<GooglePurchase>> inventoryReceived;
	public static event Action<GooglePurchase> purchaseSucceeded;
	public static event Action<GooglePurchase> consumeSucceeded;
	public static event Action<string> purchaseFailed;
	public static event Action<string> consumeFailed;

	static List<GooglePurchase> owned = new List<GooglePurchase>();

	public static void init(string publicKey)
	{
		Debug.Log("Billing: init");
	}

	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> found = new List<GooglePurchase>();
		if (paid)
			found.AddRange(owned.FindAll(p => Array.IndexOf(skus, p.productId) >= 0));
		GoogleIABManager.Answer(() => { if (inventoryReceived != null) inventoryReceived(found); });
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("Billing: purchase " + sku);
		if (!paid)
		{
			GoogleIABManager.Answer(() => { if (purchaseFailed != null) purchaseFailed("Billing: purchase refused, not paid"); });
			return;
		}
		GooglePurchase p = new GooglePurchase { productId = sku };
		owned.Add(p);
		GoogleIABManager.Answer(() => { if (purchaseSucceeded != null) purchaseSucceeded(p); });
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase p = owned.Find(o => o.productId == sku);
		if (!paid || p == null)
		{
			GoogleIABManager.Answer(() => { if (consumeFailed != null) consumeFailed("Billing: nothing to consume for " + sku); });
			return;
		}
		owned.Remove(p);
		GoogleIABManager.Answer(() => { if (consumeSucceeded != null) consumeSucceeded(p); });
	}
}
