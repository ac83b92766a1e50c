/*
 * Quest row for registering a referral nickname, gated on five ladder wins. Initialize finds the
 * nickname panel (input, apply button with an optional pulse tween, and a lock button), the
 * applied panel and a win-progress panel, and reads the allowed nickname length from row 1 of the
 * init table. SetData counts the user's Win and CastleWin results across Ladder and LadderAI
 * modes. SetUI then shows the apply button pulsing once the count reaches five, or covered by a
 * lock button below that. Applying validates the name, sends it to the server and, on reply, calls
 * the refresh callback so the owner can reload the row.
 */
namespace FENNODEX {
    using QUADABEX;
    using System.Collections.Generic;
    using UnityEngine;

    public class EventPopupQuestTargetRegisterforRecommendation : EventPopupQuestTargetBase {
		/// <summary>
		/// Wins needed before the apply button unlocks; also the denominator of the progress bar
		/// and label.
		/// </summary>
		private const int BATTLE_WIN_COUNT = 5;

		private enum Parts {
            kUserNickNameParts = 100, 
            kUserNickNameApplied = 101, 
            kBattleWinCountTempPart = 1000, 
        }

        private enum UserNickNameParts {
            kInput = 1, 
            kButton = 2, 
            kLock = 3, 
        }

        private enum BattleWinCountParts {
			kProgressBar =		1, 
			kProgressLabel =	2,
			kCompleteObject =	3,
		}

        private GameObject _nickNameParent;
        private UIInput _nickNameInput;
        private UIEventListener _nickNameInputEventListener;
        private UIButton _nickNameApplyButton;
        private UITweener _nickNameApplyButtonTweener;
        private UIButton _nickNameApplyButtonLockButton;

        private GameObject _nickNameAppliedParent;

        private GameObject _battleProgressParent;
        private UISlider _battleProgressSlider;
        private UILabel _battleProgressLabel;
        private GameObject _battleProgressCompleteObject;

        private int _battleWinCount;
        private bool _isBattleConditionSatisfy;
        private bool _isBattleProgressActive;

        /// <summary>
        /// Both limits stay 0 if init table row 1 is missing. In that case every non-empty name
        /// fails the length check in NickNameApplyButtonClick, since its length exceeds a maximum
        /// of 0.
        /// </summary>
        private int _userNickNameMinLength;
        private int _userNickNameMaxLength;

        public EventPopupQuestTargetRegisterforRecommendation() {
        }

        public override void Initialize() {
            base.Initialize();

            Dictionary<int, GameObject> keyValuePairs = null;
            _nickNameParent = parts[(int) Parts.kUserNickNameParts];
            keyValuePairs = _nickNameParent.GetChildList<GameObject>();
            _nickNameInput = keyValuePairs[(int) UserNickNameParts.kInput].GetComponent<UIInput>();
            _nickNameInputEventListener = _nickNameInput.GetComponent<UIEventListener>();
            // Focus changes on the input toggle the apply button's pulse through
            // NickNameInputSelect.
            _nickNameInputEventListener.onSelect = NickNameInputSelect;
            _nickNameApplyButton = keyValuePairs[(int) UserNickNameParts.kButton].GetComponent<UIButton>();
            EventDelegate.Add(_nickNameApplyButton.onClick, NickNameApplyButtonClick);
			_nickNameApplyButtonTweener = _nickNameApplyButton.GetComponentInChildren<UITweener>();
			// The pulse starts stopped until SetData decides whether the win condition holds.
			SetNickNameApplyButtonTweenerActive(false);
            _nickNameApplyButtonLockButton = keyValuePairs[(int) UserNickNameParts.kLock].GetComponent<UIButton>();
            EventDelegate.Add(_nickNameApplyButtonLockButton.onClick, NickNameApplyLockButtonClick);

            _nickNameAppliedParent = parts[(int) Parts.kUserNickNameApplied];

            _battleProgressParent = parts[(int) Parts.kBattleWinCountTempPart];
            keyValuePairs = _battleProgressParent.GetChildList<GameObject>();
            _battleProgressSlider = keyValuePairs[(int) BattleWinCountParts.kProgressBar].GetComponent<UISlider>();
            _battleProgressLabel = keyValuePairs[(int) BattleWinCountParts.kProgressLabel].GetComponent<UILabel>();
            _battleProgressCompleteObject = keyValuePairs[(int) BattleWinCountParts.kCompleteObject];

            TableInitTableData tableInitData = TableInitTable.GetData(1);
            if (tableInitData != null) {
                _userNickNameMinLength = tableInitData.nickNameLimitMin;
                _userNickNameMaxLength = tableInitData.nickNameLimitMax;
            }
        }

