/*
 * Base behaviour for one quest row in the event popup: it finds its widgets among numbered child
 * objects, binds one quest's table entry and progress record, and draws title, progress bar, count
 * label, receive button and all-complete marker from them. Initialize must run before SetData,
 * since SetUI reads the cached widgets, and its guard makes the lookups and the click binding
 * happen once. Subclasses read the stored data through protected properties and redraw after
 * base.SetData. Owners register a receive callback and a refresh callback; the base only forwards
 * clicks to the first and leaves the second for subclasses to call.
 */
namespace FENNODEX {
    using QUADABEX;
	using System.Collections.Generic;
	using UnityEngine;

    public abstract class EventPopupQuestTargetBase : MonoBehaviour {
		private enum Parts {
			QuestDetailTitleLabel = 1,
			ProgressBar =			2,
			ProgressLabel =			3,
			ReceiveButton =			4,
            AllCompleteObj =        5,
        }

		/// <summary>
		/// Child objects keyed by integer. Each widget is taken only if its key is present, so a
		/// prefab may omit any of them.
		/// </summary>
		private Dictionary<int, GameObject> _parts;

		private UILabel _questDetailTitleLabel;
		private UISlider _progressBarSlider;
		protected UILabel _progressLabel;
		protected UIButton _receiveButton;
        protected GameObject _allCompleteObj;

        private TableQuestDetailData _questDetailTableData;
        private AchievementData _progressQuestData;
        private System.Action _receiveClickAction;
        private System.Action _refreshUIAction;
        private bool _isReceivable;
        private bool _isInitialize;

		protected EventPopupQuestTargetBase() {
		}

        protected Dictionary<int, GameObject> parts { get { return _parts; } }
        protected TableQuestDetailData questDetailTableData { get { return _questDetailTableData; } }
        public AchievementData progressQuestData { get { return _progressQuestData; } }
        protected System.Action refreshUIAction { get { return _refreshUIAction; } }
        protected bool isReceivable { get { return _isReceivable; } }

        public virtual void Initialize() {
            if (_isInitialize) { return; }

			_parts = this.gameObject.GetChildList<GameObject>();
			if (_parts.ContainsKey((int)Parts.QuestDetailTitleLabel)) {
				_questDetailTitleLabel = parts[(int)Parts.QuestDetailTitleLabel].GetComponent<UILabel>();
            }
			if (_parts.ContainsKey((int)Parts.ProgressBar)) {
				_progressBarSlider = parts[(int)Parts.ProgressBar].GetComponent<UISlider>();
			}
			if (_parts.ContainsKey((int)Parts.ProgressLabel)) {
				_progressLabel = parts[(int)Parts.ProgressLabel].GetComponent<UILabel>();
			}
			if (_parts.ContainsKey((int)Parts.ReceiveButton)) {
				_receiveButton = parts[(int)Parts.ReceiveButton].GetComponent<UIButton>();
                // Bound only once because of the _isInitialize guard. The call is virtual, so a
                // subclass's ReceiveButtonClick override is what receives the click.
                EventDelegate.Add(_receiveButton.onClick, ReceiveButtonClick);
            }
            if (_parts.ContainsKey((int)Parts.AllCompleteObj)) {
                _allCompleteObj = parts[(int)Parts.AllCompleteObj];
            }

            _isInitialize = true;
        }

        public virtual void SetData(TableQuestDetailData questDetailTableData_, AchievementData progressQuestData_) {
            _questDetailTableData = questDetailTableData_;
            _progressQuestData = progressQuestData_;
            // The goal counts as reached when progress meets or passes the target, e.g. 10 of 10
            // or 12 of 10. Both arguments are dereferenced here without null checks, so callers
            // must pass non-null data.
            _isReceivable = _progressQuestData.count >= _questDetailTableData.questCount;

            SetUI();
        }

        private void SetUI() {
            if (_questDetailTitleLabel != null) {
                _questDetailTitleLabel.gameObject.SetActive(!_progressQuestData.isComplete);
                _questDetailTitleLabel.text = _questDetailTableData.questTitle;
            }

			if (_progressBarSlider != null) {
				if (_progressQuestData.isComplete) {
					_progressBarSlider.gameObject.SetActive(false);
				} else {
                    // Bar and label are hidden once the target is reached, leaving the receive
                    // button in their place.
                    _progressBarSlider.gameObject.SetActive(!_isReceivable);

                    // Both sides are cast to float so that 3 of 10 gives 0.3 rather than integer
                    // 0.
                    var progressRate = ((float) _progressQuestData.count / (float) _questDetailTableData.questCount);
                    _progressBarSlider.value = progressRate;
                }
			}
			if (_progressLabel != null) {
                if (_progressQuestData.isComplete) {
                    _progressLabel.gameObject.SetActive(false);
                } else {
                    _progressLabel.gameObject.SetActive(!_isReceivable);
                    _progressLabel.text = _progressQuestData.count.ToString() + "/" + _questDetailTableData.questCount.ToString();
                }
			}

			if (_receiveButton != null) {
                if (_progressQuestData.isComplete) {
                    _receiveButton.gameObject.SetActive(false);
                } else {
                    _receiveButton.gameObject.SetActive(_isReceivable);
                }
            }

            if (_allCompleteObj != null) {
                // The marker appears only on a completed row whose quest link is negative; rows
                // with a link of zero or more never show it.
                if (_questDetailTableData.questLinkTableNo < 0) {
                    _allCompleteObj.SetActive(_progressQuestData.isComplete);
                } else {
                    _allCompleteObj.SetActive(false);
                }
            }
        }

        public void SetAllCompletObjectDeactive() {
            if (_allCompleteObj != null) {
                _allCompleteObj.SetActive(false);
            }
        }

        public void SetReceiveClickAction(System.Action receiveAction) {
            _receiveClickAction = receiveAction;
        }

        public void SetRefreshUIAction(System.Action refreshUIAction_) {
            _refreshUIAction = refreshUIAction_;
        }

        /// <summary>
        /// Only forwards to the callback set by SetReceiveClickAction, and does nothing if none is
        /// set.
        /// </summary>
        protected virtual void ReceiveButtonClick() {
            //ボタンの活性制御はSetUIで実施するのでここでは制御の必要がない
            if (_receiveClickAction != null) {
                _receiveClickAction();
            }
        }
    }
}
