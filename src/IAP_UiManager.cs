using UnityEngine;

public class IAP_UiManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void buyIAP_Coins(GameObject buttonNumber)
    {
        // The button's name must parse to an index from 0 to 3 into consumableIAPKeys; any other
        // name throws.
        int selectedSku = int.Parse(buttonNumber.name);
        Purchaser.Instance.BuyIAPCoins(IAPGameConstants.consumableIAPKeys[selectedSku]);
    }

    public void buyIAP_NoAds()
    {
        Purchaser.Instance.BuyIAPNoAds(IAPGameConstants.noAdsKey);
    }


}
