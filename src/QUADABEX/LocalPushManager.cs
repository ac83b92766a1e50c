/*
 * Picks the local notification backend for the running platform and decides when queued
 * notifications are handed to it. Initialize runs on singleton setup, or lazily from the pause and
 * quit callbacks. On Android or iOS it builds, initializes and clears the backend; on other
 * platforms the plugin stays not ready and public calls return early. Game code queues alarms
 * through AddPushAlarmData and registers callbacks. On pause or quit with notifications enabled,
 * the callbacks run, the queue is registered, and resuming removes displayed notifications.
 */
using System;
using System.Collections.Generic;

namespace QUADABEX
{
    public class LocalPushManager : MonoSingleton<LocalPushManager>
    {
        /// <summary>
        /// Rows of the push notification table (909) that the game schedules itself. Alarms are
        /// removed by this number, so the row's registerID is expected to equal it.
        /// </summary>
        public enum LocalPushCode
        {
            kKingdomIndividualDonationRequestAble = 1,
            kKingdomIndividualDonationRequestFinish = 2,
        }

        private const string LOCAL_PUSH_ENABLE_KEY = "LocalPushEnable";
        private LocalPushBase _localPush = null;

        /// <summary>
        /// True only on Android and iOS, and checked by every public entry point.
        /// </summary>
        private bool _isReadyPlugin = false;
        private bool _isInitialize = false;
        /// <summary>
        /// Starts false and has only a setter, so nothing is queued or registered until the game
        /// sets it true.
        /// </summary>
        private bool _isLocalPushEnable = false;

        /// <summary>
        /// These callbacks run on each pause or quit before the queue is registered, so any alarms
        /// they add are scheduled in the same batch.
        /// </summary>
        private List<Action> _pushAddWhenApplicationPauseAction = new List<Action>();

        public bool isLocalPushEnable
        {
            set { _isLocalPushEnable = value; }
        }

        protected override void OnInitialize()
        {
            Initialize();
        }

        private void Initialize()
        {
            if (_isInitialize)
                return;

            switch (UnityEngine.Application.platform)
            {
                case UnityEngine.RuntimePlatform.Android:
                    _localPush = new LocalPushForAndroid();
                    _isReadyPlugin = true;
                    break;
                case UnityEngine.RuntimePlatform.IPhonePlayer:
                    _localPush = new LocalPushForiOS();
                    _isReadyPlugin = true;
                    break;
                case UnityEngine.RuntimePlatform.TizenPlayer:
                    _isReadyPlugin = false;
                    break;
                default:
                    _isReadyPlugin = false;
                    break;
            }

            if (!_isReadyPlugin)
                return;

            _localPush.Initialize();
            // Clears anything displayed from an earlier session right after startup; on iOS this
            // hook does nothing.
            _localPush.RemoveRegisterAllPushAlarm();
            // Set only on supported platforms, so elsewhere each pause or quit repeats the
            // platform check.
            _isInitialize = true;
        }

        public int AddPushAlarmData(string pushTitle, string pushDescription, int pushLaunchDelayMillisecond, int pushRegisterID = 0)
        {
            // Returns 0 when nothing is queued, which a caller cannot tell apart from a request
            // made with the default ID 0.
            if (!_isReadyPlugin)
                return 0;

            if (!_isLocalPushEnable)
                return 0;

            return _localPush.AddPushAlarmData(pushTitle, pushDescription, pushLaunchDelayMillisecond, pushRegisterID);
        }

        public void RemovePushAlarmData(int pushRegisterID)
        {
            if (!_isReadyPlugin)
                return;

            _localPush.RemovePushAlarmData(pushRegisterID);
        }

        public bool IsReadyLocalPushPlugin()
        {
            if (!_isReadyPlugin)
                return false;

            return _isReadyPlugin;
        }

        public void SetPushAddWhenApplicationPauseAction(Action action)
        {
            // Duplicate delegates are ignored, so adding the same method twice does not run it
            // twice per pause.
            if (_pushAddWhenApplicationPauseAction.Contains(action))
                return;

            _pushAddWhenApplicationPauseAction.Add(action);
        }

        void OnApplicationPause(bool paused)
        {
            if (!_isInitialize)
                Initialize();

            if (!_isReadyPlugin)
                return;

            if (paused)
            {
                if (_isLocalPushEnable)
                {                 
                    for (int i = 0; i < _pushAddWhenApplicationPauseAction.Count; ++i)
                    {
                        _pushAddWhenApplicationPauseAction[i].Invoke();
                    }

                    // Runs after the callbacks so their alarms are included, and leaves the queue
                    // empty.
                    _localPush.RegisterAllPushAlarm();
                }
            }
            else
            {
                // On resume the backend removes displayed notifications. The queue is not touched
                // here.
                _localPush.RemoveRegisterAllPushAlarm();
            }
        }

        void OnApplicationQuit()
        {
            if (!_isInitialize)
                Initialize();

            if (!_isReadyPlugin)
                return;

            // Quit repeats the pause path, so the callbacks run and the queue is registered here
            // as well.
            if (_isLocalPushEnable)
            {
                for (int i = 0; i < _pushAddWhenApplicationPauseAction.Count; ++i)
                {
                    _pushAddWhenApplicationPauseAction[i].Invoke();
                }

                _localPush.RegisterAllPushAlarm();
            }
        }
    }
}
