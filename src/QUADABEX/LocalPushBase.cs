/*
 * Keeps a table of scheduled local push alarms keyed by register ID and saves it as JSON in
 * PlayerPrefs. The actual platform scheduling is left to subclasses through four empty virtual
 * hooks. Initialize must run first: it creates the dictionary, reloads the saved entries, prunes
 * and re-saves them, then calls Init. Each add or remove edits the dictionary, calls the matching
 * hook and rewrites PlayerPrefs, and every write first drops entries whose launch time has passed.
 * RegisterAllPushAlarm and RemoveRegisterAllPushAlarm replay the remaining entries into the hooks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using JsonFx.Json;

namespace QUADABEX
{
    public class LocalPushBase
    {
		/// <summary>
		/// PlayerPrefs key that holds the whole alarm table as a single JSON object.
		/// </summary>
		private const string PLAYERPREFS_KEY = "PUSH_ALARM_DATA";
		
        /// <summary>
        /// Null until Initialize runs, and every other public method dereferences it.
        /// </summary>
        protected Dictionary<int, BasePushAlarmInfo> _basePushAlarmInfoDictionary;

        public LocalPushBase()
        {
        }
        protected int GetPushID()
        {
	        // The counter is kept in PlayerPrefs across sessions and starts at 0, so the first ID
	        // returned is 1 and 0 stays free as the "assign one" value in AddPushAlarmData.
	        int count = PlayerPrefs.GetInt("PUSH_COUNTER", 0);
	        count++;
	        PlayerPrefs.SetInt("PUSH_COUNTER", count);
	        return count;
        }
        private BasePushAlarmInfo GetPushInfo(int pushRegisterID)
        {
            if (_basePushAlarmInfoDictionary.ContainsKey(pushRegisterID) == false)
                return null;

            return _basePushAlarmInfoDictionary[pushRegisterID];
        }
        private void RemovePassedPushAlarm()
        {
            Dictionary<int, BasePushAlarmInfo> newPushAlarmInfoDictionary = new Dictionary<int, BasePushAlarmInfo>();

            TimeSpan diff;
            BasePushAlarmInfo basePushAlarmInfo = null;
            IDictionaryEnumerator iEnumerator = (IDictionaryEnumerator)_basePushAlarmInfoDictionary.GetEnumerator();
            while (iEnumerator.MoveNext())
            {
                basePushAlarmInfo = iEnumerator.Value as BasePushAlarmInfo;

                // Parses back the local-time string written by AddPushAlarmData; an alarm due 5 s
                // ago gives a negative TotalMilliseconds and is not copied, and one due exactly
                // now is dropped too.
                diff = Convert.ToDateTime(basePushAlarmInfo._pushLaunchTime) - DateTime.Now;
                if (diff.TotalMilliseconds > 0)
                    newPushAlarmInfoDictionary.Add((int)iEnumerator.Key, basePushAlarmInfo);
            }

            // A new dictionary is built instead of removing entries during enumeration, which
            // would invalidate the enumerator.
            _basePushAlarmInfoDictionary = newPushAlarmInfoDictionary;
        }
        private void UpdatePushDataTextFile()
        {
            // Pruning runs on every save, so the stored JSON holds only alarms still in the future
            // at save time.
            RemovePassedPushAlarm();
	        
	        var jsonPushDataString = JsonWriter.Serialize(_basePushAlarmInfoDictionary);

	        PlayerPrefs.SetString(PLAYERPREFS_KEY, jsonPushDataString);
        }
        public void Initialize()
        {
			_basePushAlarmInfoDictionary = new Dictionary<int, BasePushAlarmInfo>();
			
			string basePushAlarmInfoJsonData = PlayerPrefs.GetString(PLAYERPREFS_KEY, "{}");
			
			// JSON object keys come back as strings, so the table is read with string keys and
			// converted to int below.
			var infoDic = JsonReader.Deserialize<Dictionary<string, BasePushAlarmInfo>>(basePushAlarmInfoJsonData);
			
			
			IDictionaryEnumerator iEnumerator = (IDictionaryEnumerator)infoDic.GetEnumerator();
			while (iEnumerator.MoveNext())
			{
				string keyString = iEnumerator.Key as string;

				int key = 0;
				// Keys that are not integers are skipped without error instead of failing the
				// whole load.
				if (int.TryParse(keyString, out key) == false)
					continue;

				_basePushAlarmInfoDictionary.Add(key, iEnumerator.Value as BasePushAlarmInfo);
			}
	        
            // Rewrites storage at once, so expired or unparsable entries are also removed from
            // PlayerPrefs.
            UpdatePushDataTextFile();

            Init();
        }
        public int AddPushAlarmData(string pushTitle,string pushDescription, int pushLaunchMillisecond, int pushRegisterID = 0)
        {
            BasePushAlarmInfo basePushAlarmInfo = new BasePushAlarmInfo();

            // 0 means "generate a new ID"; any other value may replace an existing alarm with the
            // same ID.
            if (pushRegisterID == 0)
                basePushAlarmInfo._pushRegisterID = GetPushID();
            else
                basePushAlarmInfo._pushRegisterID = pushRegisterID;

            // Launch time is now plus the delay, so 60000 ms gives a time one minute ahead, stored
            // as a culture-formatted string.
            basePushAlarmInfo._pushLaunchTime = System.DateTime.Now.AddMilliseconds(pushLaunchMillisecond).ToString();
            basePushAlarmInfo._pushTitle = pushTitle;
            basePushAlarmInfo._pushDescription = pushDescription;

            // On a duplicate ID the entry is overwritten and the hook is asked to unregister the
            // old alarm; the new one is only stored here, not registered.
            if (_basePushAlarmInfoDictionary.ContainsKey(basePushAlarmInfo._pushRegisterID))
            {
                Debug.LogWarning("[LocalPushBase] AddPushAlarm, Already contain key= " + basePushAlarmInfo._pushRegisterID);
                _basePushAlarmInfoDictionary[basePushAlarmInfo._pushRegisterID] = basePushAlarmInfo;
                RemoveRegisterPushAlarm(basePushAlarmInfo._pushRegisterID);
            }
            else
            {
                _basePushAlarmInfoDictionary.Add(basePushAlarmInfo._pushRegisterID, basePushAlarmInfo);
            }

            Debug.Log("[LocalPushBase] AddPushAlarm, ParanoidPush RegisterAlarm regID=" + basePushAlarmInfo._pushRegisterID + ", LaunchTime= " + basePushAlarmInfo._pushLaunchTime);

            UpdatePushDataTextFile();

            return basePushAlarmInfo._pushRegisterID;
        }
        public void RemovePushAlarmData(int pushRegisterID)
        {
            // Unknown IDs return early without calling the hook or touching storage.
            if (_basePushAlarmInfoDictionary.ContainsKey(pushRegisterID) == false)
                return;

            _basePushAlarmInfoDictionary.Remove(pushRegisterID);
            RemoveRegisterPushAlarm(pushRegisterID);


            Debug.Log("[LocalPushBase] RemovePushAlarm, ParanoidPush RemoveAlarm regID=" + pushRegisterID);

            UpdatePushDataTextFile();
        }
        public void RegisterAllPushAlarm()
        {
            // Saving first prunes past alarms, so only future ones reach RegisterPushAlarm.
            UpdatePushDataTextFile();

            BasePushAlarmInfo basePushAlarmInfo = null;
            IDictionaryEnumerator iEnumerator = (IDictionaryEnumerator)_basePushAlarmInfoDictionary.GetEnumerator();
            while (iEnumerator.MoveNext())
            {
                basePushAlarmInfo = iEnumerator.Value as BasePushAlarmInfo;
                RegisterPushAlarm(basePushAlarmInfo);
            }
        }
        public void RemoveRegisterAllPushAlarm()
        {
            UpdatePushDataTextFile();

            BasePushAlarmInfo basePushAlarmInfo = null;
            IDictionaryEnumerator iEnumerator = (IDictionaryEnumerator)_basePushAlarmInfoDictionary.GetEnumerator();
            while (iEnumerator.MoveNext())
            {
                basePushAlarmInfo = iEnumerator.Value as BasePushAlarmInfo;
                RemoveRegisterPushAlarm(basePushAlarmInfo._pushRegisterID);
            }
            
            // After each stored alarm is unregistered, this hook also clears alarms that are
            // already displayed.
            RemoveAllDisplayingPushAlarm();
        }
        /// <summary>
        /// These hooks do nothing here; subclasses supply the platform calls.
        /// </summary>
        protected virtual void Init()
        {
        }
        protected virtual void RegisterPushAlarm(BasePushAlarmInfo pushAlarm)
        {
        }
        protected virtual void RemoveRegisterPushAlarm(int registerPushID)
        {
        }
        protected virtual void RemoveAllDisplayingPushAlarm()
        {
        }

        /// <summary>
        /// JsonFx serializes these public fields into the PlayerPrefs JSON, with the launch time
        /// kept as text.
        /// </summary>
        protected class BasePushAlarmInfo
        {
            public int _pushRegisterID;
            public string _pushLaunchTime;
            public string _pushTitle;
            public string _pushDescription;
        }

    }
}
