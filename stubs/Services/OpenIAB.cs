// Stands in for the OpenIAB billing plugin (OnePF): the store answers unpaid; only a test's SucceedNextPurchase call lets one purchase through.
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable CS0067 // the handler subscribes to every event; the stand-in raises only some

namespace OnePF
{
    public enum OptionsVerifyMode { VERIFY_EVERYTHING }

    public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

    public class Options
    {
        public int checkInventoryTimeoutMs;
        public int discoveryTimeoutMs;
        public bool checkInventory;
        public OptionsVerifyMode verifyMode;
        public string[] prefferedStoreNames;
        public string[] availableStoreNames;
        public Dictionary<string, string> storeKeys;
        public SearchStrategy storeSearchStrategy;
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public class Inventory
    {
    }

    public class Purchase
    {
        public string Sku;

        public override string ToString() => "Purchase " + Sku;
    }

    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;
        public static event Action restoreSucceededEvent;
        public static event Action<string> transactionRestoredEvent;

        internal static void BillingSupported() => billingSupportedEvent?.Invoke();
        internal static void PurchaseSucceeded(Purchase p) => purchaseSucceededEvent?.Invoke(p);
        internal static void PurchaseFailed(int code, string message) => purchaseFailedEvent?.Invoke(code, message);
        internal static void ConsumeSucceeded(Purchase p) => consumePurchaseSucceededEvent?.Invoke(p);
    }

    public static class OpenIAB
    {
        static bool succeedNext;

        // For tests only: the next purchaseProduct succeeds.
        public static void SucceedNextPurchase() => succeedNext = true;

        public static void init(Options options)
        {
            // The options are ignored here: billing is always reported as supported at once, with
            // no store discovery or inventory check.
            Debug.Log("OpenIAB.init");
            OpenIABEventManager.BillingSupported();
        }

        /// <summary>
        /// Does nothing here. OpenIAB maps the SKU to that store's own SKU.
        /// </summary>
        public static void mapSku(string sku, string storeName, string storeSku)
        {
        }

        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            if (succeedNext)
            {
                succeedNext = false;
                OpenIABEventManager.PurchaseSucceeded(new Purchase { Sku = sku });
            }
            else
                OpenIABEventManager.PurchaseFailed(6, "Payment not made: no store here (" + sku + ")");
        }

        /// <summary>
        /// Always reports success at once, without asking any store.
        /// </summary>
        public static void consumeProduct(Purchase purchase) => OpenIABEventManager.ConsumeSucceeded(purchase);
    }
}
