using System;
using System.Collections;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// The player's tutorial progress (a row number of the tutorial table, 702_Tutorial) and the
    /// player of its steps. A step waits its delay, shows its speech (SpeechViewer) and finger
    /// (TutorialFinger, from FINGER_PREFAB_PATH), then hands the row number to the screen's process
    /// action, which reports whether the chain goes on here. The chain follows each row's next link
    /// until a row of another section, where the section end action gets the next row. The speech's
    /// skip button ends the section at the row its skip section starts with. It stays across scene
    /// loads.
    /// </summary>
    public class TutorialProcessInfo : MonoSingleton<TutorialProcessInfo>
    {
        /// <summary>
        /// Rows of the tutorial table that screens handle themselves.
        /// </summary>
        public enum TutorialProcessTableNum
        {
            NextOpenBooster = 601,
            GetBoosterPack1 = 605,
            MakeDeck = 609,
            OpenBattleMode = 622,
            BattleModeSelect = 623,
            FirstGetEquipment = 630,
            ChangeNickName = 660,
            OpenSpecialShop = 670,
            NotOpenRewardMent = 680,
            FinishPlunderModeBranch = 690,
            ShowTierUpScenario = 700,
            TierUpReuse = 701,
            TierUpReuse2 = 702,
            GetKingdom = 710,
            SelectKingdom2 = 712,
            KingdomManual = 714,
        }

        private const string FINGER_PREFAB_PATH = "UIPrefab/TutorialFinger";
        private const int TUTORIAL_BLOCKER_KEY = 702;

        private int _currentTutorialTableNo = 0;
        public int currentTutorialTableNo { get { return _currentTutorialTableNo; } }

        private int _tutorialBattleWinCount = 0;
        public int tutorialBattleWinCount { get { return _tutorialBattleWinCount; } }

        private bool _isPlayTutorial = false;
        public bool isPlayTutorial { get { return _isPlayTutorial; } }

        private Action<int, Action<bool>, Action<bool>> _processAction = null;
        private Action<int> _sectionEndAction = null;
        private TutorialFinger _tutorialFinger = null;

        protected override void OnInitialize()
        {
            DontDestroyOnLoad(gameObject);
        }

        #region Progress
        public void SetCurrentTutorialTableNo(int tableNo)
        {
            _currentTutorialTableNo = tableNo;
        }

        /// <summary>
        /// The last row the server holds as done; play goes on from there.
        /// </summary>
        public void SetTutorialCompleteTableNo(int tableNo)
        {
            _currentTutorialTableNo = tableNo;
        }

        /// <summary>
        /// True while the current row lies from lowerTableNo up to, not including, upperTableNo.
        /// </summary>
        public bool IsInclusiveValue(int upperTableNo, int lowerTableNo = 0)
        {
            return lowerTableNo <= _currentTutorialTableNo && _currentTutorialTableNo < upperTableNo;
        }

        public void ClearData()
        {
            StopAllCoroutines();
            _currentTutorialTableNo = 0;
            _tutorialBattleWinCount = 0;
            _isPlayTutorial = false;
            _processAction = null;
            _sectionEndAction = null;
        }
        #endregion

        #region Play
        public void StartTutorial(int tableNo, Action<int, Action<bool>, Action<bool>> processAction = null, Action<int> sectionEndAction = null)
        {
            StopAllCoroutines();
            _processAction = processAction;
            _sectionEndAction = sectionEndAction;
            PlayStep(tableNo);
        }

        private void PlayStep(int tableNo)
        {
            TableTutorialData tableData = TableTutorial.GetData(tableNo);
            if (tableData == null)
            {
                _isPlayTutorial = false;
                return;
            }

            _isPlayTutorial = true;
            _currentTutorialTableNo = tableNo;
            StartCoroutine(StepSequence(tableData));
        }

        private IEnumerator StepSequence(TableTutorialData tableData)
        {
            if (tableData.delayTime > 0f)
            {
                yield return YieldUtil.GetWaitForSeconds(tableData.delayTime);
            }

            if (FENNODEXUtil.HasStringValue(tableData.tutorialText) && FindObjectOfType<UIRoot>() != null)
            {
                bool isSpeechEnd = false;
                SpeechViewer.instance.SetSpeech(tableData, () => isSpeechEnd = true, () => SkipSection(tableData));
                while (isSpeechEnd == false)
                {
                    yield return null;
                }
            }

            if (tableData.fingerType == FingerType.Finger && GetTutorialFinger() != null)
            {
                bool isFingerClick = false;
                _tutorialFinger.SetFinger(tableData.tutorialHandUIRoute + tableData.tutorialHandIMG, tableData.fingerAnchorType,
                                          new Vector3(tableData.xLocation, tableData.yLocation, 0f), new Vector3(0f, 0f, tableData.fingerAngle),
                                          () => isFingerClick = true);
                while (isFingerClick == false)
                {
                    yield return null;
                }
            }

            int processState = -1;
            if (_processAction != null)
            {
                _processAction(tableData.no, SetBlocker, isFinish => processState = isFinish ? 1 : 0);
            }
            else
            {
                processState = 1;
            }

            while (processState < 0)
            {
                yield return null;
            }

            GoToNextStep(tableData, processState == 1);
        }

        /// <summary>
        /// The screen that took over with isGoOn false starts the chain again from the next row.
        /// </summary>
        private void GoToNextStep(TableTutorialData tableData, bool isGoOn)
        {
            int nextTableNo = tableData.nextTutorialLink;
            TableTutorialData nextTableData = TableTutorial.GetData(nextTableNo);
            // A link past the table's rows ends the tutorial with the progress standing there.
            if (nextTableNo > 0)
            {
                _currentTutorialTableNo = nextTableNo;
            }

            if (nextTableData == null || nextTableData.skipSection != tableData.skipSection)
            {
                EndSection(nextTableNo);
                return;
            }

            if (isGoOn == false)
            {
                _isPlayTutorial = false;
                return;
            }

            PlayStep(nextTableNo);
        }

        private void SkipSection(TableTutorialData tableData)
        {
            StopAllCoroutines();
            int nextTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData)
                                                    .GetTutorialStartTableNo(tableData.skipSection);
            if (nextTableNo > 0)
            {
                _currentTutorialTableNo = nextTableNo;
            }

            EndSection(nextTableNo);
        }

        private void EndSection(int nextTableNo)
        {
            _isPlayTutorial = false;
            SetBlocker(false);
            if (_sectionEndAction != null)
            {
                _sectionEndAction(nextTableNo);
            }
        }

        private void SetBlocker(bool isBlock)
        {
            MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(isBlock, TUTORIAL_BLOCKER_KEY);
        }

        private TutorialFinger GetTutorialFinger()
        {
            if (_tutorialFinger == null)
            {
                UIRoot uiRoot = FindObjectOfType<UIRoot>();
                GameObject fingerObject = uiRoot != null ? ResourceLoader.CreatePrefab(FINGER_PREFAB_PATH, uiRoot.transform) : null;
                _tutorialFinger = fingerObject != null ? fingerObject.GetComponent<TutorialFinger>() : null;
                if (_tutorialFinger != null)
                {
                    _tutorialFinger.Initialize();
                }
            }

            return _tutorialFinger;
        }
        #endregion
    }
}
