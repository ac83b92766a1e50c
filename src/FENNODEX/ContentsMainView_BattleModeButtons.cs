/*
 * Wraps one battle mode button GameObject. The constructor collects its tweeners, adds a
 * FENNODEXTimer, binds the click and gathers every widget for tinting, and takes the optional
 * label, timer, difficulty and lock children from integer-keyed child lookups. The lobby then sets
 * callbacks, lock and enable state. SetEventData starts a countdown to the event's start or end:
 * TimerAction writes the remaining time each tick, and TimeEndAction disables the button before
 * calling back. BattleLeagueButton adds limit and reward sub-buttons and a state switch that shows
 * at most one of the lock, limit and reward overlays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using QUADABEX;

namespace FENNODEX
{
    public partial class ContentsMainView : ContentsUIBase
    {
        public class BattleButton
        {
            GameObject _rootObejct = null;
            UIButton _rootButton = null;
            Action _buttonAction = null;
            UITweener _timerTweener = null;
            /// <summary>
            /// Every UITweener on the root object; SetActive(true) replays them all from the start.
            /// </summary>
            UITweener[] _directingTweeners = null;
            /// <summary>
            /// Widgets tinted by SetColor: the root button's widget, every direct child that has
            /// one, and the children of the timer icon.
            /// </summary>
            List<UIWidget> _widgetList = new List<UIWidget>();

            GameObject _timerIcon = null;
            UILabel _timerLabel = null;
            /// <summary>
            /// Prefix chosen by CheckEventData for the event state, placed before the remaining
            /// time in TimerAction; it stays "-" when the event is neither ready nor in progress.
            /// </summary>
            string _timerLabelText = string.Empty;

            UISprite _difficultyIcon = null;            
            UILabel _difficultyText = null;


            /// <summary>
            /// ButtonClick runs the action only when the button is not locked and is enabled.
            /// </summary>
            bool _isButtonActive = true;
            bool _isLock = false;
            protected UIButton _lockButton = null;
            protected UILabel _lockButtonLabel = null;
            Action _lockButtonAction = null;

            TableStageControlData _battleData = null;
            EventData _eventData = null;
            FENNODEXTimer _timer = null;
            Action _timeEndAction = null;

            /// <summary>
            /// Kept protected so BattleLeagueButton can look up its extra limit and reward children
            /// in the same dictionary.
            /// </summary>
            protected Dictionary<int, GameObject> _battelButtonParts;
            /// <summary>
            /// Child keys, all optional: any part missing from the prefab leaves its field null,
            /// and every method using one checks for null.
            /// </summary>
            private enum BattleButtonParts
            {
                kLabel = 1,
                
                kTimerIcon = 10,
                kTimerText= 11,
                
                kDifficultyIcon = 12,
                kDifficultyText = 13,
                
                kLock = 30,
            }
            private enum LockButtonParts
            {
                kLabel = 1,
            }

            public BattleButton(GameObject rootObject)
            {
                #region Battle Mode's UI Logic Binding
                _rootObejct = rootObject;
                _directingTweeners = _rootObejct.GetComponents<UITweener>();

                _timer = _rootObejct.AddComponent<FENNODEXTimer>();
                // The timer reports each tick to TimerAction and the end of the countdown to
                // TimeEndAction.
                _timer.SetTimerAction(TimerAction);
                _timer.SetTimeEndAction(TimeEndAction);

                _rootButton = _rootObejct.GetComponent<UIButton>();
                EventDelegate.Add(_rootButton.onClick, ButtonClick);
                _widgetList.Add(_rootButton.GetComponent<UIWidget>());                

                _battelButtonParts = TREE.GetChildList<GameObject>(_rootObejct);
                IDictionaryEnumerator itr = (IDictionaryEnumerator)_battelButtonParts.GetEnumerator();
                GameObject value = null;
                UIWidget tempWidget = null;
                while (itr.MoveNext())
                {                    
                    value = itr.Value as GameObject;
                    tempWidget = value.GetComponent<UIWidget>();
                    if(tempWidget != null)
                    {
                        _widgetList.Add(tempWidget);
                    }
                }

                if (_battelButtonParts.ContainsKey((int)BattleButtonParts.kTimerIcon))
                {
                    _timerIcon = _battelButtonParts[(int)BattleButtonParts.kTimerIcon];
                    _timerTweener = _timerIcon.GetComponentInChildren<UITweener>();

                    // The timer icon's own children are tinted too, so a disabled button greys the
                    // whole icon.
                    int iconChildCount = _timerIcon.transform.childCount;
                    for (int idx = 0; idx < iconChildCount; ++idx)
                    {
                        tempWidget = _timerIcon.transform.GetChild(idx).GetComponent<UIWidget>();
                        if (tempWidget != null)
                        {
                            _widgetList.Add(tempWidget);
                        }
                    }
                }
                if (_battelButtonParts.ContainsKey((int)BattleButtonParts.kTimerText))
                {
                    _timerLabel = _battelButtonParts[(int)BattleButtonParts.kTimerText].GetComponent<UILabel>();
                    // Shows "-" until SetEventData starts a countdown.
                    _timerLabel.text = "-";
                }

                if (_battelButtonParts.ContainsKey((int)BattleButtonParts.kDifficultyIcon))
                {
                    _difficultyIcon = _battelButtonParts[(int)BattleButtonParts.kDifficultyIcon].GetComponent<UISprite>();
                }

                if (_battelButtonParts.ContainsKey((int)BattleButtonParts.kDifficultyText))
                {
                    _difficultyText = _battelButtonParts[(int)BattleButtonParts.kDifficultyText].GetComponent<UILabel>();
                }

                if (_battelButtonParts.ContainsKey((int)BattleButtonParts.kLock))
                {
                    _lockButton = _battelButtonParts[(int)BattleButtonParts.kLock].GetComponent<UIButton>();
                    EventDelegate.Add(_lockButton.onClick, LockButtonClick);
                    Dictionary<int, GameObject> lockButtonParts = TREE.GetChildList<GameObject>(_lockButton.gameObject);
                    if (lockButtonParts.ContainsKey((int)LockButtonParts.kLabel))
                    {
                        _lockButtonLabel = lockButtonParts[(int)LockButtonParts.kLabel].GetComponent<UILabel>();
                        // Left empty until the lobby calls SetLockButtonLabel.
                        _lockButtonLabel.text = string.Empty;
                    }
                }
                #endregion                
            }

            #region Set..
            public void SetButtonAction(Action action)
            {                
                _buttonAction = action;
            }

            public void SetLockButtonAction(Action action)
            {
                _lockButtonAction = action;
            }
            public void SetTimeEndAction(Action action)
            {
                _timeEndAction = action;
            }

            /// <summary>
            /// Needs a non-null event; the stage data may be null and then only hides the
            /// difficulty UI.
            /// </summary>
            public void SetEventData(EventData eventData, TableStageControlData battleData)
            {
                _eventData = eventData;
                _battleData = battleData;
                CheckEventData();
            }

            private void CheckEventData()
            {
                DateTime current = new DateTime(1970, 1, 1);
                // Ticks count 100 ns steps, so subtracting the 1970 epoch and dividing by 10000
                // gives milliseconds since 1970 for CurrentEventState.
                double serverTime = (GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby).Ticks - current.Ticks) / 10000;
                EventState seasonState = _eventData.CurrentEventState(serverTime);
                _timerLabelText = "-";
                // READY counts down to the start time with string 283; PROGRESS counts down to the
                // end time with string 284. Any other state starts no timer.
                switch (seasonState)
                {
                    case EventState.READY: //Wait
                        _timerLabelText = TableUIString.GetUIString(283);
                        _timer.StartTimer(Util.ConvertUnixTimeToDateTime(_eventData.startTime));
                        break;
                    case EventState.PROGRESS: //Enable
                        _timerLabelText = TableUIString.GetUIString(284);                        
                        _timer.StartTimer(Util.ConvertUnixTimeToDateTime(_eventData.endTime));
                        break;                    
                }

                // Difficulty UI is reset first and shown again only with stage data: the icon
                // comes from BATTLE_MODE_DIFFICULTY_ICON by the stage's battleModeType and the
                // text is the stage name.
                if (_difficultyIcon != null)
                {
                    _difficultyIcon.gameObject.SetActive(false);
                }
                if (_difficultyText != null)
                {
                    _difficultyText.text = string.Empty;
                }                
                if (_battleData != null)
                {
                    if (_difficultyIcon != null)
                    {
                        _difficultyIcon.gameObject.SetActive(true);
                        _difficultyIcon.spriteName = PJConst.BATTLE_MODE_DIFFICULTY_ICON[_battleData.battleModeType];
                    }
                    if (_difficultyText != null)
                    {
                        _difficultyText.text = _battleData.name;
                    }
                }
            }

            /// <summary>
            /// Each activation restarts the entrance tweens, so the ladder and league swap in
            /// SetLeagueMode animates every time.
            /// </summary>
            public void SetActive(bool isActive)
            {
                _rootObejct.SetActive(isActive);
                if (isActive)
                {
                    for (int idx = 0; idx < _directingTweeners.Length; ++idx)
                    {
                        _directingTweeners[idx].ResetToBeginning();
                        _directingTweeners[idx].PlayForward();
                    }
                }
            }

            /// <summary>
            /// Sets the clickable flag and the UIButton's enabled state. With isDeactiveType true,
            /// disabling hides the whole root. Otherwise every widget and the timer label turn
            /// white or gray. The timer tween is reset and paused while disabled, and enabling also
            /// reactivates a hidden root.
            /// </summary>
            public void SetModeEnable(bool isActive, bool isDeactiveType = false)
            {
                _isButtonActive = isActive;
                _rootButton.enabled = _isButtonActive;
                if (isDeactiveType)
                {
                    _rootObejct.SetActive(_isButtonActive);
                }
                else
                {
                    Color buttonColor = _isButtonActive ? Color.white : Color.gray;
                    SetColor(buttonColor);
                    if (_timerLabel != null)
                    {
                        _timerLabel.color = buttonColor;
                    }
                }

                if (_timerTweener != null)
                {
                    _timerTweener.ResetToBeginning();
                    _timerTweener.enabled = _isButtonActive;
                }

                if (_isButtonActive)
                {
                    if (!_rootObejct.activeInHierarchy)
                    {
                        _rootObejct.SetActive(true);
                    }
                }
            }

            public void SetTimerUIActive(bool isActive)
            {
                if (_timerIcon != null)
                {
                    _timerIcon.SetActive(isActive);
                }
                if (_timerLabel != null)
                {
                    _timerLabel.gameObject.SetActive(isActive);
                }
            }

            public void SetDifficultyUIActive(bool isActive)
            {
                if (_difficultyIcon != null)
                {
                    _difficultyIcon.gameObject.SetActive(isActive);
                }
                if (_difficultyText != null)
                {
                    _difficultyText.gameObject.SetActive(isActive);
                }
            }

            private void SetColor(Color color)
            {
                int colorArrayCount = _widgetList.Count;
                for (int idx = 0; idx < colorArrayCount; ++idx)
                {
                    _widgetList[idx].color = color;
                }
            }

            /// <summary>
            /// Sets the flag that blocks ButtonClick and shows or hides the lock overlay; without a
            /// lock child only the flag changes.
            /// </summary>
            public void SetLock(bool isLock)
            {
                _isLock = isLock;

                if (_lockButton != null)
                {
                    _lockButton.gameObject.SetActive(_isLock);
                }
            }

            public void SetLockButtonLabel(string text)
            {
                if(_lockButtonLabel != null)
                {
                    _lockButtonLabel.text = text;
                }
            }

            #endregion

            #region Click Action
            private void ButtonClick()
            {
                if (_isLock)
                {
                    return;
                }

                if (_isButtonActive)
                {
                    if (_buttonAction != null)
                    {
                        _buttonAction();
                    }
                }
            }

            private void LockButtonClick()
            {
                if(_lockButtonAction != null)
                {
                    _lockButtonAction();
                }                
            }
            #endregion

            /// <summary>
            /// Writes the state prefix followed by the formatted remaining time on every timer
            /// tick.
            /// </summary>
            private void TimerAction(TimeSpan timeSpan)
            {
                if(_timerLabel != null)
                {
                    _timerLabel.text = _timerLabelText + FENNODEXUtil.GetDisplayTimeString(timeSpan);
                }
            }

            /// <summary>
            /// The button is disabled before the callback, so the lobby's refresh sees it already
            /// greyed.
            /// </summary>
            private void TimeEndAction()
            {
                SetModeEnable(false);

                if (_timeEndAction != null)
                {
                    _timeEndAction();
                }
            }
        }
        /// <summary>
        /// Adds the league-only children: a limit button (key 31) showing the join score and a
        /// reward button (key 32) with its item texture.
        /// </summary>
        public class BattleLeagueButton : BattleButton
        {
            private enum LeagueButtonParts
            {
                kLimit = 31,
                kReward = 32
            }

            private enum ChildParts
            {
                kLabel = 1,
                kRewardTexture = 2
            }
            
            UIButton _limitButton = null;
            UILabel _limitLabel = null;
            Action _limitButtonAction = null;

            UIButton _rewardButton = null;
            UITexture _rewardTexture = null;
            Action _rewardButtonAction = null;

            const string NORMAL_TROPHY = "trophy_1";
            const string LEAGUE_TROPHY = "trophy_2";

            public BattleLeagueButton(GameObject rootObject) : base(rootObject)
            {
                if(_battelButtonParts.ContainsKey((int)LeagueButtonParts.kLimit))
                {
                    _limitButton = _battelButtonParts[(int)LeagueButtonParts.kLimit].GetComponent<UIButton>();
                    EventDelegate.Add(_limitButton.onClick, LimitButtonClick);
                    Dictionary<int, GameObject> LimitButtonParts = TREE.GetChildList<GameObject>(_limitButton.gameObject);
                    if (LimitButtonParts.ContainsKey((int)ChildParts.kLabel))
                    {
                        _limitLabel = LimitButtonParts[(int)ChildParts.kLabel].GetComponent<UILabel>();
                        _limitLabel.text = string.Empty;
                    }
                }

                if(_battelButtonParts.ContainsKey((int)LeagueButtonParts.kReward))
                {
                    _rewardButton = _battelButtonParts[(int)LeagueButtonParts.kReward].GetComponent<UIButton>();
                    EventDelegate.Add(_rewardButton.onClick, RewardButtonClick);

                    Dictionary<int, GameObject> RewwardButtonParts = TREE.GetChildList<GameObject>(_rewardButton.gameObject);
                    if(RewwardButtonParts.ContainsKey((int)ChildParts.kRewardTexture))
                    {
                        _rewardTexture = RewwardButtonParts[(int)ChildParts.kRewardTexture].GetComponent<UITexture>();
                    }
                }
            }

            /// <summary>
            /// Needs the limit child with a label, since _limitLabel is written without a null
            /// check.
            /// </summary>
            public void SetLimitButton(int limitScore, Action action)
            {
                _limitLabel.text = limitScore.ToString();
                _limitButtonAction = action;
            }

            public void SetLeagueRewardButtonAction(Action action)
            {
                _rewardButtonAction = action;
            }

            public void LimitButtonClick()
            {
                if(_limitButtonAction != null)
                {
                    _limitButtonAction();
                }
            }

            public void RewardButtonClick()
            {
                if(_rewardButtonAction != null)
                {
                    _rewardButtonAction();
                }
            }

            /// <summary>
            /// Hides the lock, limit and reward overlays, then shows one. kOpen shows none, which
            /// leaves the main button usable unless SetLock has locked it. kReward loads the item
            /// box image for the reward of the previous league tier, from the box's route followed
            /// by its image name. All three overlay children must exist.
            /// </summary>
            public void SetLeagueButtonState(LeagueState leagueState)
            {
                _lockButton.gameObject.SetActive(false);
                _limitButton.gameObject.SetActive(false);
                _rewardButton.gameObject.SetActive(false);

                switch (leagueState)
                {
                    case LeagueState.kClose:
                        _lockButton.gameObject.SetActive(true);                        
                        break;

                    case LeagueState.kLimit:
                        _limitButton.gameObject.SetActive(true);
                        break;

                    case LeagueState.kReward:
                        _rewardButton.gameObject.SetActive(true);

                        LadderTier leagueRewardSetting = GSingleton<StorageUser>.instance.userData.leagueUserData.prevLeagueTier;
                        int itemNumber = TableLadderTier.GetLeagueTierReward((int)leagueRewardSetting);

                        string imageRoute = TableItemBox.GetItemBoxRoute(itemNumber) + TableItemBox.GetItemBoxImageName(itemNumber);
                        _rewardTexture.mainTexture = ResourceLoader.LoadResource<Texture>(imageRoute);
                        break;
                }
            }

            public enum LeagueState
            {
                kClose,
                kOpen,
                kReward,
                kLimit
            }
        }
    }
}
