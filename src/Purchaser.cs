/*
 * Runs the in-app purchase flow on Unity IAP. On Start it registers every product ID from
 * IAPGameConstants, consumable coin packs and non-consumable unlocks, and hands the builder to
 * UnityPurchasing, which calls back into OnInitialized or OnInitializeFailed. Buy requests from
 * the UI go through the Buy* wrappers to BuyProductID, which does nothing until OnInitialized has
 * stored the controller and extensions. The store then answers asynchronously with
 * ProcessPurchase, which matches the product ID and grants coins or unlocks while updating
 * whichever menu is open, or with OnPurchaseFailed, which only logs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;

public class Purchaser : MonoBehaviour, IStoreListener
{
    #region Private Variables

    /// <summary>
    /// Static, so the store connection outlives this component and a later Purchaser's Start sees
    /// it and skips initializing again; both fields stay null until OnInitialized runs.
    /// </summary>
    private static IStoreController m_StoreController; //this is unity level
    private static IExtensionProvider m_StoreExtensionProvider;// this is the apple/google extensions

    /// <summary>
    /// Set in Awake, so the last Purchaser to wake is the one that static callers such as
    /// IAPGameConstants and IAP_UiManager reach; it is null before any Awake.
    /// </summary>
    public static Purchaser Instance { get; set; }


    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";
    #endregion


    #region Monobehaviour methods

    /// <summary>
    /// Monobehaviour method called on GameObject by Unity during early initialization phase.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Monobehaviour method called on GameObject by Unity before the first frame update
    /// </summary>
    void Start()
    {

        // Only the controller is checked here; InitializePurchasing repeats the full IsInitialized
        // test.
        if (m_StoreController == null)
        { // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }




    #endregion



    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Products must all be added before Initialize; an ID missing from the builder is not
        // found by WithID, and BuyProductID then logs a look-up failure for it.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
         
        // Every coin pack is consumable, so it can be bought repeatedly and each purchase reaches
        // ProcessPurchase again.
        for (int i = 0; i < IAPGameConstants.consumableIAPKeys.Length; i++)
        {
            builder.AddProduct(IAPGameConstants.consumableIAPKeys[i], ProductType.Consumable); // do not delete

        }

        // Non-consumable, so the store keeps ownership and RestorePurchases can deliver it again.
        builder.AddProduct(IAPGameConstants.noAdsKey, ProductType.NonConsumable); // do not delete
       
        builder.AddProduct(IAPGameConstants.unlockAllCharacters, ProductType.NonConsumable);
        builder.AddProduct(IAPGameConstants.unlockAllCombos, ProductType.NonConsumable);
        builder.AddProduct(IAPGameConstants.unlockAllLevels, ProductType.NonConsumable);
        builder.AddProduct(IAPGameConstants.unlockAllModes, ProductType.NonConsumable);

        // Asynchronous: the result arrives later through OnInitialized or OnInitializeFailed on
        // this object.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Both references come from OnInitialized in one call, so they are set together.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void RestorePurchases()
    {

        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is only attempted on iPhone and macOS players; elsewhere it logs and returns.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Restored items are delivered through ProcessPurchase, so each non-consumable's
            // unlock branch runs again on restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        // Storing these is what lets BuyProductID and RestorePurchases proceed; until then both
        // log a failure and return.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // The fields stay null, so every later buy or restore logs a not-initialized failure.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Adds to the saved coin total and refreshes the header; HeaderMenuListener.Share must exist
    /// when a coin pack completes.
    /// </summary>
    void AddCoins(int coins)
    {
        GameConstants.updateCoins(GameConstants.getCoins() + coins);
        HeaderMenuListener.Share.updateCoins();
    }

    /// <summary>
    /// Compares the product ID by ordinal, case-sensitive match against each known key in turn and
    /// grants the reward synchronously. It returns Complete in every case, including an
    /// unrecognized ID, so the store treats the transaction as finished once this returns.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("////////////////// 2   " + args.purchasedProduct.definition.id + "  " + IAPGameConstants.unlockAllCharacters);
        // Coin keys map by array position: index 0 gives 100 coins, 1 gives 200, 2 gives 500 and 3
        // gives 1000, so reordering consumableIAPKeys changes the rewards.
        if (String.Equals(args.purchasedProduct.definition.id, IAPGameConstants.consumableIAPKeys[0], StringComparison.Ordinal))
        {
            Debug.Log("you have purchased 100 coins...");
            AddCoins(100);
        }
      
        else if (String.Equals(args.purchasedProduct.definition.id, IAPGameConstants.consumableIAPKeys[1], StringComparison.Ordinal))
        {
            Debug.Log("you have purchased 200 coins...");
            AddCoins(200);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, IAPGameConstants.consumableIAPKeys[2], StringComparison.Ordinal))
        {
            Debug.Log("you have purchased 500 coins...");
            AddCoins(500);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, IAPGameConstants.consumableIAPKeys[3], StringComparison.Ordinal))
        {
            Debug.Log("you have purchased 1000 coins...");
            AddCoins(1000);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, IAPGameConstants.noAdsKey, StringComparison.Ordinal))
        {
            // Ads are turned off both in the static flag and through AdConstants. The banner on
            // the object tagged UI is then hidden, and a confirmation dialog is loaded from
            // Resources.
            IAPGameConstants.shouldDisplayAds = false;
            AdConstants.disableAds();
            GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().HideBannerAd();
            AlertDialogManager.descriptionText = "You Disabled All Ads!";
            Instantiate(Resources.Load("SubMenus/AlertDialog"));
            // Only the first non-null screen in this chain has its DisableAdButton hidden; other
            // open screens keep theirs.
            if(MainMenuListener.Share != null)
            {
                MainMenuListener.Share.DisableAdButton.SetActive(false);
            }
            else if(WatchAddAlertDialog.Share != null)
            {
                WatchAddAlertDialog.Share.DisableAdButton.SetActive(false);
            }
            else if (DefaultPauseScreen.Share != null)
            {
                DefaultPauseScreen.Share.DisableAdButton.SetActive(false);
            }
            else if (DefaultVersusModeAfterBattleScreen.Share != null)
            {
                DefaultVersusModeAfterBattleScreen.Share.DisableAdButton.SetActive(false);
            }
            else if(DefaultVersusModeAfterBattleScreen.Share != null)
            {
                DefaultVersusModeAfterBattleScreen.Share.DisableAdButton.SetActive(false);
            }
            else if(WatchAddAlertDialogEditePlayer.Share != null)
            {
                WatchAddAlertDialogEditePlayer.Share.DisableAdButton.SetActive(false);
            }
            Debug.Log("ads removed...");

            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            string eventname = "InAppPurchases";
            // Every granted unlock logs the same InAppPurchases event with its own product ID as
            // the single key.
            var eventData = new Dictionary<string, object>
            {
                {IAPGameConstants.noAdsKey,"Successfull"}
            };

            Analytics.CustomEvent(eventname, eventData);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, IAPGameConstants.unlockAllCharacters, StringComparison.Ordinal))
        {
            Debug.Log("////////////////// 3");
            AdConstants.UnlockCharClicked();
            // If the profile screen is open it performs the unlock; otherwise the unlock is
            // written straight through GameConstants.
            if (UserProfileData.Share != null)
            {
                UserProfileData.Share.UnlockAllChars();
            }
            else
            {
                GameConstants.UnlockAllCharacters();
            }
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            string eventname = "InAppPurchases";
            var eventData = new Dictionary<string, object>
            {
                {IAPGameConstants.unlockAllCharacters,"Successfull"}
            };

            Analytics.CustomEvent(eventname, eventData);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, IAPGameConstants.unlockAllCombos, StringComparison.Ordinal))
        {
            Debug.Log("////////////////// 4");
            AdConstants.UnlockCombosClicked();
            // Same pattern: the open combo menu unlocks and refreshes itself, else GameConstants
            // stores the unlock.
            if (ComboSelectionMenuListener.Share != null)
            {
                ComboSelectionMenuListener.Share.UnlockAllCombos();
            }
            else
            {
                GameConstants.UnlockAllCombos();
            }
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            string eventname = "InAppPurchases";
            var eventData = new Dictionary<string, object>
            {
                {IAPGameConstants.unlockAllCombos,"Successfull"}
            };

            Analytics.CustomEvent(eventname, eventData);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, IAPGameConstants.unlockAllLevels, StringComparison.Ordinal))
        {
            Debug.Log("////////////////// 3");
            AdConstants.UnlockLevelClicked();
            // With the levels menu open, its unlock button is also hidden; otherwise only the
            // stored unlock count is set.
            if (LevelsMenuListener.Share != null)
            {
                LevelsMenuListener.Share.UnlockAllLevels();
                LevelsMenuListener.Share.unlockLevelBtn.SetActive(false);
            }
            else
            {
                GameConstants.setUnlockedItems(30);
            }
            Debug.Log(string.Format("LevelsPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            string eventname = "InAppPurchases";
            var eventData = new Dictionary<string, object>
            {
                {IAPGameConstants.unlockAllLevels,"Successfull"}
            };

            Analytics.CustomEvent(eventname, eventData);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, IAPGameConstants.unlockAllModes, StringComparison.Ordinal))
        {
            Debug.Log("////////////////// 3");
            AdConstants.UnlockModeClicked();
            // With the episode menu open, it unlocks the modes and hides its unlock button;
            // otherwise GameConstants records the mode unlock as 1.
            if (EpisodeMenuScript.Share != null)
            {
                EpisodeMenuScript.Share.UnlockAllModes();
                EpisodeMenuScript.Share.unlockModesBtn.SetActive(false);
            }
            else
            {
                GameConstants.SetUnlockMode(1);
            }
            Debug.Log(string.Format("ModesPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            string eventname = "InAppPurchases";
            var eventData = new Dictionary<string, object>
            {
                {IAPGameConstants.unlockAllModes,"Successfull"}
            };

            Analytics.CustomEvent(eventname, eventData);
        }

        else
        {
            // Unrecognized IDs grant nothing but still fall through to Complete below.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// All Buy* wrappers pass the key straight to BuyProductID; the method name only tells callers
    /// which product they mean.
    /// </summary>
    public void BuyIAPCoins(string key)
    {
        BuyProductID(key);
    }
    public void BuyIAPNoAds(string key)
    {
        BuyProductID(key);
    }

    public void BuyIAPUnlockCharacters(string key)
    {
        BuyProductID(key);
    }
    public void BuyIAPUnlockCombos(string key)
    {
        BuyProductID(key);
    }

    public void BuyIAPUnlockLevels(string key)
    {
        BuyProductID(key);
    }

    /// <summary>
    /// A purchase can only start after initialization and only for a product the store reports as
    /// available. Either failure just logs, so a button press can do nothing visible.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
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
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Only logs; BuyProductID changed no game state before the purchase began, so nothing
        // needs undoing.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
