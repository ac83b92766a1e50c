/*
 * Shows a quest row whose target is a ranking tier. On top of what the base row draws, it adds a
 * world-info label naming the user's current tier and a lock overlay on the receive button.
 * SetData checks both inputs, lets the base store them and draw the shared widgets, then runs its
 * own SetUI, which overrides the base's receive-button visibility. A click on the receive button
 * is refused with a toast and a failure sound unless the goal is reached and the reward not yet
 * taken.
 */
namespace FENNODEX {
    using QUADABEX;
    using System.Collections.Generic;
    using UnityEngine;

    public class EventPopupQuestTargetAchieveRanking : EventPopupQuestTargetBase,
        EventPopupDetailAchievementButton.EventPopupDetailAchievementButtonTargetType {
        private enum Parts {
            WorldInfo = 100,
        }

        private enum WorldInfoParts {
            WorldLabel = 1,
        }

        private enum ReceiveBtnParts {
            BtnLock = 1,
        }

        private GameObject _worldInfoPart;
        private UILabel _worldLabel;
        private GameObject _receiveBtnLock;

        public EventPopupQuestTargetAchieveRanking() {
        }

        public override void Initialize() {
            base.Initialize();

            // Part 100 with its child 1, and child 1 of the receive button, are looked up by key
            // with no presence check, so the prefab must contain them. base.Initialize has to run
            // first, because it fills parts and _receiveButton.
            _worldInfoPart = parts[(int) Parts.WorldInfo];
            Dictionary<int, GameObject> _worldInfoParts = _worldInfoPart.GetChildList<GameObject>();
            _worldLabel = _worldInfoParts[(int) WorldInfoParts.WorldLabel].GetComponent<UILabel>();

            Dictionary<int, GameObject> _receiveBtnParts = _receiveButton.gameObject.GetChildList<GameObject>();
            _receiveBtnLock = _receiveBtnParts[(int) ReceiveBtnParts.BtnLock];
        }

        public override void SetData(TableQuestDetailData questDetailTableData_, AchievementData progressQuestData_) {
            if (questDetailTableData_ == null) {
                QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupQuestTargetAchieveRanking] SetData, questDetailTableData is null...", null);
                return;
            }

            if (progressQuestData_ == null) {
                QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupQuestTargetAchieveRanking] SetData, progressQuestData is null...", null);
                return;
            }

            base.SetData(questDetailTableData_, progressQuestData_);

            SetUI();
        }

        public void SetReceiveButtonDeactive() {
            if (_receiveButton != null) {
                _receiveButton.gameObject.SetActive(false);
            }
        }

        //Set up by Data===

        private void SetUI() {
            if (_worldInfoPart != null) {
                // The tier shown is the stored user's current tier, not a value from the quest
                // row; only the colour prefix changes, switching on isReceivable.
                _worldLabel.text = (isReceivable ? "[FFFFFF]" : "[FE683A]") + FENNODEXUtil.GetTierName(GSingleton<StorageUser>.instance.userData.tier);

                // The panel shows only for rows at or before the user's current step
                // (detailTableNo) that are still incomplete.
                var activeCond =
                    progressQuestData.detailTableNo <= questDetailTableData.no &&
                    !progressQuestData.isComplete;
                _worldInfoPart.SetActive(activeCond);
            }

            if (_receiveButton != null) {
                // Unlike the base, the button stays visible while the row is incomplete, with the
                // lock overlay covering it until the goal is reached; once complete, both are
                // hidden.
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
                FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(953), "Sound/Se/", "failure_sound");
                return;
            }

            base.ReceiveButtonClick();
        }
    }
}
