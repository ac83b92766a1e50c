/*
 * Quest target view for reaching a league tier. SetData checks the user's league tier against the
 * detail row's questCount and derives whether the reward can be received. SetUI shows the tier
 * label and either hides the receive button (quest complete) or shows it with a lock overlay when
 * receiving is not yet possible. A click while not possible gives a toast and a failure sound
 * instead of the base receive handling.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
	public class EventPopupQuestTargetAchieveLeague : EventPopupQuestTargetBase
	{
		private enum Parts
		{
			kLeagueInfo = 100,
		}

		private enum LeagueInfoParts
		{
			kLeagueLabel = 1,
		}

		private enum ReceiveButtonParts
		{
			kButtonLock = 1,
		}

		private UILabel _leagueLabel;

		private GameObject _receiveButtonLock;

		private bool _isConditionSatisfied;

		private bool _isReceivePossible;

		public override void Initialize()
		{
			base.Initialize();
			// Part 100 is the league info container, and its child 1 is the label; the receive
			// button's child 1 is the lock overlay.
			GameObject gameObject = base.parts[100];
			Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(gameObject);
			_leagueLabel = childList[1].GetComponent<UILabel>();
			childList = TREE.GetChildList<GameObject>(_receiveButton.gameObject);
			_receiveButtonLock = childList[1];
		}

		/// <summary>
		/// Null arguments are logged and leave the previous state and display unchanged.
		/// </summary>
		public override void SetData(QUADABEX.TableQuestDetailData questDetailTableData_, AchievementData progressQuestData_)
		{
			if (questDetailTableData_ == null)
			{
				QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupQuestTargetAchieveLeague] SetData, questDetailTableData is null...", null);
			}
			else if (progressQuestData_ == null)
			{
				QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupQuestTargetAchieveLeague] SetData, progressQuestData is null...", null);
			}
			else
			{
				base.SetData(questDetailTableData_, progressQuestData_);
				// The tier, as an int, must reach questCount + 1; for example, questCount 2 needs
				// tier 3 or higher.
				_isConditionSatisfied = (int)GSingleton<StorageUser>.instance.userData.leagueUserData.leagueTier >= base.questDetailTableData.questCount + 1;
				// Receiving is possible only when the condition is met and the quest is not
				// complete.
				_isReceivePossible = _isConditionSatisfied && !base.progressQuestData.isComplete;
				SetUI();
			}
		}

		/// <summary>
		/// Hides only the receive button and leaves the lock overlay and the label as they are.
		/// </summary>
		public void SetReceiveButtonDeactive()
		{
			if (_receiveButton != null)
			{
				_receiveButton.gameObject.SetActive(false);
			}
		}

		private void SetUI()
		{
			if (_leagueLabel != null)
			{
				// The color tag depends on whether the condition is met; the text is the user's
				// current tier name, not the required one.
				_leagueLabel.text = (_isConditionSatisfied ? "[FFFFFF]" : "[FE683A]") + FENNODEXUtil.GetTierName(GSingleton<StorageUser>.instance.userData.leagueUserData.leagueTier);
				_leagueLabel.gameObject.SetActive(true);
			}
			if (_receiveButton != null)
			{
				// A completed quest hides the button, the lock and the league label.
				if (base.progressQuestData.isComplete)
				{
					_receiveButton.gameObject.SetActive(false);
					_receiveButtonLock.SetActive(false);
					if (_leagueLabel != null)
					{
						_leagueLabel.gameObject.SetActive(false);
					}
				}
				else
				{
					_receiveButton.gameObject.SetActive(true);
					_receiveButtonLock.SetActive(!_isReceivePossible);
				}
			}
		}

		/// <summary>
		/// When receiving is not possible, shows the UI string entry as a toast with the failure
		/// sound; otherwise it defers to the base click handling.
		/// </summary>
		protected override void ReceiveButtonClick()
		{
			if (!_isReceivePossible)
			{
				FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(953), "Sound/Se/", "failure_sound");
			}
			else
			{
				base.ReceiveButtonClick();
			}
		}
	}
}
