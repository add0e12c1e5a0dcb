// Stand-in for the devtodev analytics SDK, a web service that is not rebuilt here. Each event is
// kept with its parameters until SendBufferedEvents hands it on to Sent, which the host reads.
using System.Collections.Generic;
using UnityEngine;

namespace DevToDev
{
    public enum AccrualType
    {
        Earned,
        Purchased
    }

    public class CustomEventParams
    {
        private readonly List<string> _params = new List<string>();

        public void AddParam(string key, string value)
        {
            _params.Add(key + "=" + value);
        }

        public void AddParam(string key, int value)
        {
            AddParam(key, value.ToString());
        }

        public override string ToString()
        {
            return string.Join(" ", _params);
        }
    }

    public static class Analytics
    {
        /// <summary>Events kept until SendBufferedEvents, one line each: name, then values.</summary>
        public static readonly List<string> Buffered = new List<string>();

        /// <summary>Events handed on by SendBufferedEvents.</summary>
        public static readonly List<string> Sent = new List<string>();

        private static bool _log;

        public static string UserId { get; set; }

        public static string ApplicationVersion { get; set; }

        public static void SetActiveLog(bool isActive)
        {
            _log = isActive;
        }

        public static void Initialize(string appKey, string secretKey)
        {
            Log("Initialize " + appKey + " user " + UserId + " version " + ApplicationVersion);
        }

        public static void CustomEvent(string eventName)
        {
            Keep(eventName);
        }

        public static void CustomEvent(string eventName, CustomEventParams eventParams)
        {
            Keep(eventName + " " + eventParams);
        }

        public static void LevelUp(int level)
        {
            Keep("LevelUp " + level);
        }

        public static void LevelUp(int level, Dictionary<string, int> resources)
        {
            var text = "LevelUp " + level;
            foreach (var pair in resources)
            {
                text += " " + pair.Key + "=" + pair.Value;
            }

            Keep(text);
        }

        public static void CurrencyAccrual(int amount, string currencyName, AccrualType accrualType)
        {
            Keep("CurrencyAccrual " + amount + " " + currencyName + " " + accrualType);
        }

        public static void InAppPurchase(string purchaseId, string purchaseType, int purchaseAmount, int purchasePrice, string purchaseCurrency)
        {
            Keep("InAppPurchase " + purchaseId + " " + purchaseType + " " + purchaseAmount + " " + purchasePrice + " " + purchaseCurrency);
        }

        public static void RealPayment(string paymentId, float inAppPrice, string inAppName, string inAppCurrencyISOCode)
        {
            Keep("RealPayment " + paymentId + " " + inAppPrice + " " + inAppName + " " + inAppCurrencyISOCode);
        }

        public static void SendBufferedEvents()
        {
            Log("SendBufferedEvents " + Buffered.Count);
            Sent.AddRange(Buffered);
            Buffered.Clear();
        }

        private static void Keep(string text)
        {
            Log(text);
            Buffered.Add(text);
        }

        private static void Log(string text)
        {
            if (_log)
            {
                Debug.Log("devtodev: " + text);
            }
        }
    }
}
