/*
 * Holds a set of public button handlers. Most of them find the object tagged UI and call its
 * `AdController`. Ad handlers set `AdConstants.currentState` and then either pass a numeric code
 * to `ShowAd` or call `ChangeState`, while the banner handlers only show, hide or load. Other
 * handlers step between scenes by build index, or report level start and end to `AnalyticsManager`
 * using a counter kept on this component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TESTING : MonoBehaviour
{
    public Text logs;
    /// <summary>
    /// This counter belongs to this component instance, starts at 1, and changes only through
    /// `addLevel`.
    /// </summary>
    int levelNumber = 1;
  
    /// <summary>
    /// Scene order comes from the Build Settings index. From index 2, `nextScene` loads 3 and
    /// `backScene` loads 1.
    /// </summary>
    public void nextScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void backScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }

    /// <summary>
    /// Asks for the secondary banner to load each time this component is enabled. An object tagged
    /// UI carrying an `AdController` must exist at that moment.
    /// </summary>
    private void OnEnable()
    {
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().LoadOtherBannerAd();
    }
    /// <summary>
    /// Each ad handler writes `currentState` before calling `ShowAd`, so the new state is already
    /// in place when `AdController` runs.
    /// </summary>
    public void ironSourceStaticAd()
    {
        
        AdConstants.currentState = AdConstants.States.OnGameOver;
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowAd(1);
       
    }
    public void IronSourceRewardedAd()
    {
        AdConstants.currentState = AdConstants.States.OnRewarded;
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowAd(10);
    }
    /// <summary>
    /// Calls `ChangeState` rather than `ShowAd`, so only the new state is passed on, with no ad
    /// code.
    /// </summary>
    public void MoreGames()
    {
        AdConstants.currentState = AdConstants.States.OnMoreGames;
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ChangeState();
    }
    public void FacebookVideo()
    {
    }
    public void FacebookInterstitial()
    {
        AdConstants.currentState = AdConstants.States.OnMainMenu;
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowAd(4);
    }
    public void FacebookRewardedAd()
    {
        // Sends the same code 1 as `ironSourceStaticAd`; the only difference is the `OnMainMenu`
        // state.
        AdConstants.currentState = AdConstants.States.OnMainMenu;
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowAd(1);
    }
    public void CrossPromotionAd()
    {
        AdConstants.currentState = AdConstants.States.OnMainMenu;
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowAd(50);
    }
    /// <summary>
    /// The banner handlers leave `currentState` untouched.
    /// </summary>
    public void OtherBannerShow()
    {
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowOtherBannerAd();
    }
    public void OtherBannerHide()
    {
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().HideOtherBannerAd();
    }
    // Banners
    public void AdmobBannerShow()
    {
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowBannerAd();
    }
    public void AdmobBannerHide()
    {
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().HideBannerAd();
    }
    public void UnityVideo()
    {
        AdConstants.currentState = AdConstants.States.OnGameOver;
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowAd(6);
    }
    public void UnityRewardedAd()
    {
        AdConstants.currentState = AdConstants.States.OnGameOver;
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowAd(9);

    }
    public void ChartboostRewardedAd()
    {
        AdConstants.currentState = AdConstants.States.OnRewarded;
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowAd(8);
    }
    /// <summary>
    /// Sets no state, so `ShowAd` runs with whatever state the previous handler left behind.
    /// </summary>
    public void ChartboostVideoAd()
    {
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowAd(7);
    }
    public void ChartboostStatic()
    {
        AdConstants.currentState = AdConstants.States.OnBecomeActive;
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowAd(3);
    }
    /// <summary>
    /// These state handlers change only the state and request nothing specific.
    /// </summary>
    public void OnGameOverState()
    {
        AdConstants.currentState = AdConstants.States.OnGameOver;
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ChangeState();
    }
    public void OnPauseState()
    {
        AdConstants.currentState = AdConstants.States.OnPause;
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ChangeState();
    }

    public void OnRewardedState()
    {
        AdConstants.currentState = AdConstants.States.OnRewarded;
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ChangeState();
    }
    
    // Admob Ads

    public void AdmobStatic()
    {
        AdConstants.currentState = AdConstants.States.OnMainMenu;
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowAd(2);
    }
    public void AdmobVideo()
    {
        AdConstants.currentState = AdConstants.States.OnGameOver;
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowAd(5);
    }
    public void AdmobRewarded()
    {
        AdConstants.currentState = AdConstants.States.OnRewarded;
        GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowAd(12);
    }

    /// <summary>
    /// Reports the current number. Calling it again before `sendLevelAnalyticsOnEnd` reports the
    /// same level a second time.
    /// </summary>
    public void sendLevelAnalyticsOnStart()
    {
        AnalyticsManager.Instance.LevelStatus(AnalyticsManager.levelState.LEVEL_STARTED, levelNumber);
    }
    /// <summary>
    /// Reports the end first and then advances the counter. After level 1 ends, the next start
    /// reports level 2.
    /// </summary>
    public void sendLevelAnalyticsOnEnd()
    {
        AnalyticsManager.Instance.LevelStatus(AnalyticsManager.levelState.LEVEL_ENDED,levelNumber);
        addLevel();
    }
    void addLevel()
    {

        levelNumber = levelNumber + 1;
      
    }
    public void inAppPurchaseForRemoveAds()
    {
    }
    void removeAds()
    {
        Debug.Log("remove Ads");
        AdConstants.disableAds();
    }

    /// <summary>
    /// When no object tagged UI exists, it returns without changing `currentState`.
    /// </summary>
    public void OnMainMenuState()
    {
        GameObject ui = GameObject.FindGameObjectWithTag("UI");
        if (ui != null)
        {
            AdConstants.currentState = AdConstants.States.OnMainMenu;
            GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ChangeState();
        }
       
    }
    /// <summary>
    /// Uses the same guard as `OnMainMenuState`, here for the half-summary state.
    /// </summary>
    public void HalfSummaryState()
    {
        GameObject ui = GameObject.FindGameObjectWithTag("UI");
        if (ui != null)
        {
            AdConstants.currentState = AdConstants.States.OnHalfSummaryMenu;
            GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ChangeState();
        }
    }

    void Updater()
    {
    }
}
