/*
 * Plays effect sounds from a serialized folder. The localized variant adds the current nation
 * suffix to the sound name and plays only when that nation is in the serialized list. The
 * non-localized variant always plays.
 */
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class SynopsisEffectAudioPlayComponent : MonoBehaviour
    {
        [SerializeField] private bool                           _isBundle               = false;
        /// <summary>
        /// Decided once in Awake. A later change of language does not update it.
        /// </summary>
        private bool                                            _isCurrentLocalizingUsable = false;
        [SerializeField] private List<LocalizingNations>        _usingLocalizingNationList = new List<LocalizingNations>();

        [SerializeField] private string _effectSoundParentPath  = string.Empty;

        /// <summary>
        /// Sets the flag when any entry in the list equals the current nation; an empty list leaves
        /// it false.
        /// </summary>
        private void Awake()
        {
            LocalizingNations currentLocalizingNation = TableSingleton<StringTableLoader>.instance.localizing;
            
            for(int i = 0; i < this._usingLocalizingNationList.Count; i++)
            {
                if(currentLocalizingNation == this._usingLocalizingNationList[i])
                {
                    this._isCurrentLocalizingUsable = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Adds the lowercase current nation string to audioName, so a nation-specific file must
        /// exist for each listed nation.
        /// </summary>
        public void PlaySound(string audioName)
        {
            if(false == this._isCurrentLocalizingUsable) return;

            if(true == string.IsNullOrEmpty(this._effectSoundParentPath))
            {
                Debug.LogError("[SynopsisEffectAudioPlayComponent] PlaySound, _effectSoundParentPath is null or empty");
                return;
            }

            ResourceLoader.PlayEffectSound(this._effectSoundParentPath, audioName + FENNODEXUtil.GetCurrentLocalizingNationLowerString(), _isBundle, 0.0f, 0, 1.0f);
        }

        /// <summary>
        /// 언어 상관없이 논현지화된 사운드를 재생합니다.
        /// </summary>
        /// <param name="audioName">재생할 사운드 이름</param>
        public void PlayNonLocalizingSound(string audioName)
        {
            if (true == string.IsNullOrEmpty(this._effectSoundParentPath))
            {
                Debug.LogError("[SynopsisEffectAudioPlayComponent] PlayNonLocalizingSound, _effectSoundParentPath is null or empty");
                return;
            }

            ResourceLoader.PlayEffectSound(this._effectSoundParentPath, audioName, _isBundle, 0.0f, 0, 1.0f);
        }
    }
}
