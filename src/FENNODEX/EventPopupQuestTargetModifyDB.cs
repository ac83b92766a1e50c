/*
 * Quest row variant that keeps the receive button visible with a lock overlay, instead of hiding
 * it while the goal is unmet. SetData rejects null inputs with a logged error; base.SetData then
 * draws the shared widgets, and this SetUI reworks the button afterwards. Clicks while the row is
 * locked or already complete show a toast with a failure sound instead of reaching the owner's
 * callback.
 */
namespace FENNODEX {
    using QUADABEX;
    using System.Collections.Generic;
    using UnityEngine;

    public class EventPopupQuestTargetModifyDB : EventPopupQuestTargetBase {
        private enum ReceiveBtnParts {
            BtnLock = 1,
        }

        private GameObject _receiveBtnLock;

        public EventPopupQuestTargetModifyDB() {
        }

        public override void Initialize() {
            base.Initialize();

            // Reads the _receiveButton set by base.Initialize without a null check, so the prefab
            // needs a receive button with a child keyed 1.
            Dictionary<int, GameObject> _receiveBtnParts = _receiveButton.gameObject.GetChildList<GameObject>();
            _receiveBtnLock = _receiveBtnParts[(int)ReceiveBtnParts.BtnLock];
        }

        public override void SetData(TableQuestDetailData questDetailTableData_, AchievementData progressQuestData_) {
            if (questDetailTableData_ == null) {
                QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupQuestTargetModifyDB] SetData, questDetailTableData is null...", null);
                return;
            }

            if (progressQuestData_ == null) {
                QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupQuestTargetModifyDB] SetData, progressQuestData is null...", null);
                return;
            }

            base.SetData(questDetailTableData_, progressQuestData_);

            // Must follow base.SetData. Otherwise the base's drawing would leave the button hidden
            // until the goal is reached.
            SetUI();
        }

        private void SetUI() {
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
                FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(1090), "Sound/Se/", "failure_sound");
                return;
            }

            base.ReceiveButtonClick();
        }
    }
}
