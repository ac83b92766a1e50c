/*
 * Queues local notification requests in memory and hands them to a platform-specific scheduler in
 * one batch. Callers run Initialize first, which creates the queue and then calls the Init hook.
 * AddPushAlarmData stores each request with an absolute launch time. RegisterAllPushAlarm later
 * passes every queued entry to RegisterPushAlarm and empties the queue. The Android subclass
 * forwards scheduling and clearing to a Java object built in Init; the iOS subclass overrides no
 * hook, so calls on it only touch the queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    public abstract class LocalPushBase
    {
        public class BasePushAlarmInfo
        {
            /// <summary>
            /// The caller chooses this ID; nothing here generates one. RemovePushAlarmData matches
            /// on it, and the Android scheduler receives it.
            /// </summary>
            public int _pushRegisterID = 0;
            public string _pushLaunchTime;
            public string _pushTitle;
            public string _pushDescription;
            public BasePushAlarmInfo(string pushTitle, string pushDescription, string pushLaunchTime, int pushRegisterID = 0)
            {
                _pushRegisterID = pushRegisterID;
                _pushLaunchTime = pushLaunchTime;
                _pushTitle = pushTitle;
                _pushDescription = pushDescription;
            }
        }

        /// <summary>
        /// Holds pending requests; it stays null until Initialize runs.
        /// </summary>
        private List<BasePushAlarmInfo> _pushAlarmInfoList;

        public void Initialize()
        {
            _pushAlarmInfoList = new List<BasePushAlarmInfo>();
            Init();
        }

        public int AddPushAlarmData(string pushTitle, string pushDescription, int pushLaunchDelayMillisecond, int pushRegisterID = 0)
        {
            // The delay becomes an absolute time right here, so 3600000 ms means one hour after
            // this call, not after registration. The default string format uses the current
            // culture and drops fractions of a second.
            string pushLaunchTime = DateTime.Now.AddMilliseconds(pushLaunchDelayMillisecond).ToString();
            BasePushAlarmInfo pushAlarm = new BasePushAlarmInfo(pushTitle, pushDescription, pushLaunchTime, pushRegisterID);
            _pushAlarmInfoList.Add(pushAlarm);
            // Hands back the caller's ID unchanged, so requests added with the same ID cannot be
            // told apart later.
            return pushRegisterID;
        }

        public void RemovePushAlarmData(int pushRegisterID)
        {
            foreach (BasePushAlarmInfo pushAlarm in _pushAlarmInfoList)
            {
                if (pushAlarm._pushRegisterID != pushRegisterID)
                    continue;

                // Only the first entry with a matching ID is removed. The break is required,
                // because enumerating a List after Remove throws InvalidOperationException.
                _pushAlarmInfoList.Remove(pushAlarm);
                break;
            }
        }

        public void RegisterAllPushAlarm()
        {
            // Returns quietly when Initialize has not run yet.
            if (_pushAlarmInfoList == null)
                return;

            foreach (BasePushAlarmInfo pushAlarmInfo in _pushAlarmInfoList)
            {
                RegisterPushAlarm(pushAlarmInfo);
            }
            // Clearing after registering hands each request over once, so a later call only
            // schedules what was added since.
            _pushAlarmInfoList.Clear();
        }

        public void RemoveRegisterAllPushAlarm()
        {
            RemoveAllDisplayingPushAlarm();
        }

        protected virtual void Init() { }
        protected virtual void RegisterPushAlarm(BasePushAlarmInfo pushAlarmInfo) { }
        protected virtual void RemoveRegisterPushAlarm(int registerPushID) { }
        protected virtual void RemoveAllDisplayingPushAlarm() { }
    }

    public class LocalPushForiOS : LocalPushBase
    {
        public LocalPushForiOS()
        {

        }
    }

    public class LocalPushForAndroid : LocalPushBase
    {
        private AndroidJavaObject _androidNativeObject = null;

        public LocalPushForAndroid()
        {

        }

        protected override void Init()
        {
            Debug.LogWarning("[LocalPushForAndroid] Init, AndroidLocalPush");
            // Every later Call goes to this object, so Init must run before RegisterPushAlarm or
            // either removal hook.
            _androidNativeObject = new AndroidJavaObject("com.sellevik.localpush.ParanoidPushManager");    
        }

        protected override void RegisterPushAlarm(BasePushAlarmInfo pushAlarm)
        {
            // Parses the string built in AddPushAlarmData back into a time, using the same current
            // culture.
            DateTime dateTime = Convert.ToDateTime(pushAlarm._pushLaunchTime);
            // Gives the remaining time in milliseconds. For a launch time 90 seconds ahead,
            // 900,000,000 ticks divided by 10,000 gives 90,000.
            long delayMillisecond = (dateTime - DateTime.Now).Ticks / TimeSpan.TicksPerMillisecond;

            if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                Debug.Log("[LocalPushForAndroid] RegisterPushAlarm, regID=" + pushAlarm._pushRegisterID + ", LaunchTime= " + dateTime + ", currentTime= " + DateTime.Now + ", delayMillisecond= " + delayMillisecond);

            // A launch time that has already passed is dropped without being scheduled.
            if (delayMillisecond < 0)
                return;

            _androidNativeObject.Call("RegisterAlarm", pushAlarm._pushRegisterID, delayMillisecond, pushAlarm._pushTitle, pushAlarm._pushDescription);
        }

        protected override void RemoveRegisterPushAlarm(int registerPushID)
        {
            _androidNativeObject.Call("RemoveAlarm", registerPushID);
        }

        protected override void RemoveAllDisplayingPushAlarm()
        {
            _androidNativeObject.Call("RemoveAllNotification");
        }
    }
}
