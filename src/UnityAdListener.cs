/*
 * Starts Unity Monetization with the app ID and shows either the plain video placement or the
 * rewarded one. After a show it clears `AdConstants.showAd` and reports the serve to analytics. A
 * rewarded view that finishes sets `sawRewardedAd` and calls `AdController.GaveReward`. A rewarded
 * view that is not ready or does not finish clears the reward-purpose flags in `GameConstants`.
 */
using UnityEngine.Monetization;
using UnityEngine;

public class UnityAdListener : MonoBehaviour
{
    bool testMode;
    void Start()
    {
        // Initialises only when the platform supports it and no earlier call has done so, so a
        // later `Start` leaves the existing setup alone.
        if (Monetization.isSupported && !Monetization.isInitialized)
        {
            Monetization.Initialize(AdConstants.unityAppID, testMode);
        }
    }
    /// <summary>
    /// `showAd` is cleared and the serve counted only when the placement is ready and its content
    /// casts to `ShowAdPlacementContent`. When the placement is not ready, the method only logs.
    /// </summary>
    public void ShowVideoAd()
    {
        if (Monetization.IsReady(AdConstants.unityVideoID))
        {
            ShowAdPlacementContent ad = Monetization.GetPlacementContent(AdConstants.unityVideoID) as ShowAdPlacementContent;

            if (ad != null)
            {
                ad.Show();
                AdConstants.showAd = false;
                AnalyticsManager.Instance.adsServed("UNITY-VIDEO");
            }
        }
        else
        {
            Debug.LogWarning("Unable to show ad. The ad placement zone {0} is not ready.");
        }
    }

    public void ShowRewardedVideoAd()
    {
        if (Monetization.IsReady(AdConstants.unityRewardedVideoID))
        {
            ShowAdPlacementContent ad = Monetization.GetPlacementContent(AdConstants.unityRewardedVideoID) as ShowAdPlacementContent;

            if (ad != null)
            {
                // Set before `Show`, so `AdFinished` can tell that this callback belongs to a
                // rewarded view.
                AdConstants.isRewardedAd = true;
                ad.Show(AdFinished);
            }
            // Unlike `ShowVideoAd`, this runs whenever the placement is ready, even if the content
            // cast gave null.
            AdConstants.showAd = false;
            AnalyticsManager.Instance.adsServed("UNITY-REWARDED");
        }
        else
        {
            Debug.LogWarning("unity Unable to show ad. The ad placement zone {0} is not ready.");
            // A placement that is not ready is treated like an unfinished view, so the reward
            // purpose is dropped at once.
            ClearRewardPurpose();
        }
    }

    void AdFinished(ShowResult result)
    {
        // A `Finished` result pays only while `isRewardedAd` is set. Any other result clears the
        // reward purpose.
        if (result == ShowResult.Finished && AdConstants.isRewardedAd)
        {
            // Reward the user for watching the ad to completion.
            AdConstants.sawRewardedAd = true;
            // Clearing the flag here means a repeated `Finished` callback cannot pay a second
            // time.
            AdConstants.isRewardedAd = false;
            Debug.Log("unity ad reward given");
            GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().GaveReward();
        }
        else if (result != ShowResult.Finished)
        {
            ClearRewardPurpose();
        }
    }

    /// <summary>
    /// A rewarded view that does not finish pays nothing, so the purpose its caller set is dropped
    /// and the next rewarded view pays free coins.
    /// </summary>
    void ClearRewardPurpose()
    {
        GameConstants.CharacterUnlockButton = false;
        GameConstants.DoubleCoinsButton = false;
        GameConstants.PinUpCheck = false;
        GameConstants.PinUpButtonClick = false;
    }
}
