/*
 * Offers three ways to skip a mission's remaining wait: paying coins, watching a rewarded video
 * ad, or inviting Facebook friends. SetUp must be called first. It stores the mission, starts the
 * countdown and a once-per-second price refresh, and requests an ad. Each successful route ends in
 * EndContract, which closes the panel and reports the mission completed, while the timer running
 * out only closes the panel.
 */
using UnityEngine;
using System.Collections;
using System;
using ChartboostSDK;
using Facebook;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class SpeedUpPanel : MonoBehaviour {

    public Timer Timer;
    public UILabel CoinLabel;
    MissionDTO _dto;

    int coinPrice;

    [HideInInspector]
    public bool HasVideoAd;

    public void SetUp(MissionDTO dto, TimeSpan timeleft)
    {
        _dto = dto;
        Timer.StartTimer(timeleft, TimerEnded);

        StartCoroutine(UpdatePrice());

        Chartboost.cacheRewardedVideo(CBLocation.Default);
        HasVideoAd = Chartboost.hasRewardedVideo(CBLocation.Default);
    }

    void OnEnable()
    {
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;

        FacebookEventSystem.OnFacebookLogin += InviteFriends;
    }

    void OnDisable()
    {
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;

        FacebookEventSystem.OnFacebookLogin -= InviteFriends;
    }

    IEnumerator UpdatePrice()
    {
        while (Timer.TimeLeft.TotalSeconds > 0)
        {
            // The price falls as time runs out and uses only the Minutes and Seconds parts of the
            // TimeSpan; e.g. 2:30 gives 2*6 + 30/6 + 1 = 18 coins, and anything under six seconds
            // costs 1.
            coinPrice = (Timer.TimeLeft.Minutes * 6) + (Timer.TimeLeft.Seconds / 6) + 1;
            CoinLabel.text = coinPrice.ToString();

            yield return new WaitForSeconds(1f);
        }
    }

    public void BuyWithCoins()
    {
        // With too few coins nothing happens; the deduction is sent as a negative balance change.
        if (InventoryController.Instance._coins >= coinPrice)
        {
            GameEvents.CoinBalanceChanged(coinPrice * -1);
            EndContract();
        }
    }

    public void SeeVideoAd()
    {
        if (Chartboost.hasRewardedVideo(CBLocation.Default))
        {
            Chartboost.showRewardedVideo(CBLocation.Default);
        }else{
            Debug.Log("NO VIDEO AD");
        }
    }

    

    /// <summary>
    /// Any completed rewarded video ends the contract, whatever its location or reward amount.
    /// </summary>
    void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        EndContract();
    }
    
    void didCacheRewardedVideo (CBLocation location) {
        HasVideoAd = true;
    }

    public void InviteFriends()
    {
        if (FB.IsLoggedIn)
        {
            FB.AppRequest(
					"Come and Play Cons\u00ADt\u00ADr\u00ADu\u00ADc\u00ADtion Builder Simulator!",
					null,
					null,
					null,
					string.Empty,
					"Cons\u00ADt\u00ADr\u00ADu\u00ADc\u00ADtion Builder Simulator",
					InviteCallback
				);
        }else{

            // When the player is not logged in, a login is started instead; the OnFacebookLogin
            // subscription then calls InviteFriends again to send the request.
            GetComponent<FacebookLogin>().Login();
        }
    }

    void InviteCallback(FBResult response)
    {
        if (response != null)
        {
            if (response.Error != string.Empty)
            {
                Debug.Log(response.Error);
            }

            var dict = Json.Deserialize( response.Text ) as Dictionary<string, object>;

            if (dict == null || !dict.ContainsKey("to"))
            {
                return;
            }

            // The contract ends only if the response lists at least one invited recipient under
            // "to".
            List<object> result = (List<object>) dict ["to"];

            int friendsInvited = result.Count;
            if (friendsInvited > 0)
            {
                GameEvents.FriendInvited();
                GA.API.Design.NewEvent("InviteFacebook");
                EndContract();
            }
        }
    }

    void TimerEnded()
    {
        NGUITools.Destroy(gameObject);
    }

    void EndContract()
    {
        TimerEnded();
        MapEvents.MissionCompleted(_dto);
    }
}
