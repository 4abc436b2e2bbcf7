/*
 * Wraps Unity Purchasing for a single non-consumable remove-adverts product. InitializeIAP
 * registers the product and passes this object as the store listener. When the store answers,
 * OnInitialized keeps the controller and the product, and ProcessPurchase later sets the purchased
 * flag; both raise the static change event so subscribers can refresh their buttons and advert
 * state. Until initialization succeeds the product is null, so availability reads false and
 * purchase calls do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

// Implementing IStoreListener enables this class to receive messages from Unity Purchasing.
public class IAPManager : IStoreListener
{
    private static IAPManager instance;

    
    /// <summary>
    /// Subscriptions through the event are kept in the static _OnIAPChanged field.
    /// </summary>
    public delegate void OnIAPChanged();
    public event OnIAPChanged OnIAPChangeDetected
    {
        add
        {
            _OnIAPChanged += value;
        }
        remove
        {
            _OnIAPChanged -= value;
        }
    }



    IStoreController m_Controller;
    IAppleExtensions m_AppleExtensions;
    Product removeAdverts;
    /// <summary>
    /// Product id; OnInitialized and ProcessPurchase compare store ids against it.
    /// </summary>
    private static string IAPRemoveAdverts = "com.draladex.centerhit.removeadverts";

    /// <summary>
    /// Held in memory only, so it is false at each launch until ProcessPurchase runs; the scene's
    /// change handler copies it into the global settings.
    /// </summary>
    bool removeAdvertsPurchased = false;

    static OnIAPChanged _OnIAPChanged;

    private IAPManager()
    {
    }

    /// <summary>
    /// To create the instance
    /// </summary>
    public static IAPManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new IAPManager();
            }
            return instance;
        }
    }

    public bool IsIAPAvailable()
    {
        return (removeAdverts != null);
    }

    /// <summary>
    /// Builds a button label from the store title, cut to its first 15 characters and trimmed, then
    /// a space and the localized price. Before initialization it returns a fixed message.
    /// </summary>
    public string GetRemoveAdvertText()
    {
        if (removeAdverts == null) return "Not working";
        
        string tempstr;
        if (removeAdverts.metadata.localizedTitle.Length >= 15)
        {
            tempstr = removeAdverts.metadata.localizedTitle.Substring(0, 15).Trim();
        } else
        {
            tempstr = removeAdverts.metadata.localizedTitle.Trim();
        }

        return tempstr + " " + removeAdverts.metadata.localizedPriceString;
    }

    public void PurchaseRemoveAdverts()
    {
        if (removeAdverts != null)
        {
            m_Controller.InitiatePurchase(removeAdverts);
        }
    }

    public void RestoreRemoveAdverts()
    {
        // Restore runs only on the iPhone player. The callback just logs; the purchased flag is
        // set only in ProcessPurchase.
        if (removeAdverts != null && Application.platform == RuntimePlatform.IPhonePlayer)
        {
            m_AppleExtensions.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
    }

    public bool IsRemoveAdvertsPurchased()
    {
        return removeAdvertsPurchased;
    }

    public void InitializeIAP()
    {
        Debug.Log("Initializing Unity IAP - should be called once");

        StandardPurchasingModule standardPurchasingModule = StandardPurchasingModule.Instance();
        // In the macOS editor, the mock billing system takes the place of a real store.
        if(Application.platform == RuntimePlatform.OSXEditor)
        {
            standardPurchasingModule.useMockBillingSystem = true;
        }
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(standardPurchasingModule);
        builder.AddProduct(IAPRemoveAdverts, ProductType.NonConsumable);

        // Initialization is asynchronous: OnInitialized or OnInitializeFailed is called later with
        // the result.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Keeps the controller for purchases and the Apple extension for restores, and stores the
    /// product only if the store marks it available; every available product is logged. The event
    /// is raised whether or not the product was found, so listeners can disable the button.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_Controller = controller;
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();

        // Iterate through all our products to check which we can use
        foreach (var product in controller.products.all)
        {
            if(product.availableToPurchase)
            {
                if(product.definition.id == IAPRemoveAdverts)
                {
                    removeAdverts = product;
                }
                Debug.Log("IAP Available: " + string.Join(" - ",
                    new string[] {
                        product.metadata.localizedTitle,
                        product.metadata.localizedDescription,
                        product.metadata.isoCurrencyCode,
                        product.metadata.localizedPrice.ToString(),
                        product.metadata.localizedPriceString
                    }));
            }
        }
        if (_OnIAPChanged != null)
        {
            _OnIAPChanged();
        }
    }

    /// <summary>
    /// On failure nothing is stored, so the product stays null and the purchase button stays
    /// disabled.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", i.definition.storeSpecificId, p));
    }

    /// <summary>
    /// Only the remove-adverts id sets the flag. Returning Complete tells Unity Purchasing that the
    /// purchase is finished, for any product.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (String.Equals(e.purchasedProduct.definition.id, IAPRemoveAdverts, StringComparison.Ordinal))
        {
            Debug.Log("You just removed ads!!");
            removeAdvertsPurchased = true;
            if (_OnIAPChanged != null)
            {
                _OnIAPChanged();
            }
        }

        return PurchaseProcessingResult.Complete;
    }
}
