/*
 * Wraps Unity IAP for the game. A single persistent instance registers every product listed in the
 * IAP config as a consumable with its Apple and Google store IDs, then starts store
 * initialization. It forwards each purchase outcome to subscribers of OnPurchaseResult as a
 * success flag plus the product ID. The store controller and extension provider are static and set
 * only in OnInitialized, so purchases and restores are refused until that callback has run.
 * BuyProductID reports local failures at once through the same event, while successes arrive later
 * through ProcessPurchase.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{
    public class IAPHandler : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Static, so they are shared by every handler and outlive a duplicate destroyed in Start;
        /// both stay null until the store calls OnInitialized, and IsInitialized checks exactly
        /// these two.
        /// </summary>
        static IStoreController m_StoreController;
        static IExtensionProvider m_StoreExtensionProvider;

        private static IAPHandler instance;

        /// <summary>
        /// Raised with false and the product ID on any local or store-side failure, and with true
        /// from ProcessPurchase; every product shares this event, so listeners must compare the ID
        /// themselves.
        /// </summary>
        public Action<bool, string> OnPurchaseResult;

        /// <summary>
        /// Keeps a second Apple restore from starting while one is pending; set before
        /// RestoreTransactions and cleared only in its callback.
        /// </summary>
        bool isRestoring = false;

        public static IAPHandler I
        {
            get
            {
                return instance;
            }
        }

        void Start()
        {
            // A handler already exists, for example one kept across scene loads by
            // DontDestroyOnLoad, so this copy removes its whole GameObject and registers nothing.
            if(instance != null)
            {
                Destroy(this.gameObject);
                return;
            }

            instance = this;

            DontDestroyOnLoad(this.gameObject);

            // Skips initialization when the static controller from an earlier handler is already
            // present.
            if (m_StoreController == null)
            {
                InitializePurchasing();
            }
        }
        
        bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }
        
        public void InitializePurchasing() 
        {
            if (IsInitialized())
            {
                return;
            }

            // Each top-level IAP config entry is keyed by the product ID used in code and holds
            // the per-store IDs; an entry x with apple_id A and google_id G maps x to A on the App
            // Store and to G on Google Play.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            Dbase config = ConfigManager.I.GetConfig("IAP");

            foreach (var keyValuePair in config)
            {
                string productID = keyValuePair.Key;
                Dbase facingConfig = keyValuePair.Value as Dbase;

                string appleID = facingConfig.QueryString("apple_id");
                string googleID = facingConfig.QueryString("google_id");

                // Every product is registered as Consumable, whatever its config entry holds.
                builder.AddProduct(productID, ProductType.Consumable, new IDs
                {
                    {appleID, AppleAppStore.Name},
                    {googleID, GooglePlay.Name}
                });
            }

            // Initialization is asynchronous; the store answers through OnInitialized or
            // OnInitializeFailed on this object.
            UnityPurchasing.Initialize(this, builder);
        }


        /// <summary>
        /// Any failure detected here, including an exception, is reported at once as
        /// OnPurchaseResult(false, productId); the outcome of a started purchase arrives later via
        /// ProcessPurchase or OnPurchaseFailed.
        /// </summary>
        public void BuyProductID(string productId)
        {
            try
            {
                if (IsInitialized())
                {
                    Product product = m_StoreController.products.WithID(productId);

                    // WithID gives null for an ID that InitializePurchasing did not register,
                    // which takes the failure branch.
                    if (product != null && product.availableToPurchase)
                    {
                        Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                        m_StoreController.InitiatePurchase(product);
                    }
                    else
                    {
                        Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");


                        if(OnPurchaseResult != null)
                        {
                            OnPurchaseResult(false, productId);
                        }
                    }
                }
                else
                {
                    Debug.Log("BuyProductID FAIL. Not initialized.");

                    if (OnPurchaseResult != null)
                    {
                        OnPurchaseResult(false, productId);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);

                if (OnPurchaseResult != null)
                {
                    OnPurchaseResult(false, productId);
                }
            }
        }
        
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");

                // Uses the same locale text 4 as the failed and unsupported restore paths below.
                ConfirmWindow.StartConfirm(Locale.Text(4));

                return;
            }

            if(isRestoring)
            {
                TELVEREN.Foundation.Log.Trace("One restore purchase session is already in progress.");
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                Debug.Log("RestorePurchases started ...");
                isRestoring = true;
                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) => {
                    // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                    // no purchases are available to be restored.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

                    // Cleared before the dialog, so a new restore may be requested as soon as this
                    // callback has run.
                    isRestoring = false;

                    if (result)
                    {
                        ConfirmWindow.StartConfirm(Locale.Text(5));
                    }
                    else
                    {
                        ConfirmWindow.StartConfirm(Locale.Text(4));
                    }
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
                ConfirmWindow.StartConfirm(Locale.Text(4));
            }
        }

        /// <summary>
        /// Storing both references is what makes IsInitialized true and lets BuyProductID and
        /// RestorePurchases proceed.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: PASS");

            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
        }

        /// <summary>
        /// Only logged: the controller stays null, so later buy calls fail with "Not initialized"
        /// until InitializePurchasing runs again.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        /// <summary>
        /// Every purchase the store delivers, including restored ones, is reported as a success
        /// with its code-side ID; returning Complete tells Unity IAP that no further confirmation
        /// is needed.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            var productID = args.purchasedProduct.definition.id;

            if(OnPurchaseResult != null)
            {
                OnPurchaseResult(true, productID);
            }

            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Logs the store-specific ID but reports the code-side ID, matching the ID that
        /// BuyProductID callers passed in.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                                    product.definition.storeSpecificId, failureReason));

            if(OnPurchaseResult != null)
            {
                OnPurchaseResult(false, product.definition.id);
            }
        }
    }
}
