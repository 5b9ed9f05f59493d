/*
 * Holds the catalogue of in-app purchases, built on first request by a loader and cached until
 * Reset clears it. The loader in use is HardcodedPurchaseLoader, which builds every entry in code.
 * JsonFilePurchaseLoader instead reads a JSON text resource with JsonUtility and skips entries
 * whose type does not parse. Both getters load on their own when the cache is empty, so either can
 * be called first.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

public static class PurchasesContainer
{
    /// <summary>
    /// This field alone decides where purchase data comes from; both loaders return a read-only
    /// list.
    /// </summary>
    private static readonly IPurchaseLoader CurrentPurchaseLoader = new HardcodedPurchaseLoader();

    /// <summary>
    /// Null means not yet loaded, or cleared by Reset.
    /// </summary>
    private static ReadOnlyCollection<Purchase> _purchases;

    public static ReadOnlyCollection<Purchase> GetPurchases()
    {
        if (_purchases == null)
            _purchases = CurrentPurchaseLoader.Load();
        return _purchases;
    }

    public static Purchase GetPurchase(PurchaseType purchaseType)
    {
        if (_purchases == null)
            _purchases = CurrentPurchaseLoader.Load();
        // Returns the first entry of the given type, or null when the catalogue has none.
        return _purchases.FirstOrDefault(purchase => purchaseType == purchase.Type);
    }

    public static void Reset()
    {
        // Only the cache is cleared; the loader stays and runs again on the next get call.
        _purchases = null;
    }

    #region Inner Types

    private interface IPurchaseLoader
    {
        ReadOnlyCollection<Purchase> Load();
    }

    private class JsonFilePurchaseLoader : IPurchaseLoader
    {
        /// <summary>
        /// Folder under a Resources directory, joined with the file name "purchases" for
        /// Resources.Load.
        /// </summary>
        private const string Folder = "model/purchases/";

        /// <summary>
        /// JsonUtility maps public fields by name, so these field names and types must match the
        /// JSON keys.
        /// </summary>
        [System.Serializable]
        private struct PurchaseJsonWrapper
        {
            public string type;
            public string spriteName;
            public string titleKey;
            public string descriptionKey;
            public string sku;
            public bool consumable;
            public int price;

            public PurchaseJsonWrapper(string type, string spriteName, string titleKey, string descriptionKey, string sku,
                                       bool consumable, int price)
            {
                this.type = type;
                this.spriteName = spriteName;
                this.titleKey = titleKey;
                this.descriptionKey = descriptionKey;
                this.sku = sku;
                this.consumable = consumable;
                this.price = price;
            }

            public Purchase GetProduct()
            {
                // Enum.Parse throws on an unknown or empty type name; GetProducts catches that and
                // drops the entry.
                return new Purchase((PurchaseType)System.Enum.Parse(typeof(PurchaseType), type), spriteName, titleKey, descriptionKey,
                    sku, consumable, price);
            }
        }

        [System.Serializable]
        private struct PurchaseJsonContainer
        {
            /// <summary>
            /// Receives the top-level "purchases" array of the JSON object.
            /// </summary>
            public PurchaseJsonWrapper[] purchases;

            public PurchaseJsonContainer(PurchaseJsonWrapper[] purchases)
            {
                this.purchases = purchases;
            }

            public ReadOnlyCollection<Purchase> GetProducts()
            {
                var items = new List<Purchase>();

                // A bad entry is skipped instead of failing the whole load, so the result can be
                // shorter than the array.
                foreach (var purchase in purchases)
                {
                    try
                    {
                        items.Add(purchase.GetProduct());
                    }
                    catch (System.Exception)
                    {
                    }
                }

                return items.AsReadOnly();
            }
        }


        ReadOnlyCollection<Purchase> IPurchaseLoader.Load()
        {
            // Resources.Load takes the path without a file extension and returns the asset as a
            // TextAsset for its text.
            var jsonFile = Resources.Load(Folder + "purchases") as TextAsset;
            return JsonUtility.FromJson<PurchaseJsonContainer>(jsonFile.text).GetProducts();
        }
    }

    private class HardcodedPurchaseLoader : IPurchaseLoader
    {
        /// <summary>
        /// Builds a fresh list on every call; the container caches the result, so this normally
        /// runs once per Reset.
        /// </summary>
        public ReadOnlyCollection<Purchase> Load()
        {
            var items = new List<Purchase>();

            // Arguments follow the same order as the JSON wrapper: type, sprite name, title key,
            // description key, sku, consumable flag and price. Only this pack, Vip and Prem are
            // marked non-consumable.
            items.Add(new Purchase(PurchaseType.BigHolidayPack, "product_name_18", "Purchase_big_holiday_pack_title",
                "Purchase_big_holiday_pack_description", "megamind.big_holiday_pack", false, 29.99f));
            items.Add(new Purchase(PurchaseType.MediumHolidayPack, "product_name_17", "Purchase_medium_holiday_pack_title",
                "Purchase_medium_holiday_pack_description", "megamind.medium_holiday_pack", true, 9.99f));
            items.Add(new Purchase(PurchaseType.SmallHolidayPack, "product_name_16", "Purchase_small_holiday_pack_title",
                "Purchase_small_holiday_pack_description", "megamind.small_holiday_pack", true, 3.99f));
            items.Add(new Purchase(PurchaseType.Vip, "product_name_13", "Purchase_vip_title",
                "Purchase_vip_description", "megamind.vip", false, 19.99f));
            items.Add(new Purchase(PurchaseType.Prem, "product_name_14", "Purchase_prem_title",
                "Purchase_prem_description", "megamind.prem", false, 9.99f));
            // Hint packs come in single, big, mixed and mega mixed tiers, priced 1.99, 4.99, 6.99
            // and 14.99.
            items.Add(new Purchase(PurchaseType.RandomLetterHintPack, "product_name_12",
                "Purchase_random_letter_hint_pack_title", "Purchase_random_letter_hint_pack_description",
                "megamind.random_letter_hint_pack", true, 1.99f));
            items.Add(new Purchase(PurchaseType.FirstAndLastHintPack, "product_name_11",
                "Purchase_first_and_last_hint_pack_title", "Purchase_first_and_last_hint_pack_description",
                "megamind.first_and_last_hint_pack", true, 1.99f));
            items.Add(new Purchase(PurchaseType.RemoveRedundantHintPack, "product_name_10",
                "Purchase_remove_redundant_hint_pack_title", "Purchase_remove_redundant_hint_pack_description",
                "megamind.remove_redundant_hint_pack", true, 1.99f));
            items.Add(new Purchase(PurchaseType.BigRandomLetterHintPack, "product_name_09",
                "Purchase_big_random_letter_hint_pack_title", "Purchase_big_random_letter_hint_pack_description",
                "megamind.big_random_letter_hint_pack", true, 4.99f));
            items.Add(new Purchase(PurchaseType.BigFirstAndLastHintPack, "product_name_08",
                "Purchase_big_first_and_last_hint_pack_title", "Purchase_big_first_and_last_hint_pack_description",
                "megamind.big_first_and_last_hint_pack", true, 4.99f));
            items.Add(new Purchase(PurchaseType.BigRemoveRedundantHintPack, "product_name_07",
                "Purchase_big_remove_redundant_hint_pack_title",
                "Purchase_big_remove_redundant_hint_pack_description", "megamind.big_remove_redundant_hint_pack", true,
                4.99f));
            items.Add(new Purchase(PurchaseType.MixedHintPack1, "product_name_06", "Purchase_mixed_hint_pack1_title",
                "Purchase_mixed_hint_pack1_description", "megamind.mixed_hint_pack1", true, 6.99f));
            items.Add(new Purchase(PurchaseType.MixedHintPack2, "product_name_05", "Purchase_mixed_hint_pack2_title",
                "Purchase_mixed_hint_pack2_description", "megamind.mixed_hint_pack2", true, 6.99f));
            items.Add(new Purchase(PurchaseType.MixedHintPack3, "product_name_04", "Purchase_mixed_hint_pack3_title",
                "Purchase_mixed_hint_pack3_description", "megamind.mixed_hint_pack3", true, 6.99f));
            items.Add(new Purchase(PurchaseType.MegaMixedHintPack1, "product_name_03",
                "Purchase_mega_mixed_hint_pack1_title", "Purchase_mega_mixed_hint_pack1_description", "megamind.mega_mixed_hint_pack1", true,
                14.99f));
            items.Add(new Purchase(PurchaseType.MegaMixedHintPack2, "product_name_02",
                "Purchase_mega_mixed_hint_pack2_title", "Purchase_mega_mixed_hint_pack2_description", "megamind.mega_mixed_hint_pack2", true,
                14.99f));
            items.Add(new Purchase(PurchaseType.MegaMixedHintPack3, "product_name_01",
                "Purchase_mega_mixed_hint_pack3_title", "Purchase_mega_mixed_hint_pack3_description", "megamind.mega_mixed_hint_pack3", true,
                14.99f));

            return items.AsReadOnly();
        }
    }

    #endregion
}
