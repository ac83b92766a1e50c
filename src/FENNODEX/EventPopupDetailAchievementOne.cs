/*
 * An event popup detail that shows one reward for the displayed quest step. SetUI hides all reward
 * objects, then follows the step chain from beginDetailNo through questLinkTableNo to the
 * displayed step. It fills reward object 0 with that step's first item, count and image, and
 * stops. When the target's progress is complete, it deactivates the target's all-complete objects.
 */
using UnityEngine;
using System;
using QUADABEX;

namespace FENNODEX {
	public class EventPopupDetailAchievementOne : EventPopupDetailBase {
		public EventPopupDetailAchievementOne() : base() {
		}

		protected override void SetUI(TableQuestDetailData displayQuestDetailTableData) {
			base.SetUI(displayQuestDetailTableData);

			// With no reward objects, nothing after the base SetUI is done.
			if (eventPopupDetailRewardObjectList.Count > 0) {
				for (int i = 0; i < eventPopupDetailRewardObjectList.Count; ++i) {
					eventPopupDetailRewardObjectList[i].gameObject.SetActive(false);
				}
				
				_currentEventQuestDetailOrder = 0;
				int currentProgressQuestDetailNo = currentProgressQuestData.detailTableNo;

				TableQuestDetailData tempQuestDetailTableData = null;
				int tempQuestDetailNo = questTableData.beginDetailNo;

				while ((tempQuestDetailTableData = TableQuestDetail.GetData(tempQuestDetailNo)) != null) {
					// Steps other than the displayed one are skipped by following their link.
					if (tempQuestDetailTableData.no != displayQuestDetailTableData.no) {
						tempQuestDetailNo = tempQuestDetailTableData.questLinkTableNo;
						continue;
					}

					// A matching step with no item codes or no reward counts is logged and passed
					// over. The walk then goes on to later links.
					if (tempQuestDetailTableData.itemCodeList.Count <= 0) {
						QUADABEX.Debug.LogError("[EventPopupDetailAchievementOne] SetUI, tempQuestDetailTableData.itemCodeList.Count <= 0");
						tempQuestDetailNo = tempQuestDetailTableData.questLinkTableNo;
						continue;
					}

					if (tempQuestDetailTableData.questRewardCountList.Count <= 0) {
						QUADABEX.Debug.LogError("[EventPopupDetailAchievementOne] SetUI, tempQuestDetailTableData.questRewardCountList.Count <= 0");
						tempQuestDetailNo = tempQuestDetailTableData.questLinkTableNo;
						continue;
					}
					
					// True only for the step currently in progress.
					bool detailAchievement = (tempQuestDetailNo == currentProgressQuestDetailNo);

					bool isReceive = false;

					// A step numbered below the progress step is received; the progress step
					// itself counts as received once complete.
					if (tempQuestDetailNo < currentProgressQuestDetailNo) {
						isReceive = true;
					} else if (tempQuestDetailNo == currentProgressQuestDetailNo) {
						isReceive = currentProgressQuestData.isComplete;
					}

					EventPopupDetailRewardObject rewardObj = eventPopupDetailRewardObjectList[0];

					string iconResName = tempQuestDetailTableData.imageRoute + tempQuestDetailTableData.itemImageNameList[0];

					rewardObj.SetData(iconResName, tempQuestDetailTableData.itemCodeList[0], tempQuestDetailTableData.questRewardCountList[0], detailAchievement, isReceive, tempQuestDetailTableData.eventDescriptionImage);

					if (tempQuestDetailTableData.imageStringColorList.Count > 0) {
						Color color = new Color();
						ColorUtility.TryParseHtmlString(tempQuestDetailTableData.imageStringColorList[0], out color);
						rewardObj.SetItemNameOutLineColor(color, color);
					} else {
						rewardObj.ActivateItemName(false);
					}

					rewardObj.SetPrefabAction(RewardIconClickAction);

					// Stops after the first step that fills the reward object.
					break;
				}
				
				// This check runs even when no step matched, for example when the displayed step
				// is not in the chain.
				if (currentEventQuestTarget != null) {
					if (currentEventQuestTarget.progressQuestData.isComplete == true) {
						currentEventQuestTarget.SetAllCompletObjectDeactive();
					}
				}
			}
		}
	}
}
