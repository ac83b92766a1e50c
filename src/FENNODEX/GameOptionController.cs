/*
 * Stores player options in EncryptedPlayerPrefs, under "GOP_" plus the OptionFlag name, and
 * applies each one to the engine or the audio controllers. Each Get method reads the stored value
 * once, caches it in one of three dictionaries (int, bool or float) and returns the cached value
 * after that. Each Set method writes storage and cache together, then calls ProcessTings so the
 * change takes effect at once. LoadOptionValueAndProcessing applies every flag, which also fills
 * the caches. The push notification setting lives only in memory and drives topic subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class GameOptionController : GSingleton<GameOptionController>
    {
        public enum OptionFlag
        {
            FPS,
            BGM_SOUND,
            EFFECT_SOUND,
            POWER_SAVING,
            VIBRATE,
            NUM,
        }

        public enum FPSOption
        {
            kLow,
            kHigh,
        }

        private const string GAME_OPTION_PREFIX = "GOP_";
        private bool _isPushNotificationEnable;
        private Dictionary<OptionFlag, int> _gameOptionFlag = new Dictionary<OptionFlag, int>();
        private Dictionary<OptionFlag, bool> _gameOptionEnable = new Dictionary<OptionFlag, bool>();
        private Dictionary<OptionFlag, float> _gameOptionValue = new Dictionary<OptionFlag, float>();

        public bool isPushNotificationEnable
        {
            get
            {
                return _isPushNotificationEnable;
            }
        }

        public void LoadOptionValueAndProcessing()
        {
            // Walks the enum values from 0 to NUM-1, that is FPS through VIBRATE, so NUM must stay
            // the last member and the values must stay contiguous.
            for (int i = 0; i < (int)OptionFlag.NUM; i++)
            {
                ProcessTings((OptionFlag)i);
            }
        }

        private string GetPlayerPrefsKey(OptionFlag flag)
        {
            // The key is built from the enum member's name, for example "GOP_FPS", so renaming a
            // member makes its saved value unreachable.
            return GAME_OPTION_PREFIX + flag.ToString();
        }


        #region Flag
        public void SetSettingFlag(OptionFlag flag, int value)
        {
            string key = GetPlayerPrefsKey(flag);
            EncryptedPlayerPrefs.SetInt(key, value);
            _gameOptionFlag[flag] = value;

            ProcessTings(flag);
        }

        public int GetSettingFlag(OptionFlag flag, int defaultValue = 0)
        {
            // The default applies only to the first read of a flag; once the value is cached,
            // later calls return it whatever defaultValue they pass.
            if (!_gameOptionFlag.ContainsKey(flag))
            {
                string key = GetPlayerPrefsKey(flag);
                _gameOptionFlag.Add(flag, EncryptedPlayerPrefs.GetInt(key, defaultValue));
            }

            return _gameOptionFlag[flag];
        }
        #endregion


        #region Boolean
        public void SetSettingBoolean(OptionFlag flag, bool use)
        {
            string key = GetPlayerPrefsKey(flag);
            EncryptedPlayerPrefs.SetInt(key, use ? 1 : 0);
            _gameOptionEnable[flag] = use;

            ProcessTings(flag);
        }

        public bool GetSettingBoolean(OptionFlag flag, bool defaultValue = false)
        {
            if (!_gameOptionEnable.ContainsKey(flag))
            {
                string key = GetPlayerPrefsKey(flag);
                // Booleans are stored as the ints 1 and 0; any stored value other than 1 reads as
                // false.
                _gameOptionEnable.Add(flag, EncryptedPlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1 ? true : false);
            }

            return _gameOptionEnable[flag];
        }
        #endregion


        #region Value
        public void SetSettingValue(OptionFlag flag, float value)
        {
            string key = GetPlayerPrefsKey(flag);
            EncryptedPlayerPrefs.SetFloat(key, value);
            _gameOptionValue[flag] = value;

            ProcessTings(flag);
        }

        public float GetSettingValue(OptionFlag flag, float defaultValue = 0.0f)
        {
            if (!_gameOptionValue.ContainsKey(flag))
            {
                string key = GetPlayerPrefsKey(flag);
                _gameOptionValue.Add(flag, EncryptedPlayerPrefs.GetFloat(key, defaultValue));
            }

            return _gameOptionValue[flag];
        }
        #endregion


        #region ProcessSetting
        public void ProcessTings(OptionFlag flag)
        {
            switch (flag)
            {
                case OptionFlag.FPS:
                    {
                        // With nothing stored, the default kHigh gives 60; a stored 0 (kLow) gives
                        // 30, and any other stored number leaves fps at 60.
                        int option = GetSettingFlag(flag, (int)FPSOption.kHigh);
                        int fps = 60;
                        switch ((FPSOption)option)
                        {
                            case FPSOption.kLow:
                                fps = 30;
                                break;
                            case FPSOption.kHigh:
                                fps = 60;
                                break;
                        }

                        Application.targetFrameRate = fps;
                    }
                    break;
                case OptionFlag.BGM_SOUND:
                    {
                        // Volumes default to 1.0 when nothing is stored.
                        var value = GetSettingValue(flag, 1.0f);
                        QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.SetBGMVolume(value);
                    }
                    break;
                case OptionFlag.EFFECT_SOUND:
                    {
                        var value = GetSettingValue(flag, 1.0f);

                        QUADABEX.MonoSingleton<QUADABEX.EffectAudioController>.instance.SetEffectAudioVolume(value);

                        // The same effect volume also sets NGUI's UI sound volume.
                        NGUITools.soundVolume = value;
                    }
                    break;
                case OptionFlag.POWER_SAVING:
                    {
                        var isOn = GetSettingBoolean(flag);

                        // With power saving off (the default), NeverSleep keeps the screen awake;
                        // with it on, the device's own sleep setting applies.
                        Screen.sleepTimeout = isOn ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
                    }
                    break;
                case OptionFlag.VIBRATE:
                    {
                        // This only reads the stored value (default true), which fills the cache;
                        // no engine setting changes here.
                        bool flash = GetSettingBoolean(flag, true);
                    }
                    break;
            }
        }
        #endregion



        #region Notification
        public void SetPushNotificationEnable(bool isEnable)
        {
            // Nothing here saves the flag, so it resets when the singleton is rebuilt.
            _isPushNotificationEnable = isEnable;

            // First unsubscribes the topic of every nation the language table lists as selectable.
            // Then, only when enabled, it subscribes to the topic of the current localizing, so
            // calling this again after a language change moves the subscription. Topic names are
            // LocalizingNations member names.
            var languageSettingTableData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);
            var languageSettingTableDataEnumerator = languageSettingTableData.GetSettingAbleLocalizingNationsEnumerator();

            var nation = QUADABEX.LocalizingNations.NONE;
            while (languageSettingTableDataEnumerator.MoveNext())
            {
                nation = (QUADABEX.LocalizingNations)languageSettingTableDataEnumerator.Key;
                FirebaseNotificationManager.instance.UnSubscribeTopic(nation.ToString());
            }

            if (isEnable)
            {
                FirebaseNotificationManager.instance.SubscribeTopic(TableSingleton<QUADABEX.StringTableLoader>.instance.localizing.ToString());
            }
        }
        #endregion
    }
}
