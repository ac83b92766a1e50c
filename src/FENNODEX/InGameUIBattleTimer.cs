/*
 * Shows the remaining battle time and raises warnings as time runs low. OnInitialize finds the
 * directing child under key 100 and its time and countdown labels, then hides the whole object
 * until OpenView shows it and starts UpdateTimer. UpdateTimer waits until left time is 181 s or
 * less. It then refreshes the label once per whole second of play time while the state is PLAYING,
 * and stops when GAME_RESULT is reached. StartDirectionSkip speeds up the intro tweeners that
 * belong to group 104.
 */
using QUADABEX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    // 배틀타이머를 컨트롤한다.
    public class InGameUIBattleTimer : InGameUIBase
    {
        private TweenRotation _hurryUpEvent;
        private UILabel _timeLabel;

        private UILabel _countDown;
        /// <summary>
        /// Holds the play time at the last refresh. It is compared as an int, so the label changes
        /// only when the whole-second part of play time changes. It starts at 0, so no refresh
        /// happens until play time reaches 1 s.
        /// </summary>
        private double _prevTime;

        private GameObject _directingParent;

        private UITweener[] _startDirectionTweeners;

        private enum DirectingParentPart
        {
            kDirectingParent = 100
        };

        private enum Parts
        {
            kTimeLabel = 2,
            kCountDown
        };

        protected override void OnInitialize()
        {
            _hurryUpEvent = GetComponent<TweenRotation>();
            _directingParent = TREE.GetChildList(gameObject)[(int)DirectingParentPart.kDirectingParent];
            // Collected once here. StartDirectionSkip changes these same instances in place.
            _startDirectionTweeners = _directingParent.GetComponentsInChildren<UITweener>();

            Dictionary<int, GameObject> parts = TREE.GetChildList(_directingParent);

            _timeLabel = parts[(int)Parts.kTimeLabel].GetComponent<UILabel>();
            _countDown = parts[(int)Parts.kCountDown].GetComponent<UILabel>();

            _countDown.gameObject.SetActive(false);

            gameObject.SetActive(false);
        }

        public void OpenView()
        {
            gameObject.SetActive(true);

            StartCoroutine(UpdateTimer());
        }

        public void StartDirectionSkip()
        {
            // Lets a skip requested before initialization still find the tweeners.
            if(_isInitialize == false)
            {
                Initialize();
            }

            if(_startDirectionTweeners == null)
            {
                return;
            }

            for(int i = 0; i < _startDirectionTweeners.Length; ++i)
            {
                if(_startDirectionTweeners[i].tweenGroup == 104)
                {
                    // For example, a duration of 1.5 s becomes 0.6 s and a delay of 2.5 s becomes
                    // 0.5 s. A delay under 2 s goes negative, and each further call shrinks the
                    // values again.
                    _startDirectionTweeners[i].duration *= 0.4f;
                    _startDirectionTweeners[i].delay -= 2.0f;

                    // Turning enabled off and then on runs the component's disable and enable
                    // handling once with the new timing.
                    _startDirectionTweeners[i].enabled = false;
                    _startDirectionTweeners[i].enabled = true;
                }
            }
        }

        IEnumerator UpdateTimer()
        {
            TweenPosition timeLabelTween = _directingParent.GetComponent<TweenPosition>();

            // Checks every frame and holds the timer back until left time is 181 s or less.
            bool tmpBool = true;
            while (tmpBool)
            {
                tmpBool = BattleController.instance.battleManager.battleTimer.leftTimeSecond > 181.0;
                if (!tmpBool)
                    break;
                yield return null;
            }

            while(true)
            {
                // This is checked before the yield, so the countdown label hides and the coroutine
                // ends on the first pass that sees the result state.
                if(BattleController.instance.battleManager.playState == PlayState.GAME_RESULT)
                {
                    _countDown.gameObject.SetActive(false);
                    break;
                }

                yield return null;

                if(BattleController.instance.battleManager.playState != PlayState.PLAYING)
                {
                    continue;
                }

                double curTime = BattleController.instance.battleManager.battleTimer.playTimeSecond;

                if((int)_prevTime == (int)curTime)
                {
                    continue;
                }

                double leftTime = BattleController.instance.battleManager.battleTimer.leftTimeSecond;
                // A negative left time is clamped, so the label shows 00:00 instead of negative
                // digits.
                if(leftTime < 0)
                {
                    leftTime = 0;
                }

                _prevTime = curTime;
                // For example, a leftTime of 125.7 gives 2 minutes and 5 seconds, shown as
                // "02:05".
                _timeLabel.text = string.Format("{0:00}:{1:00}", (int)(leftTime / 60), (int)(leftTime % 60));

                // The branches are tested in order, so if the burning time were also 30 the
                // hurry-up effect would not run.
                if((int)leftTime == GSingleton<StageManager>.instance.curStageData.inGameBattleBurningTime)
                {
                    string bgmName = TableStage.GetMapTimeAttackSound((int)GSingleton<StorageBattle>.instance.ladderTier);
                    BGMController.instance.SetBGM(bgmName, true, 1.0f);

                    ResourceLoader.PlayEffectSound("Sound/Se/", "time_notice_sound", false);
                }
                else if((int)leftTime == 30)
                {
                    var begin = TweenColor.Begin(_timeLabel.gameObject, 1.0f, new Color(1.0f, 0.2f, 0.2f));
                    begin.style = UITweener.Style.PingPong;
                    _hurryUpEvent.enabled = true;

                    TweenScale.Begin(base.gameObject, 0.1f, Vector3.one * 1.05f);
                }
                else if(leftTime <= 10.0)
                {
                    ResourceLoader.PlayEffectSound("Sound/Se/", "time_count_sound", false);
                }
            }
        }
    }
}
