/*
 * Asks the billing plug-in for the owned purchases at start and keeps them in PurchasedProducts.
 * A bought bills pack is consumed, and a consumed pack adds its bills to BillAmount; the ad and
 * level packs are unlocked as Menu's Recover does and join the owned list. A failed purchase is
 * shown on the Menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class InAppPurchase : MonoBehaviour
{
	public string publicKey;	// the store's licence key for the app, set in the inspector
	public List<GooglePurchase> PurchasedProducts;

	Dictionary<string, int> billsPacks = new Dictionary<string, int>
	{
		{ "com.dramerix.quackyracesbills_500v2", 500 },
		{ "com.dramerix.quackyracesbills_1250v2", 1250 },
		{ "com.dramerix.quackyracesbills_2000v2", 2000 },
		{ "com.dramerix.quackyracesbills_3000v2", 3000 }
	};

	Dictionary<string, string> unlocks = new Dictionary<string, string>
	{
		{ "com.dramerix.quackyraces_adpackv2", "AdPack" },
		{ "com.dramerix.quackyraces_roadpackv2", "LevelPack1" },
		{ "com.dramerix.quackyraces_castlepackv2", "LevelPack2" }
	};

	void OnEnable()
	{
		GoogleIAB.inventoryReceived += InventoryReceived;
		GoogleIAB.purchaseSucceeded += PurchaseSucceeded;
		GoogleIAB.consumeSucceeded += ConsumeSucceeded;
		GoogleIAB.purchaseFailed += PurchaseFailed;
		GoogleIAB.consumeFailed += PurchaseFailed;
	}

	void OnDisable()
	{
		GoogleIAB.inventoryReceived -= InventoryReceived;
		GoogleIAB.purchaseSucceeded -= PurchaseSucceeded;
		GoogleIAB.consumeSucceeded -= ConsumeSucceeded;
		GoogleIAB.purchaseFailed -= PurchaseFailed;
		GoogleIAB.consumeFailed -= PurchaseFailed;
	}

	void Start()
	{
		GoogleIAB.init(publicKey);
		GoogleIAB.queryInventory(new List<string>(unlocks.Keys).ToArray());
	}

	void InventoryReceived(List<GooglePurchase> owned)
	{
		PurchasedProducts = owned;
	}

	void PurchaseSucceeded(GooglePurchase purchase)
	{
		if (billsPacks.ContainsKey(purchase.productId))
		{
			GoogleIAB.consumeProduct(purchase.productId);
		}
		else if (unlocks.ContainsKey(purchase.productId))
		{
			PlayerPrefs.SetInt(unlocks[purchase.productId], 1);
			PurchasedProducts.Add(purchase);
		}
	}

	void ConsumeSucceeded(GooglePurchase purchase)
	{
		PlayerPrefs.SetInt("BillAmount", PlayerPrefs.GetInt("BillAmount") + billsPacks[purchase.productId]);
	}

	void PurchaseFailed(string error)
	{
		Debug.Log(error);
		Camera.main.GetComponent<Menu>().ShowPurchaseFailed();
	}
}
