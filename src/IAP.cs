using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System;

/// <summary>
/// Sells the products in productIds. priceText[j] is matched to productIds[j] by index.
/// </summary>
public class IAP : MonoBehaviour, IStoreListener {

    public GameObject initializerGUI;
    public GameObject purchaseSuccessGUI;
    private IStoreController m_StoreController;          // The Unity Purchasing system.
    private IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    public Text purchaseInfo;
    public List<string> productIds = new List<string>();
    public List<Text> priceText = new List<Text>();

    //purchased id
    public string IAPID;

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing() 
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Stays visible until OnInitialized hides it. OnInitializeFailed leaves it as it is.
        initializerGUI.SetActive(true);

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        
        // Add a product to sell / restore by way of its identifier.
        for (int i = productIds.Count, j = 0; j < i; j++)
        {
            // Every id is registered as NonConsumable, including the roll and coin packs.
            builder.AddProduct(productIds[j], ProductType.NonConsumable);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// productNum must be a valid index. IAPID is kept so ProcessPurchase only grants the purchase
    /// started here.
    /// </summary>
    public void BuyProduct(int productNum)
    {
        IAPID = productIds[productNum];
        BuyProductID(IAPID);
    }

    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        try
        {
            // If purchasing is not initialized yet, the call does nothing and logs nothing.
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... stop restoring.
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        initializerGUI.SetActive(false);

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // priceText must not be longer than productIds. Every id must also exist in the store,
        // otherwise WithID returns null and reading its metadata throws.
        for (int i = priceText.Count, j = 0; j < i; j++)
        {
            priceText[j].text = m_StoreController.products.WithID(productIds[j]).metadata.localizedPriceString;
        }
    }


    /// <summary>
    /// initializerGUI stays active after a failure, and no references are set.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded.
    }


    /// <summary>
    /// Only a purchase whose id equals the last IAPID is granted. Any other purchase, such as a
    /// restored one, is still marked Complete without a reward.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, IAPID, StringComparison.Ordinal))
        {
            //found in the Inspector variable
            if (IAPID == productIds[0])
            {
                //add 10 rolls
                GameManager.instance.AddRoll(10);
                purchaseInfo.text = "Unlocked 10 rolls";
            }

            if (IAPID == productIds[1])
            {
                //add 25 rolls
                GameManager.instance.AddRoll(25);
                purchaseInfo.text = "Unlocked 25 rolls";
            }

            if (IAPID == productIds[2])
            {
                //add 50 rolls
                GameManager.instance.AddRoll(50);
                purchaseInfo.text = "Unlocked 50 rolls";
            }

            if (IAPID == productIds[3])
            {
                //add 2,000 coins
                GameManager.instance.AddCoin(2000, false);
                purchaseInfo.text = "Add 2,000 coins";
            }

            if (IAPID == productIds[4])
            {
                //add 5,000 coins
                GameManager.instance.AddCoin(5000, false);
                purchaseInfo.text = "Add 5,000 coins";
            }

            if (IAPID == productIds[5])
            {
                //add 10,000 coins
                GameManager.instance.AddCoin(10000, false);
                purchaseInfo.text = "Add 10,000 coins";
            }

            if (IAPID == productIds[6])
            {
                //unlock everything in the store
                GameManager.instance.IAPUnlockAll();
                purchaseInfo.text = "Unlock everything in the store";
            }

            // The game is saved right after granting, so the reward persists.
            purchaseSuccessGUI.SetActive(true);
            GameManager.instance.SaveGame();
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed.
    }
}
