/*
 * Builds the game's named analytics events from profile and battle state and hands them to
 * DTDHelpTools, so every event here is dropped while analytics is not ready. Each method creates a
 * fresh parameter set. The event key strings and parameter names are what reach the analytics
 * service, so renaming one splits its data under a new key.
 */
using Scripts.Analytics;
using System.Collections.Generic;
using UnityEngine;
using XD.Models.Quest;

namespace Scripts.Analytics
{
    public static class DTDShortSender
    {
        public static void LevelUp()
        {
            // Snapshot of both currency balances at the moment of the level change, keyed by the
            // enum names.
            Dictionary<string, int> resources = new Dictionary<string, int>(2);
            resources[CurrencyType.Silver.ToString()] = ProfileInfo.Silver;
            resources[CurrencyType.Gold.ToString()] = ProfileInfo.Gold;
            DTDHelpTools.LevelUp(ProfileInfo.Level, resources);
        }

        /// <summary>
        /// Earned and purchased accruals differ only in the AccrualType passed along.
        /// </summary>
        public static void CurrencyEarned(CurrencyType type, int value)
        {
            DTDHelpTools.CurrencyAccrual(value, type.ToString(), DevToDev.AccrualType.Earned);
        }

        public static void CurrencyPurchased(CurrencyType type, int value)
        {
            DTDHelpTools.CurrencyAccrual(value, type.ToString(), DevToDev.AccrualType.Purchased);
        }

        public static void GoToBattle(GameManager.MapId mapId)
        {
            DevToDev.CustomEventParams parametres = new DevToDev.CustomEventParams();
            parametres.AddParam("Map", mapId.ToString());
            // The vehicle is sent as its integer enum value, while the map is sent by name.
            parametres.AddParam("VehicleId", (int)ProfileInfo.currentVehicle);
            parametres.AddParam("PlayerLvl", ProfileInfo.Level);
            DTDHelpTools.SendEvent("GoToBattle", parametres);
        }

        public static void FpsStat(double average, double minimal)
        {
            // Values below 1 are raised to 1 and then rounded up: an average of 0.4 becomes 1, and
            // 29.2 becomes 30.
            if (average < 1)
            {
                average = 1;
            }

            if (minimal < 1)
            {
                minimal = 1;
            }

            DevToDev.CustomEventParams parametres = new DevToDev.CustomEventParams();
            parametres.AddParam("Average", Mathf.CeilToInt((float)average));
            parametres.AddParam("Minimal", Mathf.CeilToInt((float)minimal));
            parametres.AddParam("Map", GameManager.CurrentMap.ToString());
            // Records whether this client is the master client of the battle connection, as
            // "Master" or "NoMaster".
            parametres.AddParam("ClientRole", Disconnect.BattleConnectManager.IsMasterClient ? "Master" : "NoMaster");
            parametres.AddParam("GraphicsLevel", Settings.GraphicsLevel.ToString());
            DTDHelpTools.SendEvent("FpsStat", parametres);
        }

        public static void BegginerStep(BegginerStep step)
        {
            DevToDev.CustomEventParams parametres = new DevToDev.CustomEventParams();
            // The step's enum name becomes the Step parameter.
            parametres.AddParam("Step", step.ToString());
            DTDHelpTools.SendEvent("BegginerStep", parametres);
        }

        public static void UserOpenPage(PageOrDirectoryName pageName)
        {
            DevToDev.CustomEventParams parametres = new DevToDev.CustomEventParams();
            parametres.AddParam("PageName", pageName.ToString());
            DTDHelpTools.SendEvent("UserOpenPage", parametres);
        }

        public static void UserSawNewQuest(QuestAction questAction)
        {
            DevToDev.CustomEventParams parametres = new DevToDev.CustomEventParams();
            parametres.AddParam("Action", questAction.ToString());
            parametres.AddParam("PlayerLvl", ProfileInfo.Level);
            DTDHelpTools.SendEvent("UserSawNewQuest", parametres);
        }

        public static void RewardForQuestReceived(QuestAction questAction, int questsLeft)
        {
            DevToDev.CustomEventParams parametres = new DevToDev.CustomEventParams();
            parametres.AddParam("Action", questAction.ToString());
            parametres.AddParam("PlayerLvl", ProfileInfo.Level);
            // VIP status goes out as the text "Vip" or "NotVip" rather than as a boolean.
            parametres.AddParam("VipStatus", ProfileInfo.IsPlayerVIP ? "Vip" : "NotVip");
            parametres.AddParam("QuestsLeft", questsLeft);
            DTDHelpTools.SendEvent("RewardForQuestReceived", parametres);
        }

        /// <summary>
        /// Carries only the player's level and VIP status, with no quest details.
        /// </summary>
        public static void RewardForQuestStreakReceived()
        {
            DevToDev.CustomEventParams parametres = new DevToDev.CustomEventParams();

            parametres.AddParam("PlayerLvl", ProfileInfo.Level);
            parametres.AddParam("VipStatus", ProfileInfo.IsPlayerVIP ? "Vip" : "NotVip");

            DTDHelpTools.SendEvent("RewardForQuestStreakReceived", parametres);
        }
    }
}
