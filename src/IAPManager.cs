using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.Purchasing.Extension;

[System.Serializable]
public class IAPData
{
    public string 						Name;
	public ProductType					Type;
	public string						ID;
	public Sprite						itemImage;
	public string						Price;
	public string						OptionTag;
	
	[TextArea]
	public string 						Descript;
}
public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so shared by every IAPManager instance; OnDestroy clears them so IsInitialized is
    /// false again for the next one.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    
    public IAPData[] 					IAPs;
    public float 						OfferTimer;
    public IAPData						ItemSale;

    public GameObject					Preload;
    public bool 						Buying;

    public IAPpopup						Popup;

    /// <summary>
    /// Set in Awake so other scripts, such as IAPpage.OnEnable and IAPLoader.Start, can reach
    /// ZS.iap before this Start runs.
    /// </summary>
    void Awake()
    {
       ZS.iap = this;
    }
    void Start()
    {
        ZS.iap = this;
        
        // Begin to configure our connection to Purchasing
        InitializePurchasing();
		
    }

    void OnDestroy()
    {
        ZS.iap = null;
        // The store keeps calling the listener it was initialized with, so the next menu's manager
        // initializes again with itself.
        m_StoreController = null;
        m_StoreExtensionProvider = null;
    }


    public void InitializePurchasing() 
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            Debug.Log("IAP Already IsInitialized");
			// Prices are matched to IAPs by position, not by product ID, so IAPs must be in the
			// same order as the store's product list.
			int num = 0;
			foreach(var item in m_StoreController.products.all)
			{
				Debug.Log(item.metadata.localizedTitle+" : "+item.metadata.localizedPriceString);
				// Empty or "0" prices keep the value already set on the IAPData entry.
				if(item.metadata.localizedPriceString != string.Empty && item.metadata.localizedPriceString != "0")
				{
					IAPs[num].Price = item.metadata.localizedPriceString;
				}	
				num++;	
			}

            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        
        for(int i=0;i<IAPs.Length;i++)
        {
            Debug.Log("Add product < " + IAPs[i].ID);
            // Each IAPs ID is registered with its ProductType; only these IDs can later be found
            // by WithID.
            builder.AddProduct(IAPs[i].ID, IAPs[i].Type);

        }

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void Buy(string id)
    {
		// Buying blocks a second purchase request while one is in progress; it is cleared by
		// ProcessPurchase, OnPurchaseFailed, OnInitializeFailed or Cancel.
		if(!Buying)
		{
			BuyProductID(id);
		}
        
    }

    /// <summary>
    /// Lets the player dismiss the loading overlay and unlock Buy without waiting for a store
    /// callback.
    /// </summary>
    public void Cancel()
    {
        Buying = false;
        Preload.SetActive(false);
    }

    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // The flag and overlay are set before the lookup, so they are on even when the product
            // is not found or not available.
            Buying = true;
            Preload.SetActive(true);
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // Without a connection no store callback will arrive, so the lock and overlay are
            // released here.
            Buying = false;
            Preload.SetActive(false);
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

   
    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("IAP OnInitialized");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);

        // Releases the purchase lock, since no purchase callback will follow a failed
        // initialization.
        Buying = false;
        Preload.SetActive(false);
    }


    /// <summary>
    /// Each known product ID grants a fixed amount of money, shows it as action text and in the
    /// popup.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        Buying = false;
        Preload.SetActive(false);

        if(Popup != null)
        {
            Popup.gameObject.SetActive(true);
        }
        
        // IDs are compared ordinally, so case must match the store IDs exactly; an ID not listed
        // here grants nothing.
        if (String.Equals(args.purchasedProduct.definition.id, "iap1", StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            ZS.gameData.AddMoney(20000);
            ZS.gameData.ActionText.AddActionText("Money + "+ 20000);
            
            if(Popup)
            {
                // "C0" formats as the current culture's currency with no decimals, e.g. "$20,000"
                // in en-US.
                Popup.Show("+ "+20000.ToString("C0"));
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, "iap2", StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            ZS.gameData.AddMoney(62000);
            ZS.gameData.ActionText.AddActionText("Money + "+ 62000);
            if(Popup)
            {
                Popup.Show("+ "+62000.ToString("C0"));
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, "iap3", StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            ZS.gameData.AddMoney(126000);
            ZS.gameData.ActionText.AddActionText("Money + "+ 126000);
            if(Popup)
            {
                Popup.Show("+ "+126000.ToString("C0"));
            }
        }
        else if (String.Equals(args.purchasedProduct.definition.id, "iap4", StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            ZS.gameData.AddMoney(300000);
            ZS.gameData.ActionText.AddActionText("Money + "+ 300000);
            if(Popup)
            {
                Popup.Show("+ "+300000.ToString("C0"));
            }
        }

        // Complete tells the store the purchase is fully handled, so it is not delivered again
        // through ProcessPurchase.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Buying = false;
        Preload.SetActive(false);
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
