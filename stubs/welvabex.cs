// Stand-in for the welvabex ad, account and device SDK. An ad plays at once and rewards; a test may
// make the next one unavailable. Login succeeds. Toasts and the policy links print. There is no
// server date, and the safe insets are zero unless a test sets them.
using System;
using System.Globalization;
using UnityEngine;

namespace welvabex
{
    public delegate void OpenAdResultCallback(bool isSucces, int ecpm);
    public delegate void OnAdClosedCallback(bool isReward);
    public delegate void OnLoginSuccessListener(LoginInfo data);
    public delegate void OnLoginFailListener(string data);

    public class LoginInfo
    {
        public string openId;
    }

    public class SafeInsets
    {
        public int left, top, right, bottom;
    }

    public static class LyAds
    {
        /// <summary>Set by a test: the next ad fails to play.</summary>
        public static bool nextAdUnavailable;

        public static void openAd(string adName) => openAd(adName, null, null);

        public static void openAd(string adName, OpenAdResultCallback resultCallback, OnAdClosedCallback closedCallback)
        {
            bool played = !nextAdUnavailable;
            nextAdUnavailable = false;
            Debug.Log("Ad " + adName + (played ? " played" : " unavailable"));
            resultCallback?.Invoke(played, 0);
            closedCallback?.Invoke(played);
        }

        public static void openExpressAd(string adName, int percentWidth, int percentHeight, int percentLeft, int percentTop,
            OpenAdResultCallback resultCallback, OnAdClosedCallback closedCallback) =>
            Debug.Log($"Express ad {adName} at {percentLeft},{percentTop} size {percentWidth}x{percentHeight}");

        public static void loadExpressAd(string adName, int percentWidth, int percentHeight) => Debug.Log("Express ad " + adName + " loaded");

        public static void closeAd(string adName) => Debug.Log("Ad " + adName + " closed");
    }

    public static class LyAccount
    {
        public static bool isSupportLogin(string type) => type == "wx";

        public static void login(string type, OnLoginSuccessListener onSuccess, OnLoginFailListener onFail) =>
            onSuccess(new LoginInfo { openId = "oWx7Kd10001" });
    }

    public static class LyGames
    {
        /// <summary>Set by a test; zero insets are a screen with no notch.</summary>
        public static SafeInsets safeInsets = new SafeInsets();

        public static void showToast(string message) => Debug.Log("Toast: " + message);
        public static void openPrivacyPolicy() => Debug.Log("Opens the privacy policy");
        public static void openUserAgreement() => Debug.Log("Opens the user agreement");
        public static string getPrjectId() => "0";
        public static SafeInsets getSafeInsets() => safeInsets;
    }

    public static class GameSign
    {
        /// <summary>There is no server date here.</summary>
        public static int getCurrentDate() => -1;

        /// <summary>Days from one yyyyMMdd date to another; -1 where either is not such a date.</summary>
        public static int getIntervalDay(int fromDate, int toDate)
        {
            bool ok = DateTime.TryParseExact(fromDate.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var from);
            ok &= DateTime.TryParseExact(toDate.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var to);
            return ok ? (to - from).Days : -1;
        }
    }
}