		public override void SetData(TableQuestDetailData questDetailTableData_, AchievementData progressQuestData_) {
            if (questDetailTableData_ == null) {
                QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupQuestTargetRegisterforRecommendation] SetData, questDetailTableData is null...", null);
                return;
            }

            if (progressQuestData_ == null) {
                QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupQuestTargetRegisterforRecommendation] SetData, progressQuestData is null...", null);
                return;
            }

            base.SetData(questDetailTableData_, progressQuestData_);

			int winCount_Ladder = GSingleton<StorageUser>.instance.GetBattleResultCount(BattleModeType.Ladder, GameResult.Win, GameResult.CastleWin);
			int winCount_LadderAI = GSingleton<StorageUser>.instance.GetBattleResultCount(BattleModeType.LadderAI, GameResult.Win, GameResult.CastleWin);
			// Both modes and both winning results are summed, e.g. 3 ladder wins and 2 AI wins
			// give 5, which meets BATTLE_WIN_COUNT.
			_battleWinCount = winCount_Ladder + winCount_LadderAI;
			_isBattleConditionSatisfy = _battleWinCount >= BATTLE_WIN_COUNT;
			// The win panel stays up for every incomplete row, including after the nickname has
			// been accepted.
			_isBattleProgressActive = !progressQuestData.isComplete;

			SetUI();
        }

		//Set up by Data===

		private void SetUI() {
            // Nickname entry shows until the quest becomes receivable; from then until the reward
            // is taken, the applied panel replaces it.
            _nickNameParent.SetActive(!isReceivable);
			SetNickNameApplyButtonTweenerActive(_isBattleConditionSatisfy);
			_nickNameApplyButtonLockButton.gameObject.SetActive(!_isBattleConditionSatisfy);

            _nickNameAppliedParent.SetActive(isReceivable && !progressQuestData.isComplete);

            _battleProgressParent.SetActive(_isBattleProgressActive);
            if (_isBattleProgressActive) {
                // Float division, so 3 wins give 0.6, and counts above 5 give a rate above 1.
                float rate = _battleWinCount / (float)BATTLE_WIN_COUNT;
                _battleProgressSlider.value = rate;

				_battleProgressLabel.gameObject.SetActive(!_isBattleConditionSatisfy);
				_battleProgressCompleteObject.SetActive(_isBattleConditionSatisfy);
				// The count label appears only below the threshold, e.g. "3/5"; at 5 or more the
				// complete object shows instead.
				if (!_isBattleConditionSatisfy) {
					int winCount = System.Math.Min(_battleWinCount, BATTLE_WIN_COUNT);
					_battleProgressLabel.text = winCount.ToString() + "/" + BATTLE_WIN_COUNT.ToString();
				}
            }
        }

		//==Action
		private void NickNameInputSelect(GameObject go, bool state) {
			// Selecting the input stops the pulse, and deselecting starts it again without
			// checking the win condition.
			SetNickNameApplyButtonTweenerActive(!state);
		}

		private void SetNickNameApplyButtonTweenerActive(bool isActive) {
			if (_nickNameApplyButtonTweener == null) {
				return;
			}
			// Rewinding first makes each start begin from the tween's first frame, and makes a
			// stop leave it there.
			_nickNameApplyButtonTweener.ResetToBeginning();
			if (isActive) {
				_nickNameApplyButtonTweener.PlayForward();	
			} else {
				_nickNameApplyButtonTweener.enabled = false;
			}
		}


        private void NickNameApplyButtonClick() {
            string nickName = _nickNameInput.value;
            if (string.IsNullOrEmpty(nickName)) {
                FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(467), "Sound/Se/", "failure_sound");
                return;
            }

            // Both bounds are inclusive: with limits 2 and 10, lengths 2 and 10 pass, while 1 and
            // 11 are refused. The refusal text is formatted with the min and max as its two
            // arguments.
            if (nickName.Length < _userNickNameMinLength || _userNickNameMaxLength < nickName.Length) {
                FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(QUADABEX.TableUIString.GetUIString(468), _userNickNameMinLength, _userNickNameMaxLength), "Sound/Se/", "failure_sound");
                return;
            }

            // The callback runs only when the request invokes it. The row is not redrawn here;
            // only the owner's refresh action is called.
            GSingleton<GameInfoNetManager>.instance.RequestQuestReffalNickName(nickName, () => {
                if (refreshUIAction != null) {
                    refreshUIAction();
                }
            });
        }

		/// <summary>
		/// This button covers the apply button while wins are below the threshold, so a tap only
		/// explains the lock.
		/// </summary>
		private void NickNameApplyLockButtonClick() {
			FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(1062), "Sound/Se/", "failure_sound");
		}

		protected override void ReceiveButtonClick() {
			if (!isReceivable || progressQuestData.isComplete) {
				FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(1063), "Sound/Se/", "failure_sound");
				return;
			}

			base.ReceiveButtonClick();
		}
	}
}
