// Stand-in for the billing service of the VoxelBusters native plugins (NPBinding.Billing): a store that
// answers every purchase unpaid and has no purchase to restore. Only a test's own call may make it pay.
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins
{
    public class Billing
    {
        public delegate void PurchaseCompletedHandler(string error);

        public delegate void RestoreCompletedHandler(string[] productIds, string error);

        // Set only by tests; the host never sets it, so the game never gets a paid purchase.
        public static bool PaysForTests;

        // Answers at once: null error when paid, else why not.
        public void BuyProduct(string productId, PurchaseCompletedHandler onCompleted) =>
            onCompleted(PaysForTests ? null : "The store is not available: " + productId + " was not paid.");

        public void RestoreCompletedTransactions(RestoreCompletedHandler onCompleted) => onCompleted(new string[0], null);
    }
}

public static partial class NPBinding
{
    public static Billing Billing { get; } = new Billing();
}
