/*
 * Lists the currently opened event quests as buttons sorted by quest order, with a detail panel
 * for the selected one. OpenPopup rebuilds the list each time. With no events it shows only the
 * not-opened object. Otherwise it reuses or creates pooled EventQuestButton items, hides any
 * leftovers and selects the first button. Selecting a button marks it as the single selected one,
 * hides every detail panel and fills the panel that matches the event's UI type, found by child
 * number in the detail dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
	public class EventPopup : PopupBase
	{
		private enum Parts
		{
			kEventList = 1,
			kNotOpenedEventObject,
			kEventDetailParent = 10
		}

		/// <summary>
		/// Values are child numbers under the detail parent, as returned by TREE.GetChildList.
		/// kNone 0 is the fallback for unmapped UI types, and unless a child numbered 0 exists it
		/// leads SetEventDetailData to log and return.
		/// </summary>
		private enum DetailParts
		{
			kNone = 0,
			kQuestSeven,
			kAchievementOne,
			kAchievementButton,
		}

		#region Constant
		private readonly string EVENT_QUEST_BUTTON_PREFAB = "SimpleInfo/EventQuestButton";
		#endregion

		private UIGrid _eventListGrid;
		private GameObject _notOpenedEventObj;
		private GameObject _eventDetailParent;

		private Dictionary<int, EventPopupDetailBase> _eventPopupDetailBaseDictionary;

		private List<EventQuestButton> _eventQuestButtonList = new List<EventQuestButton>();

		protected override void OnInitialize()
		{
			_eventListGrid = parts[(int)Parts.kEventList].GetComponentInChildren<UIGrid>();
			_notOpenedEventObj = parts[(int)Parts.kNotOpenedEventObject];
			_eventDetailParent = parts[(int)Parts.kEventDetailParent];

			_eventPopupDetailBaseDictionary = TREE.GetChildList<EventPopupDetailBase>(_eventDetailParent);
			SetAllEventDetailBaseActive(false);
		}

		public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
		{
			base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

			// 단순하게 가능한 이벤트 전체 표시해주고 각 객체 UI에서 타입 봐서 처리
			SetDataAndUI();
		}

		#region Event Data Sorting
		/// <summary>
		/// Each event's increase value is the key into the event quest table, whose questTableLink
		/// points to a quest row. A missing row on either step counts as order 0. Example: orders 3
		/// and 1 make Sort return 1, so x goes after y.
		/// </summary>
		public int SortEventQuestByQuestOrder(EventData eventDataX, EventData eventDataY)
		{
			int xQuestOrder = 0;
			int yQuestOrder = 0;

			TableEventQuestData tableEventQuestData = null;
			TableQuestData tableQuestData = null;

			// X
			tableEventQuestData = TableEventQuest.GetData(eventDataX.increase);
			if (tableEventQuestData != null)
			{
				tableQuestData = TableQuest.GetData(tableEventQuestData.questTableLink);
				if (tableQuestData != null)
				{
					xQuestOrder = tableQuestData.questOrder;
				}
			}

			// Y
			tableEventQuestData = TableEventQuest.GetData(eventDataY.increase);
			if (tableEventQuestData != null)
			{
				tableQuestData = TableQuest.GetData(tableEventQuestData.questTableLink);
				if (tableQuestData != null)
				{
					yQuestOrder = tableQuestData.questOrder;
				}
			}

			// 퀘스트 테이블 퀘스트 오더 오름차순 정렬
			return Sort(xQuestOrder, yQuestOrder);
		}

		/// <summary>
		/// Ascending by default; passing isOrderBy true reverses it. Example: Sort(2, 5) gives -1,
		/// while Sort(2, 5, true) gives 1.
		/// </summary>
		private int Sort(int x, int y, bool isOrderBy = false)
		{
			if (x < y)
			{
				return isOrderBy ? 1 : -1;
			}
			else if (x > y)
			{
				return isOrderBy ? -1 : 1;
			}
			else
			{
				return 0;
			}
		}
		#endregion

		#region Set Data, UI
		private void SetDataAndUI()
		{
			List<EventData> eventDataList = GSingleton<StorageEvent>.instance.GetOpenedEventQuestList();
			int length = eventDataList.Count;

			// With no opened events, both the list and the detail area are hidden and only the
			// not-opened object is shown.
			if (length <= 0)
			{
				_eventListGrid.gameObject.SetActive(false);
				_eventDetailParent.SetActive(false);
				_notOpenedEventObj.SetActive(true);
				return;
			}

			_eventListGrid.gameObject.SetActive(true);
			_eventDetailParent.SetActive(true);
			_notOpenedEventObj.SetActive(false);

			// 퀘스트 오더로 정렬
			eventDataList.Sort(SortEventQuestByQuestOrder);

			// 리스트에 이벤트 퀘스트 버튼 추가
			EventQuestButton eventQuestButton = null;
			int setEventQuestButtonCount = 0;
			for (int i = 0; i < eventDataList.Count; i++)
			{
				// New buttons are created only when the list is longer than the pool; existing
				// ones are reused in order and given fresh data.
				if (i >= _eventQuestButtonList.Count)
				{
					eventQuestButton = ResourceLoader.CreatePrefab(EVENT_QUEST_BUTTON_PREFAB, _eventListGrid.transform, false).GetComponent<EventQuestButton>();
					eventQuestButton.Initialize();
					eventQuestButton.SetButtonClickAction(SelectEventItem);
					_eventQuestButtonList.Add(eventQuestButton);
				}
				else
				{
					eventQuestButton = _eventQuestButtonList[i];
				}

				eventQuestButton.gameObject.SetActive(true);
				eventQuestButton.SetData(eventDataList[i]);
				++setEventQuestButtonCount;
			}

			// 슬룻 초과 인덱스에 해당하는 아이템 비활성화
			for (int i = setEventQuestButtonCount; i < _eventQuestButtonList.Count; i++)
			{
				_eventQuestButtonList[i].gameObject.SetActive(false);
			}
			// Lays the grid out again after buttons were added, shown or hidden.
			_eventListGrid.Reposition();

			// Index 0 exists at this point, because the list was non-empty and the loop filled at
			// least one button.
			SelectEventItem(_eventQuestButtonList[0]);
		}

		private void SetAllEventDetailBaseActive(bool isActive)
		{
			System.Collections.IDictionaryEnumerator cursor = _eventPopupDetailBaseDictionary.GetEnumerator();
			EventPopupDetailBase eventPopupDetailBase = null;
			while (cursor.MoveNext())
			{
				eventPopupDetailBase = cursor.Value as EventPopupDetailBase;
				eventPopupDetailBase.gameObject.SetActive(isActive);
			}
		}

		private void SetEventDetailData(EventUIType eventUIType, EventData eventData)
		{
			DetailParts detailPart = DetailParts.kNone;
			switch (eventUIType)
			{
				case EventUIType.QuestSeven:
					detailPart = DetailParts.kQuestSeven;
					break;
				case EventUIType.AchievementOne:
					detailPart = DetailParts.kAchievementOne;
					break;
				case EventUIType.AchievementButton:
					detailPart = DetailParts.kAchievementButton;
					break;
				default:
					break;
			}

			int detailPartKey = (int)detailPart;

			// UI에 의한 구분이므로 키 없으면 디버깅 로그 찍어줌
			if (_eventPopupDetailBaseDictionary.ContainsKey(detailPartKey) == false)
			{
				// A missing detail child is logged and nothing is shown, since the detail panels
				// are distinguished only by UI type.
				QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopup] SetEventDetailData, _eventPopupDetailBaseDictionary not contain key. key= ", eventUIType);
				return;
			}

			_eventPopupDetailBaseDictionary[detailPartKey].SetData(eventData);
			_eventPopupDetailBaseDictionary[detailPartKey].gameObject.SetActive(true);
		}
		#endregion

		private void SelectEventItem(EventQuestButton eventQuestButton)
		{
			// Every pooled button is cleared, hidden ones included, so exactly one ends up
			// selected.
			for (int i = 0; i < _eventQuestButtonList.Count; i++)
			{
				_eventQuestButtonList[i].SetSelected(false);
			}
			eventQuestButton.SetSelected(true);

			// ui에 따라 달라짐
			EventUIType eventUIType = TableEventQuest.GetEventUIType(eventQuestButton.eventData.increase);
			
			// All panels are hidden before one is filled and shown, so only the panel matching
			// this event's UI type stays visible.
			SetAllEventDetailBaseActive(false);
			SetEventDetailData(eventUIType, eventQuestButton.eventData);
		}

		public override void ClosePopup()
		{
			base.ClosePopup();
		}
	}
}
