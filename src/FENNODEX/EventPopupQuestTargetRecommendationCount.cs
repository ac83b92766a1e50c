/*
 * Quest row that counts recommendations, with the same lock-overlay receive button as the other
 * variants and its own rule for the count label. After base.SetData draws the shared widgets,
 * SetUI reshows the label and reworks the button, so its choices win over the base's. Clicks while
 * the goal is unmet or after completion get a toast and a failure sound; otherwise the base
 * forwards them to the owner's callback.
 */
namespace FENNODEX {
    using QUADABEX;
    using System.Collections.Generic;
    using UnityEngine;

    public class EventPopupQuestTargetRecommendationCount : EventPopupQuestTargetBase,
        EventPopupDetailAchievementButton.EventPopupDetailAchievementButtonTargetType {
        private enum ReceiveBtnParts {
            kButtonLock =	1,
		}

		private GameObject _receiveBtnLock;

        public EventPopupQuestTargetRecommendationCount() {
        }

        public override void Initialize() {
            base.Initialize();
            
            Dictionary<int, GameObject> _receiveBtnParts = _receiveButton.gameObject.GetChildList<GameObject>();
            _receiveBtnLock = _receiveBtnParts[(int) ReceiveBtnParts.kButtonLock];
        }

        public override void SetData(TableQuestDetailData questDetailTableData_, AchievementData progressQuestData_) {
            if (questDetailTableData_ == null) {
                QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupQuestTargetRecommendationCount] SetData, questDetailTableData is null...", null);
                return;
            }

            if (progressQuestData_ == null) {
                QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupQuestTargetRecommendationCount] SetData, progressQuestData is null...", null);
                return;
            }

            base.SetData(questDetailTableData_, progressQuestData_);

            SetUI();
        }

        /// <summary>
        /// Lets the owner hide the button after SetData; a later SetData shows it again for
        /// incomplete rows.
        /// </summary>
        public void SetReceiveButtonDeactive() {
            if (_receiveButton != null) {
                _receiveButton.gameObject.SetActive(false);
            }
        }

        //Set up by Data===

        private void SetUI() {
            // Skipped entirely for completed rows, which leaves the label hidden as the base set
            // it. For an incomplete row the label shows only when the user's current step
            // (detailTableNo) is at or before this row. Unlike the base, it stays visible after
            // the target is reached, so both 4/5 and 5/5 are displayed.
            if (_progressLabel != null && !progressQuestData.isComplete) {
                var activeCond =
                    progressQuestData.detailTableNo <= questDetailTableData.no &&
                    !progressQuestData.isComplete;
                _progressLabel.gameObject.SetActive(activeCond);
                _progressLabel.text = progressQuestData.count.ToString() + "/" + questDetailTableData.questCount.ToString();
            }

            if (_receiveButton != null) {
                if (progressQuestData.isComplete) {
                    _receiveButton.gameObject.SetActive(false);
                    _receiveBtnLock.SetActive(false);
                } else {
                    _receiveButton.gameObject.SetActive(true);
                    _receiveBtnLock.SetActive(!isReceivable);
                }
            }
        }

        //===Action
        protected override void ReceiveButtonClick() {
            if (!isReceivable || progressQuestData.isComplete) {
                FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(1061), "Sound/Se/", "failure_sound");
                return;
            }

            base.ReceiveButtonClick();
        }
    }
}
