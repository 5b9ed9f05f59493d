using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Persistent singleton that buys store products through the billing plugin and grants what was
/// paid for.
/// </summary>
public class PurchaseController : MonoBehaviour
{
	/// <summary>
	/// Error text of the store, null or empty on success.
	/// </summary>
	public delegate void PurchaseHandler(string error);

	/// <summary>
	/// Hints granted per pack: RandomLetter, FirstAndLast, RemoveRedundant.
	/// </summary>
	private static readonly Dictionary<PurchaseType, int[]> HintPackCounts = new Dictionary<PurchaseType, int[]>
	{
		{ PurchaseType.RandomLetterHintPack,		new[] { 10, 0, 0 } },
		{ PurchaseType.FirstAndLastHintPack,		new[] { 0, 10, 0 } },
		{ PurchaseType.RemoveRedundantHintPack,		new[] { 0, 0, 10 } },
		{ PurchaseType.BigRandomLetterHintPack,		new[] { 30, 0, 0 } },
		{ PurchaseType.BigFirstAndLastHintPack,		new[] { 0, 30, 0 } },
		{ PurchaseType.BigRemoveRedundantHintPack,	new[] { 0, 0, 30 } },
		{ PurchaseType.MixedHintPack1,				new[] { 20, 10, 10 } },
		{ PurchaseType.MixedHintPack2,				new[] { 10, 20, 10 } },
		{ PurchaseType.MixedHintPack3,				new[] { 10, 10, 20 } },
		{ PurchaseType.MegaMixedHintPack1,			new[] { 50, 40, 30 } },
		{ PurchaseType.MegaMixedHintPack2,			new[] { 40, 50, 30 } },
		{ PurchaseType.MegaMixedHintPack3,			new[] { 40, 30, 50 } },
		{ PurchaseType.SmallHolidayPack,			new[] { 10, 10, 10 } },
		{ PurchaseType.MediumHolidayPack,			new[] { 30, 30, 30 } },
		{ PurchaseType.BigHolidayPack,				new[] { 100, 100, 100 } },
	};

	private static PurchaseController _instance;

	public static PurchaseController Instance => _instance;

	private void Awake()
	{
		// A duplicate arriving with a later scene destroys itself.
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	/// <summary>
	/// Buys the product by its SKU; only a paid purchase is granted.
	/// </summary>
	public void MakePurchase(Purchase purchase, PurchaseHandler handler)
	{
		NPBinding.Billing.BuyProduct(purchase.Sku, error =>
		{
			Debug.Log("[PurchaseController] MakePurchase: " + purchase.Type + "; error=" + error);
			if (string.IsNullOrEmpty(error))
			{
				Grant(purchase);
			}

			handler(error);
		});
	}

	/// <summary>
	/// Grants again every purchase the store restores.
	/// </summary>
	public void RestoreCompletedTransactions(PurchaseHandler handler)
	{
		NPBinding.Billing.RestoreCompletedTransactions((productIds, error) =>
		{
			Debug.Log("[PurchaseController] RestoreCompletedTransactions: " + productIds.Length + "; error=" + error);
			if (string.IsNullOrEmpty(error))
			{
				foreach (var purchase in PurchasesContainer.GetPurchases().Where(purchase => productIds.Contains(purchase.Sku)))
				{
					Grant(purchase);
				}
			}

			handler(error);
		});
	}

	private static void Grant(Purchase purchase)
	{
		switch (purchase.Type)
		{
			case PurchaseType.Prem:
				VipPremHelper.SetPremActive(true);
				break;
			case PurchaseType.Vip:
				VipPremHelper.SetVipActive(true);
				break;
			default:
				HintHelper.AddHintsCount(HintType.RandomLetter, HintPackCounts[purchase.Type][0]);
				HintHelper.AddHintsCount(HintType.FirstAndLast, HintPackCounts[purchase.Type][1]);
				HintHelper.AddHintsCount(HintType.RemoveRedundant, HintPackCounts[purchase.Type][2]);
				break;
		}
	}
}
