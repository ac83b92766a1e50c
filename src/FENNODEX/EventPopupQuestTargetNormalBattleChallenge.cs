/*
 * Quest row for a battle challenge that, once completed, shows a countdown to its next refresh.
 * Initialize finds the timer panel (child 100) and its label, then adds a FENNODEXTimer component
 * whose per-tick and end callbacks feed this class. SetData draws the shared widgets through the
 * base, then shows and starts the timer only for a completed row whose quest link is not -1. When
 * the countdown ends, the callback given to SetTimeAndAction is called, if one is set.
 */
namespace FENNODEX {
    using QUADABEX;
    using System.Collections.Generic;
    using UnityEngine;

    public class EventPopupQuestTargetNormalBattleChallenge : EventPopupQuestTargetBase {
        private enum Parts {
            kNextTime =		100,
        }

        private enum NextTimeParts {
            kTimerLabel =   1,
        }
        
        private GameObject _timerObj;
        private UILabel _timerLabel;
		private FENNODEXTimer _timer;
        private System.Action _timeEndAction;

        public EventPopupQuestTargetNormalBattleChallenge() {

        }

        public override void Initialize() {
            base.Initialize();

            _timerObj = parts[(int)Parts.kNextTime];
            Dictionary<int, GameObject> timerParts = _timerObj.GetChildList<GameObject>();
            _timerLabel = timerParts[(int) NextTimeParts.kTimerLabel].GetComponent<UILabel>();

            // A new FENNODEXTimer component is added on each run past base.Initialize. This method has
            // no guard of its own, so repeated calls add more timers.
            _timer = this.gameObject.AddComponent<FENNODEXTimer>();
            _timer.SetTimerAction(TimerAction);
            _timer.SetTimeEndAction(TimeEndAction);
        }

		public override void SetData(TableQuestDetailData questDetailTableData_, AchievementData progressQuestData_) {
			if (questDetailTableData_ == null) {
				QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupQuestTargetNormalBattleChallenge] SetData, questDetailTableData is null...", null);
				return;
			}

			if (progressQuestData_ == null) {
				QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupQuestTargetNormalBattleChallenge] SetData, progressQuestData is null...", null);
				return;
			}

			base.SetData(questDetailTableData_, progressQuestData_);

			//タイマーの設定はここ
			if (progressQuestData.isComplete) {
                if (questDetailTableData.questLinkTableNo != -1) {
                    _timerObj.SetActive(true);
                    // nextRefreshTime is a Unix time, converted to a DateTime to serve as the
                    // countdown target.
                    _timer.StartTimer(Util.ConvertUnixTimeToDateTime(progressQuestData.nextRefreshTime), 0);
                } else {
                    _timerObj.SetActive(false);
                }
            } else {
                _timerObj.SetActive(false);
			}
        }

        public void SetTimeAndAction(System.Action action) {
            _timeEndAction = action;
        }

        /// <summary>
        /// Called by the timer with the remaining span; the label text comes from
        /// FENNODEXUtil.GetDisplayTimeString.
        /// </summary>
        private void TimerAction(System.TimeSpan timeSpan) {
            if (_timerLabel != null) {
                _timerLabel.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
            }
        }

        private void TimeEndAction() {
            if (_timeEndAction != null) {
                _timeEndAction();
            }
        }
    }
}
