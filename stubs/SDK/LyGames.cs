// Stand-in for the publisher's SDK (lygame): not the SDK, a plain stand-in of outside services.
// The signature check always refuses, as a licence check's stand-in must. Toasts print. Ads are
// ready and watched to the end unless a test turns them off with AdsAvailable = false, or has the
// player close them before the reward with AdsClosedEarly = true.
using System;
using UnityEngine;

namespace lygame
{
    public delegate void OpenAdResultCallback(bool isSuccess);
    public delegate void OnAdCloseCallback(bool isReward);

    public static class LyGames
    {
        /// <summary>The stand-in's record of the last toast shown.</summary>
        public static string LastToast;
        public static bool checkSignature() => false;
        public static void showToast(string message) { LastToast = message; Debug.Log("[toast] " + message); }
        public static string getPrjectId() => "stand-in";
        /// <summary>The exit dialog: the stand-in's player always confirms.</summary>
        public static void openExitGame(Action<bool> onResult) { Debug.Log("[exit dialog] confirmed"); onResult(true); }
    }

    public static class SdkLoader
    {
        public static void init() => Debug.Log("[sdk] init");
    }

    public class UserInfo
    {
        public string userName, headImgUrl, score_all, score_week;
        public int sex;
    }

    public static class GameRank
    {
        public static UserInfo DefaultUser;
        public static void setDefaultUserInfo(string modeId, UserInfo info) => DefaultUser = info;
        public static void updateRankInfo(string modeId, string type, Action<int> callback) => callback(0);
    }

    public static class LyAds
    {
        public static bool AdsAvailable = true;
        public static bool AdsClosedEarly;
        public static bool isAdReady(string adName) => AdsAvailable;
        public static void openAd(string adName) => Debug.Log("[ad] " + adName + (AdsAvailable ? " shown" : " not available"));
        public static void openAd(string adName, OpenAdResultCallback onResult, OnAdCloseCallback onClose)
        {
            Debug.Log("[ad] " + adName + (AdsAvailable ? " watched" : " not available"));
            onResult(AdsAvailable);
            if (AdsAvailable) onClose(!AdsClosedEarly);
        }
    }
}

namespace Pellavan
{
    public static class BelvoLor
    {
        public static bool isAdReady(string adName) => lygame.LyAds.isAdReady(adName);
        public static void openAd(string adName) => lygame.LyAds.openAd(adName);
        public static void openAd(string adName, lygame.OpenAdResultCallback onResult, lygame.OnAdCloseCallback onClose) =>
            lygame.LyAds.openAd(adName, onResult, onClose);
    }
}

namespace welvabex
{
    public static class CAdspot
    {
        public const int VideoGiftAds = 1;
        public const int Interstitial = 3;
        public const int VideoReviveAds = 6;
    }
}
