/*
 * Shows the player's tutorial battle win count against the limit of the tutorial that starts
 * Section14, as a slider and a "current / max" label. Awake caches the child slider and label and
 * fills them once, and SetData can be called again to refresh them. If the limit is already
 * reached, the whole object is deactivated instead.
 */
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    public class TutorialBattleWinCountUI : MonoBehaviour
    {
        /// <summary>
        /// kLabel is implicitly 2.
        /// </summary>
        private enum Parts
        {
            kSlider = 1,
            kLabel,
        }

        private UISlider _slider = null;
        private UILabel _label = null;

        private bool _isInitialize = false;

        void Awake()
        {
            Initialize();
        }

        public void Initialize()
        {
            if (_isInitialize)
                return;

            var childList = TREE.GetChildList<GameObject>(gameObject);

            _slider = childList[(int)Parts.kSlider].GetComponent<UISlider>();
            _label = childList[(int)Parts.kLabel].GetComponent<UILabel>();

            _isInitialize = true;

            SetData();
        }

        public void SetData()
        {
            var sectionTableNoData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData);
            var tutorialTableNo = sectionTableNoData.GetTutorialStartTableNo(TutorialSkipType.Section14);
            var tutorialData = QUADABEX.TableTutorial.GetData(tutorialTableNo);

            // With no tutorial row, the bar shows empty with "-" and the table number is logged.
            if (tutorialData == null)
            {
                SetSlider(0, 0);
                QUADABEX.Debug.LogErrorWithAdditionalData(
                    "[TUtorialBattleWinCountUI] SetData, tutorialData is null. tableNo= ",
                    tutorialTableNo);
                return;
            }

            var currentValue = MonoSingleton<TutorialProcessInfo>.instance.tutorialBattleWinCount;
            var maxValue = tutorialData.limitTutorialBattleWin;

            // 全て規定値を満たした場合は機能を表示しない
            if (currentValue >= maxValue)
            {
                // Nothing in this class reactivates the object once it is hidden here.
                gameObject.SetActive(false);
                return;
            }

            SetSlider(currentValue, maxValue);
        }

        private void SetSlider(int currentValue, int maxValue)
        {
            // データが取得できない場合は最小値を表示
            if (currentValue == 0 && maxValue == 0)
            {
                // The (0, 0) pair is the no-data marker; a real count of 0 against a limit of 0 is
                // already hidden by SetData before reaching this point.
                _slider.value = 0.0f;
                _label.text = "-";

                return;
            }

            // Example: 3 wins of a 5-win limit sets the slider to 0.6 and the label to "3 / 5".
            _slider.value = (float)currentValue / (float)maxValue;
            _label.text = currentValue.ToString() + " / " + maxValue.ToString();
        }
    }
}
