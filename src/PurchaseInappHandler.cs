/*
 * Sets up Google Play in-app billing through OpenIAB, buys one of five consumable products chosen
 * by price, and reports each success to a caller-supplied UnityEvent and to AppsFlyer. Start keeps
 * the first instance, subscribes to the OpenIAB events, maps the SKUs and calls InitBilling.
 * Purchase stores the callback and price, and purchaseSucceededEvent later consumes the purchase
 * and runs successpurchase. Most other events are only logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using OnePF;
using UnityEngine.Events;

public class PurchaseInappHandler : MonoBehaviour
{
    /// <summary>
    /// The first instance to run Start is kept; it persists across scenes.
    /// </summary>
    public static PurchaseInappHandler mInstance = null;
    float revenuesuccess;
    UnityEvent onSuccessEvent;
    /// <summary>
    /// Serializes purchase-success handling, so consuming and reporting a purchase run as one step.
    /// </summary>
    private object lockpurchase = new object ();    
    // Use this for initialization
    void Start()
    {
        if (mInstance) {
            // A destroyed duplicate still gets OnDisable, where removing handlers it never added
            // has no effect.
            Destroy (gameObject);
        } else {
            mInstance = this;
                        
            // Listen to all billing events
            OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
            OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
            OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
            OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
            OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
            OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
            OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;        
            OpenIABEventManager.restoreSucceededEvent += restoreTransactionSuccessEvent;        
            OpenIABEventManager.transactionRestoredEvent += transactionRestoredSuccessEvent;        
        

            // Each SKU maps to the same id on the Google store; mapping runs before InitBilling.
            OpenIAB.mapSku("fenvazo_age_099", OpenIAB_Android.STORE_GOOGLE, "fenvazo_age_099");
            OpenIAB.mapSku("fenvazo_age_299", OpenIAB_Android.STORE_GOOGLE, "fenvazo_age_299");
            OpenIAB.mapSku("fenvazo_age_499", OpenIAB_Android.STORE_GOOGLE, "fenvazo_age_499");
            OpenIAB.mapSku("fenvazo_age_999", OpenIAB_Android.STORE_GOOGLE, "fenvazo_age_999");
            OpenIAB.mapSku("fenvazo_age_2999", OpenIAB_Android.STORE_GOOGLE, "fenvazo_age_2999");
           

            InitBilling();
            DontDestroyOnLoad(gameObject);
        }
    }
    
    private void transactionRestoredSuccessEvent(string obj)
    {
        Debug.Log("transactionRestoredSuccessEvent " + obj);
    }
    
    private void restoreTransactionSuccessEvent()
    {
        Debug.Log("restoreTransactionSuccessEvent");
    }
    
    /// <summary>
    /// Removes exactly the handlers added in Start; any handler added there must also be removed
    /// here, or events keep reaching a disabled object.
    /// </summary>
    private void OnDisable()
    {
        OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;        
        OpenIABEventManager.restoreSucceededEvent -= restoreTransactionSuccessEvent;
        OpenIABEventManager.transactionRestoredEvent -= transactionRestoredSuccessEvent;
    }
    //**************************************
    //
    // All functions
    //
    //**************************************
    
    public void InitBilling()
    {
        // Key from Google Play Console for Application Licensing - Base64 encoded public key
        string GooglePlayKey = "YOUR_GOOGLE_PLAY_BASE64_PUBLIC_KEY";
        // Inventory is not queried at init, purchases are verified with the store key, and only
        // the Google store is offered.
        var options = new Options();

        //Sets the initial value for a hard timeout of a check inventory request. To disable the timeout specify 0.
        options.checkInventoryTimeoutMs = 20000;
        //Sets the initial value for a timeout of store(s) discovery operation.
        options.discoveryTimeoutMs = 10000;
        //Pass false to forbid billing to call queryInventory. Default is true.
        options.checkInventory = false;

        //Sets a general verification mode.
        options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
        //Set prefered store for the game. Also you can specify a number of stores for the game. Preffered store indicates that it 
        //will be displayed first in billing dialog on a device with any available store.
        options.prefferedStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
        options.availableStoreNames = new string[] {
            OpenIAB_Android.STORE_GOOGLE
        }; 
        //Sets public key for a specified store.
        options.storeKeys = new Dictionary<string, string> { { OpenIAB_Android.STORE_GOOGLE, GooglePlayKey } };
        options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
        
        OpenIAB.init(options);
    }

    // Trigger buy dialog button ID/name from inspector can be used here.
    public void Purchase(UnityEvent e, float buttonID)
    {
        // Each call replaces the stored callback, so only the latest caller is notified.
        onSuccessEvent = e;
        string productID = "fenvazo_age_099";
        // The price selects the SKU by exact float match; any other value falls back to the 0.99
        // product. For example, 4.99f buys fenvazo_age_499, while 1.5f buys fenvazo_age_099.
        if (buttonID == 2.99f)
        {
            productID = "fenvazo_age_299";
        }
        else if(buttonID == 4.99f)
        {
            productID = "fenvazo_age_499";
        }
           
        else if(buttonID == 9.99f)
        {
            productID = "fenvazo_age_999";
        }
        else if (buttonID == 29.99f)
        {
            productID = "fenvazo_age_2999";
        }
        // The reported revenue is the passed price even when it fell back to the default SKU, so
        // 1.5f reports 1.5.
        revenuesuccess = buttonID;
        OpenIAB.purchaseProduct(productID,string.Empty);
    }    
    /// <summary>
    /// Runs the caller's callback first, then sends an af_purchase event in USD with quantity 1 and
    /// the stored price as revenue.
    /// </summary>
    void successpurchase()
    {
        onSuccessEvent.Invoke();
        Dictionary<string, string> trackedEvent = new Dictionary<string, string> ();
        trackedEvent.Add ("af_currency", "USD");
        trackedEvent.Add ("af_revenue", revenuesuccess.ToString());
        trackedEvent.Add ("af_quantity", "1");
        AppsFlyer.trackRichEvent("af_purchase", trackedEvent);
    }
    private void billingSupportedEvent()
    {
        Debug.Log("billingSupportedEvent");
    }

    private void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
    }

    private void queryInventorySucceededEvent(Inventory inventory)
    {
        Debug.Log("queryInventorySucceededEvent: " + inventory);
    }

    private void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
    }

    private void purchaseSucceededEvent(Purchase purchase)
    {
        lock (lockpurchase) {
            // Every successful purchase is consumed right away, so each product can be bought
            // again.
            OpenIAB.consumeProduct (purchase);
            successpurchase ();
        }
    }

    /// <summary>
    /// On failure only a log is written; the stored callback is not run and remains until the next
    /// Purchase call.
    /// </summary>
    private void purchaseFailedEvent(int errorCode, string errorMessage)
    {
        Debug.Log("purchaseFailedEvent: " + errorMessage);
    }

    private void consumePurchaseSucceededEvent(Purchase purchase)
    {
        // The outcome of consuming a purchase is only logged; the success callback has already run
        // by then.
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
    }

    private void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }
}
