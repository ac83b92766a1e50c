/*
 * One numbered button in the quest step list. Initialize binds it once, SetData records its detail
 * number and sets the selected mark, received mark and index label, and a click reports the
 * recorded number to the owner's callback.
 */
using System;
using UnityEngine;
using QUADABEX;

namespace FENNODEX {
	public class EventPopupDetailAchievementButtonListItem : MonoBehaviour {
		private enum Parts {
			kSelected = 1,
			kIndexLabel = 10,
			kReceived = 11
		}

		private GameObject _selectedObject = null;
		private UILabel _indexLabel = null;
		private GameObject _receivedObject = null;

		private Action<int> _buttonClickAction = null;

		/// <summary>
		/// Updated on each SetData call, so a reused item reports the step it currently shows.
		/// </summary>
		private int _questDetailTableNo = 0;

		private bool _isInitialize = false;

		/// <summary>
		/// Later calls are ignored, including one with a different callback.
		/// </summary>
		public void Initialize(Action<int> buttonAction) {
			if (_isInitialize == true) {
				return;
			}
			
			UIButton button = this.gameObject.GetComponent<UIButton>();
			
			EventDelegate.Add(button.onClick, new EventDelegate.Callback(ButtonClickAction));
			
			var childList = TREE.GetChildList<GameObject>(this.gameObject);

			_selectedObject = childList[(int)Parts.kSelected];
			_indexLabel = childList[(int)Parts.kIndexLabel].GetComponent<UILabel>();
			_receivedObject = childList[(int)Parts.kReceived];
			
			_buttonClickAction = buttonAction;

			_isInitialize = true;
		}

		public void SetData(TableQuestDetailData questDetailTableData, bool isSelected, int index, bool isReceive) {
			_questDetailTableNo = questDetailTableData.no;
			_selectedObject.SetActive(isSelected);
			_indexLabel.text = index.ToString();
			_receivedObject.SetActive(isReceive);
		}
		
		private void ButtonClickAction() {
			if (_buttonClickAction != null) {
				_buttonClickAction(_questDetailTableNo);
			}
		}
	}
}
