/*
 * Persistent singleton that starts the DevToDev analytics session once the server data arrives.
 * Awake keeps the object across scene loads, sets SDK logging from the inspector flag and
 * subscribes to two dispatcher events. The server data event initializes the SDK with a user id,
 * sets the static IsReady flag that DTDHelpTools checks, then sends the entry event once. The
 * hangar event flushes buffered events when ready, and OnDestroy removes both subscriptions.
 */
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.HelpTools;
using DevToDev;
using Http;
using System;
using UnityEngine;

namespace Scripts.Analytics
{
    public class DevToDevAnalyticsWrapper : SingletonMonoBehaviour<DevToDevAnalyticsWrapper>
    {
        private const string APPID_DEFAULT = "YOUR_DEVTODEV_APP_ID";
        private const string KEY_DEFAULT = "YOUR_DEVTODEV_SECRET_KEY";

        private const string APPID_ANDROID = "YOUR_DEVTODEV_APP_ID";
        private const string KEY_ANDROID = "YOUR_DEVTODEV_SECRET_KEY";

        private const string APPID_WebGL = "YOUR_DEVTODEV_WEBGL_APP_ID";
        private const string KEY_WebGL = "YOUR_DEVTODEV_WEBGL_SECRET_KEY";

        /// <summary>
        /// Static, and set only after Initialize; nothing here resets it to false.
        /// </summary>
        public static bool IsReady = false;

        [SerializeField]
        private bool _useDebugLogs;

        /// <summary>
        /// Per instance; it limits PlayerEnterInGame to one send even if the server data arrives
        /// again.
        /// </summary>
        private bool _needSendStartAnalytic = true;

        protected override void Awake()
        {
            DontDestroyOnLoad(gameObject);

            base.Awake();

            DevToDev.Analytics.SetActiveLog(_useDebugLogs);

            Dispatcher.Subscribe(EventId.ServerDataReceived, OnServerDataReceived, 3);
            Dispatcher.Subscribe(EventId.AfterHangarInit, OnAfterHangarInit, 3);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            Dispatcher.Unsubscribe(EventId.ServerDataReceived, OnServerDataReceived);
            Dispatcher.Unsubscribe(EventId.AfterHangarInit, OnAfterHangarInit);
        }

        /// <summary>
        /// Each call sets the user id and app version and runs Initialize again with the default
        /// app id and key.
        /// </summary>
        private static void DevToDevInitWithUserId(string userId)
        {
            var appID = APPID_DEFAULT;
            var key = KEY_DEFAULT;

            appID = APPID_DEFAULT;
            key = KEY_DEFAULT;


            DevToDev.Analytics.UserId = userId;
            DevToDev.Analytics.ApplicationVersion = Application.version;
            DevToDev.Analytics.Initialize(appID, key);
            IsReady = true;
        }

        private void OnServerDataReceived(EventId eId, EventInfo ei)
        {
            // The user id is the region's text followed directly by the profile id, with no
            // separator: region "EU" and profile 42 give "EU42".
            DevToDevInitWithUserId(string.Format( "{0}{1}" , Manager.Instance().Region, ProfileInfo.profileId) );

            // Must come after initialization, because SendEvent drops events until IsReady is
            // true.
            SendStartEvent();
        }

        private void SendStartEvent()
        {
            if (_needSendStartAnalytic)
            {
                _needSendStartAnalytic = false;
                var parametres = new CustomEventParams();
                parametres.AddParam("Region", Manager.Instance().Region.ToString());
                parametres.AddParam("Platform", Application.platform.ToString());
                DTDHelpTools.SendEvent("PlayerEnterInGame", parametres);
            }
        }

        private void OnAfterHangarInit(EventId id, EventInfo info)
        {
            // Skipped if the hangar loads before the server data has initialized the SDK.
            if (IsReady)
            {
                ForceSendBufferedEvents();
            }
        }

        private void ForceSendBufferedEvents()
        {
            DevToDev.Analytics.SendBufferedEvents();
        }
    }
}
