/*
 * Holds the store product IDs that Purchaser registers at startup and matches in ProcessPurchase.
 * It also has static shortcuts that start a purchase through Purchaser.Instance, so Purchaser's
 * Awake must already have run.
 */
using UnityEngine;

public class IAPGameConstants : MonoBehaviour
{
    /// <summary>
    /// Order matters: Purchaser grants 100, 200, 500 and 1000 coins for indexes 0 to 3, and
    /// IAP_UiManager picks an index from a button's name.
    /// </summary>
    public static string[] consumableIAPKeys = { "soccer2015.100coins", "soccer2015.200coins", "soccer2015.500coins", "soccer2015.1000coins" };
    public static string noAdsKey = "inapp.removeads.tagwrestling";
    public static string unlockAllCharacters = "napp.unlock.characters.tagwrestling";
    public static string unlockAllLevels = "inapp.unlock.levels.wrestling";
    public static string unlockAllModes = "inapp.unlock.modes.wrestling";
    public static string unlockAllCombos = "inapp.unlock.combos.wrestling";

    /// <summary>
    /// Purchaser sets this to false once the no-ads product is processed.
    /// </summary>
    public static bool shouldDisplayAds = true;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void IAPCoins()
    {
        // Always buys the first coin pack.
        Purchaser.Instance.BuyIAPCoins(consumableIAPKeys[0]);
    }

    public static void IAP_NoAds()
    {
        Purchaser.Instance.BuyIAPNoAds(noAdsKey);
    }
    public static void IAP_RestorePurchases()
    {
        Purchaser.Instance.RestorePurchases();
    }

    public static void IAP_UnlockCharacters()
    {
        Purchaser.Instance.BuyIAPUnlockCharacters(unlockAllCharacters);
    }

    public static void IAP_UnlockCombos()
    {
        Purchaser.Instance.BuyIAPUnlockCombos(unlockAllCombos);
    }
    public static void IAP_Unlevels()
    {
        Purchaser.Instance.BuyIAPUnlockLevels(unlockAllLevels);
    }

    public static void IAP_UnlockModes()
    {
        Purchaser.Instance.BuyIAPUnlockLevels(unlockAllModes);
    }

}
