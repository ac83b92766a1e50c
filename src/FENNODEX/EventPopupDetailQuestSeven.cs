/*
 * Lays out a chain of quest detail rows as reward slots after the base UI is filled. Every slot is
 * hidden first, then rows are walked from the quest's beginDetailNo through questLinkTableNo until
 * no row is found or the slots run out, and each usable row fills the next slot. A row's state
 * comes from comparing its number with the user's current detail number, and the current row's
 * slot index becomes _currentEventQuestDetailOrder.
 */
using System;
using UnityEngine;

namespace FENNODEX
{
	public class EventPopupDetailQuestSeven : EventPopupDetailBase
	{
		protected override void SetUI(QUADABEX.TableQuestDetailData displayQuestDetailTableData)
		{
			base.SetUI(displayQuestDetailTableData);
			// With no slots, only the base UI is set.
			if (base.eventPopupDetailRewardObjectList.Count <= 0)
			{
				return;
			}
			for (int i = 0; i < base.eventPopupDetailRewardObjectList.Count; i++)
			{
				base.eventPopupDetailRewardObjectList[i].gameObject.SetActive(false);
			}
			int detailTableNo = base.currentProgressQuestData.detailTableNo;
			int num = 0;
			QUADABEX.TableQuestDetailData tableQuestDetailData = null;
			int beginDetailNo = base.questTableData.beginDetailNo;
			EventPopupDetailRewardObject eventPopupDetailRewardObject = null;
			// The loop ends only when a link leads to a missing row or every slot is filled.
			while ((tableQuestDetailData = QUADABEX.TableQuestDetail.GetData(beginDetailNo)) != null)
			{
				if (num >= base.eventPopupDetailRewardObjectList.Count)
				{
					break;
				}
				// Rows without items or counts are skipped without using up a slot, because num is
				// not increased.
				if (tableQuestDetailData.itemCodeList.Count <= 0)
				{
					QUADABEX.Debug.LogError("[EventPopupDetailQuestSeven] SetUI, tempQuestDetailTableData.itemCodeList.Count <= 0");
					beginDetailNo = tableQuestDetailData.questLinkTableNo;
					continue;
				}
				if (tableQuestDetailData.questRewardCountList.Count <= 0)
				{
					QUADABEX.Debug.LogError("[EventPopupDetailQuestSeven] SetUI, tempQuestDetailTableData.questRewardCountList.Count <= 0");
					beginDetailNo = tableQuestDetailData.questLinkTableNo;
					continue;
				}
				bool flag = beginDetailNo == detailTableNo;
				bool isReceived = false;
				// The state depends on detail numbers rising along the chain; for example, with
				// current detail 1003, rows 1001 and 1002 count as received, 1003 is in progress
				// (received only if complete), and 1004 is not received.
				if (beginDetailNo < detailTableNo)
				{
					isReceived = true;
				}
				else if (beginDetailNo == detailTableNo)
				{
					isReceived = base.currentProgressQuestData.isComplete;
					// Stores the slot index, not the table number, for the base class's animation
					// origin.
					_currentEventQuestDetailOrder = num;
				}
				eventPopupDetailRewardObject = base.eventPopupDetailRewardObjectList[num];
				string iconFullPath = tableQuestDetailData.imageRoute + tableQuestDetailData.itemImageNameList[0];
				eventPopupDetailRewardObject.SetData(iconFullPath, tableQuestDetailData.itemCodeList[0], tableQuestDetailData.questRewardCountList[0], flag, isReceived, tableQuestDetailData.eventDescriptionImage);
				if (tableQuestDetailData.imageStringColorList.Count > 0)
				{
					Color outlineColor = default(Color);
					// The parse result is ignored, so an unparsable string leaves default(Color),
					// all zeros; the outline and the name background get the same color.
					UnityEngine.ColorUtility.TryParseHtmlString(tableQuestDetailData.imageStringColorList[0], out outlineColor);
					eventPopupDetailRewardObject.SetItemNameOutLineColor(outlineColor, outlineColor);
				}
				else
				{
					// Without a color entry, the item name is hidden.
					eventPopupDetailRewardObject.ActivateItemName(false);
				}
				// Icon clicks go to the base class's pack tooltip or card popup handling.
				eventPopupDetailRewardObject.SetPrefabAction(RewardIconClickAction);
				beginDetailNo = tableQuestDetailData.questLinkTableNo;
				num++;
			}
		}
	}
}
