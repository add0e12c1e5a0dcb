/*
 * Thin gate in front of the DevToDev analytics calls. Each method forwards its arguments only
 * after the wrapper has set IsReady and otherwise returns silently, so events raised before
 * initialization are dropped rather than queued here.
 */
using System.Collections.Generic;
using DevToDev;

namespace Scripts.Analytics
{
    public static class DTDHelpTools
    {
        public static void SendEvent(string key, CustomEventParams parametres)
        {
            if (!DevToDevAnalyticsWrapper.IsReady)
            {
                return;
            }

            DevToDev.Analytics.CustomEvent(key, parametres);
        }

        public static void SendEvent(string key)
        {
            if (!DevToDevAnalyticsWrapper.IsReady)
            {
                return;
            }

            DevToDev.Analytics.CustomEvent(key);
        }

        /// <summary>
        /// resources defaults to null; a null or empty dictionary uses the level-only overload.
        /// </summary>
        public static void LevelUp(int level, Dictionary<string, int> resources = null)
        {
            if (!DevToDevAnalyticsWrapper.IsReady)
            {
                return;
            }

            // With a null dictionary the conditional access yields null, and null > 0 is false, so
            // it falls to the else branch without throwing.
            if (resources?.Count > 0)
            {
                DevToDev.Analytics.LevelUp(level, resources);
            }
            else
            {
                DevToDev.Analytics.LevelUp(level);
            }
        }

        public static void CurrencyAccrual(int currencyAmount, string currencyName, AccrualType accrualType)
        {
            if (!DevToDevAnalyticsWrapper.IsReady)
            {
                return;
            }

            DevToDev.Analytics.CurrencyAccrual(currencyAmount, currencyName, accrualType);
        }

        public static void InAppPurchase(
         string purchaseId,    // Идентификатор встроенной покупки (напр. "Large Pack")
         string purchaseType,   // Тип покупки (напр. "Package")
         int purchaseAmount,   // Количество приобритенных вещей
         int purchasePrice,   // Цена за единицу прибретаемой вещи
         string purchasePriceCurrency)     // Валюта, в которой была произведена покупка
        {
            if (!DevToDevAnalyticsWrapper.IsReady)
            {
                return;
            }
            DevToDev.Analytics.InAppPurchase(purchaseId, purchaseType, purchaseAmount, purchasePrice, purchasePriceCurrency);
        }

        public static void RealPayment(
         string paymentId,        // Уникальный Id совершённого платежа.
         float inAppPrice,       // Цена продукта.
         string inAppName,       // Текстовое название продукта.
         string inAppCurrencyISOCode)       // Код валюты покупки (в соответствии с ISO-4217).
        {
            if (!DevToDevAnalyticsWrapper.IsReady)
            {
                return;
            }

            DevToDev.Analytics.RealPayment(paymentId, inAppPrice, inAppName, inAppCurrencyISOCode);
        }
    }
}
