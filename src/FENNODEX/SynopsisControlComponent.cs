/*
 * Plays a synopsis as a sequence of Animator states, one per cut, each named from a prefix, an
 * order number and the cut index. SetData resets the state and starts the first cut. After that,
 * NextCut reschedules itself with Invoke after each cut's waitTime until the cut list runs out,
 * and then calls the end action once. GoToNextCut lets the user skip ahead by cancelling the
 * pending Invoke and advancing at once.
 */
using System;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class SynopsisControlComponent : MonoBehaviour
    {
        /// <summary>
        /// Serialized list of cuts. Cut N uses entry N; a missing or null entry ends the synopsis.
        /// </summary>
        public List<CutData>    _cutDataList    = new List<CutData>();
        private const float     BASE_BLOCKING_TIME              = 0.3f;
        /// <summary>
        /// Builds names like "intro_03_0" from prefix "intro", order 3 and cut 0. The order is
        /// padded to two digits.
        /// </summary>
        private const string    SYNOPSIS_ANIMATION_NAME_FRAME   = "{0}_{1:D2}_{2}";

        private Animator        _animator               = null;
        private string          _animationPrefix        = string.Empty;
        private int             _animationOrder         = 0;
        private int             _currentCutOrder        = 0;
        private Action          _synopsisEndAction      = null;
        private bool            _isSynopsisEnd          = false;
        private bool            _isInitialize           = false;

        [Serializable]
        public class CutData
        {
            public float                    waitTime                = 0.0f;
            public string                   bgmSoundName;
        }

        /// <summary>
        /// Deactivates the object after finding the Animator, so the synopsis stays hidden until
        /// SetData activates it.
        /// </summary>
        public void Initialize()
        {
            if(this._isInitialize == true) return;

            this._animator             = this.gameObject.GetComponentInChildren<Animator>();
            this.gameObject.SetActive(false); // true로 해줬기 떄문에 여기서 세팅

            this._isInitialize         = true;
        }

        /// <summary>
        /// Resets the cut index and end flag, so the same component can replay with a new prefix
        /// and end action.
        /// </summary>
        public void SetData(string animationPrefix, int animationOrder, Action endAction)
        {
            if(false == this._isInitialize)
            {
                this.Initialize();
            }

            this._animationPrefix           = animationPrefix;
            this._animationOrder            = animationOrder;
            this._synopsisEndAction         = endAction;
            this._currentCutOrder           = 0;
            this._isSynopsisEnd             = false;

            this.gameObject.SetActive(true);
            
            
            this.NextCut(); // 시작!
        }

        /// <summary>
        /// Stops playing effect sounds and cancels the scheduled NextCut. Without this, the skipped
        /// cut's timer would advance one extra cut.
        /// </summary>
        public void GoToNextCut()
        {
            MonoSingleton<EffectAudioController>.instance.StopAllEffectAudio();
            CancelInvoke("NextCut");
            this.NextCut();
        }

        /// <summary>
        /// The flag makes the end action run only once per SetData, even if NextCut or GoToNextCut
        /// are called again after the last cut.
        /// </summary>
        private void SynopsisEnd()
        {
            if(true == this._isSynopsisEnd) return;
            this._isSynopsisEnd = true;

            if(null != this._synopsisEndAction)
            {
                this._synopsisEndAction();
            }
        }

        /// <summary>
        /// Each call, including the one that ends the sequence, blocks UI events for 0.3 seconds,
        /// so rapid skip taps cannot run past several cuts at once.
        /// </summary>
        private void NextCut()
        {
            // 그냥 이벤트 블록 걸기
            MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(true, EventBlockType.None, -1, BASE_BLOCKING_TIME);

            if(this._currentCutOrder >= this._cutDataList.Count)
            {
                this.SynopsisEnd();
                return;
            }

            CutData cutData = this._cutDataList[this._currentCutOrder];

            if(null == cutData)
            {
                this.SynopsisEnd();
                return;
            }

            // Sound도 진행해 줌, BGM, BGM이펙트, Soudn Effect가 다를 수 있음
            string bgmSoundName = cutData.bgmSoundName;

            if(false == string.IsNullOrEmpty(bgmSoundName))
            {
                MonoSingleton<BGMController>.instance.SetBGM(bgmSoundName, false, 1.0f);
            }

            // 이펙트 사운드도 연출 시점에서 진행하기 위해, Animator의 Child에 Script 집어 넣었음

            // 애니메이션 세팅
            string animationName = string.Format(SYNOPSIS_ANIMATION_NAME_FRAME, this._animationPrefix, this._animationOrder, this._currentCutOrder);

            Debug.LogWarning("[SynopsisControlComponent] NextCut, animationName : " + animationName);

            // Plays a state named after the current cut before the index is incremented, so the
            // first cut plays index 0.
            this._animator.Play(animationName);

            // 다음 컷으로 세팅
            this._currentCutOrder++;
            float waitTime = cutData.waitTime;

            // Invoke finds the method by its name string, so renaming NextCut breaks this
            // scheduling and the CancelInvoke in GoToNextCut.
            this.Invoke("NextCut", waitTime);
        }
    }
}
