/*
 * Buys through a PurchaseController component on a fresh GameObject. It checks that an unpaid
 * purchase or restore grants nothing, and that with Billing.PaysForTests each bought item adds its
 * grant. Errors come back through the callbacks passed to each call.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

public class PurchaseTests : TestBase
{
	private readonly PurchaseController _controller;

	// Made as CommonScene.Awake makes it, after the base has reset the engine.
	public PurchaseTests()
	{
		_controller = (PurchaseController)new GameObject("purchase_object").AddComponent(typeof(PurchaseController));
	}

	[Fact]
	public void UnpaidPurchaseGrantsNothing()
	{
		string error = null;
		_controller.MakePurchase(PurchasesContainer.GetPurchase(PurchaseType.Prem), e => error = e);
		// The restore's error is appended, so the check below passes if either call reports one.
		_controller.RestoreCompletedTransactions(e => error += e);

		Assert.False(string.IsNullOrEmpty(error));
		Assert.False(VipPremHelper.IsPremActive());
		ProgressTests.AssertHints(0, 0, 0);
	}

	[Fact]
	public void PaidPurchasesAreGranted()
	{
		Billing.PaysForTests = true;
		string errors = string.Empty;
		foreach (var type in new[] { PurchaseType.Prem, PurchaseType.Vip, PurchaseType.MixedHintPack1 })
			_controller.MakePurchase(PurchasesContainer.GetPurchase(type), e => errors += e);

		Assert.Equal(string.Empty, errors);
		Assert.True(VipPremHelper.IsPremActive() && VipPremHelper.IsVipActive());
		// Premium gives 30/20/40, VIP 10/10/30 and the first mixed hint pack 20/10/10, summed per
		// hint type.
		ProgressTests.AssertHints(30 + 10 + 20, 20 + 10 + 10, 40 + 30 + 10);
	}
}
