using System;
using QUADABEX;
using UnityEngine.Advertisements;

namespace FENNODEX
{
    /// <summary>
    /// 유니티 광고 헬퍼클래스
    /// </summary>
    public class UnityAdsHelper : MonoSingleton<UnityAdsHelper>
    {
        private const string GAME_ID_IOS = "YOUR_IOS_GAME_ID";
        private const string GAME_ID_ANDROID = "YOUR_ANDROID_GAME_ID";
        private const string REWARDED_VIDEO_ID = "rewardedVideo";
        private Action _rewardCallback;
        
        protected override void OnInitialize()
        {
            string gameId = string.Empty;
#if UNITY_IOS
        gameId = GAME_ID_IOS;
#else
            gameId = GAME_ID_ANDROID;
#endif
            Advertisement.Initialize(gameId, false);
        }

        public bool IsReadyAds()
        {
            return Advertisement.IsReady(REWARDED_VIDEO_ID);
        }
        
        public void ShowRewardedAd(Action initSuccessCallback, Action initFailCallback)
        {
            _rewardCallback = initSuccessCallback;

            if (this.IsReadyAds())
            {
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show(REWARDED_VIDEO_ID, options);
            }
            else
            {
                initFailCallback.Invoke();
            }
        }

        private void HandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    QUADABEX.Debug.Log("[UnityAdsHelper] HandlerShowResult, The ad was successfully shown.");
                    _rewardCallback.Invoke();
                    break;
                case ShowResult.Skipped:
                    QUADABEX.Debug.Log("[UnityAdsHelper] HandlerShowResult, The ad was skipped before reaching the end.");
                    break;
                case ShowResult.Failed:
                    QUADABEX.Debug.LogError("[UnityAdsHelper] HandlerShowResult, The ad failed to be shown.");
                    break;
            }
        }
    }
}
