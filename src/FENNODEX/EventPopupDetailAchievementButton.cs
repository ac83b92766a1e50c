/*
 * An event popup detail that shows a quest's chain of detail steps as numbered list buttons. SetUI
 * follows the chain from beginDetailNo through each questLinkTableNo until
 * TableQuestDetail.GetData returns null. It reuses pooled list items or creates new ones, and
 * marks each step as selected or received. It fills reward object 0 for the displayed step only.
 * Clicking a list item runs SetUI again for that step. When the displayed step is not the current
 * progress step, a target that implements the nested interface has its receive button deactivated.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX {
	public class EventPopupDetailAchievementButton : EventPopupDetailBase {
		/// <summary>
		/// Quest targets implement this so SetUI can deactivate their receive button when a
		/// non-current step is displayed.
		/// </summary>
		public interface EventPopupDetailAchievementButtonTargetType {
			void SetReceiveButtonDeactive();
		}

		private const string QUEST_LIST_ITEM = "ListItem/EventPopupDetailAchievementButtonListItem";

		private enum Parts {
			kQuestList = 100
		}

		private UIGrid _questListParentGrid = null;
		/// <summary>
		/// The pool only grows; SetUI hides every item first and reactivates one for each step it
		/// walks.
		/// </summary>
		private List<EventPopupDetailAchievementButtonListItem> _questListItemList = new List<EventPopupDetailAchievementButtonListItem>();

		public override void Initialize() {
			base.Initialize();

			_questListParentGrid = parts[(int)Parts.kQuestList].GetComponent<UIGrid>();
		}

		protected override void SetUI(TableQuestDetailData displayQuestDetailTableData) {
			base.SetUI(displayQuestDetailTableData);

			for (int i = 0; i < _questListItemList.Count; ++i) {
				_questListItemList[i].gameObject.SetActive(false);
			}

			_currentEventQuestDetailOrder = 0;
			int currentProgressQuestDetailNo = currentProgressQuestData.detailTableNo;

			int itemListIndex = 0;
			TableQuestDetailData tempQuestDetailTableData = null;
			int tempQuestDetailNo = questTableData.beginDetailNo;

			// The loop relies on the chain ending at a number that GetData returns null for.
			while ((tempQuestDetailTableData = TableQuestDetail.GetData(tempQuestDetailNo)) != null) {
				if (itemListIndex >= _questListItemList.Count) {
					EventPopupDetailAchievementButtonListItem createdComponent = GetQuestListItem();
					
					_questListItemList.Add(createdComponent);
				}

				bool isListItemSelect = (tempQuestDetailNo == displayQuestDetailTableData.no);

				bool isListItemReceive = false;

				// A step numbered below the current progress step counts as received, and the
				// current step counts as received once complete. With progress at 1003,
				// incomplete, steps 1001 and 1002 are received, and 1003 and 1004 are not.
				if (tempQuestDetailNo < currentProgressQuestDetailNo) {
					isListItemReceive = true;
				} else if (tempQuestDetailNo == currentProgressQuestDetailNo) {
					isListItemReceive = currentProgressQuestData.isComplete;
				}

				// Only the displayed step fills the reward object, and it uses the first entry of
				// each list.
				if (tempQuestDetailTableData.no == displayQuestDetailTableData.no) {
					EventPopupDetailRewardObject rewardObj = eventPopupDetailRewardObjectList[0];
						
					string iconResName = tempQuestDetailTableData.imageRoute + tempQuestDetailTableData.itemImageNameList[0];
					bool detailAchievement = tempQuestDetailNo == currentProgressQuestDetailNo;

					rewardObj.SetData(iconResName, tempQuestDetailTableData.itemCodeList[0], tempQuestDetailTableData.questRewardCountList[0], detailAchievement, isListItemReceive, tempQuestDetailTableData.eventDescriptionImage);

					if (tempQuestDetailTableData.imageStringColorList.Count > 0) {
						Color color = new Color();
						ColorUtility.TryParseHtmlString(tempQuestDetailTableData.imageStringColorList[0], out color);
						rewardObj.SetItemNameOutLineColor(color, color);
					} else {
						rewardObj.ActivateItemName(false);
					}

					rewardObj.SetPrefabAction(RewardIconClickAction);
				}

				// The shown index is one-based: the first step in the chain is labelled 1.
				_questListItemList[itemListIndex].SetData(tempQuestDetailTableData, isListItemSelect, itemListIndex + 1, isListItemReceive);
				
				_questListItemList[itemListIndex].gameObject.SetActive(true);

				tempQuestDetailNo = tempQuestDetailTableData.questLinkTableNo;

				++itemListIndex;
			}
			
			// The receive button is disabled whenever the user is viewing any step other than the
			// one in progress.
			if (currentProgressQuestDetailNo != displayQuestDetailTableData.no) {
				if (currentEventQuestTarget != null) {
					EventPopupDetailAchievementButtonTargetType buttonQuestTarget =
						 currentEventQuestTarget as EventPopupDetailAchievementButtonTargetType;
					if (buttonQuestTarget != null) {
						buttonQuestTarget.SetReceiveButtonDeactive();
					}
				}
			}
		}
		
		/// <summary>
		/// Creates the item under the grid and binds its click to QuestListItemClickAction.
		/// </summary>
		private EventPopupDetailAchievementButtonListItem GetQuestListItem() {
			GameObject createPrefab = ResourceLoader.CreatePrefab(QUEST_LIST_ITEM, _questListParentGrid.transform, false);
			EventPopupDetailAchievementButtonListItem questButtonListItem = createPrefab.GetComponent<EventPopupDetailAchievementButtonListItem>();

			questButtonListItem.Initialize(QuestListItemClickAction);

			return questButtonListItem;
		}

		private void QuestListItemClickAction(int questDetailTableNo) {
			TableQuestDetailData displayQuestDetailTableData = TableQuestDetail.GetData(questDetailTableNo);
			// An unknown number is logged, and the current view is left unchanged.
			if (displayQuestDetailTableData == null) {
				QUADABEX.Debug.LogErrorWithAdditionalData("[EvenePopupDetailAchievementButton] QuestListItemClickAction, questDetailTableData is null. tableNo= ", questDetailTableNo);
				return;
			}

			SetUI(displayQuestDetailTableData);
		}
	}
}
