/*
 * Tab button that selects one event in the event quest list. Initialize caches the button, the
 * directing child (key 100) with its tween, the selected marker and the name label, and binds the
 * click once. SetData and SetSelected both refuse to run before Initialize. SetData looks up the
 * event's quest table entry, whose title fills the label and whose quest link decides whether an
 * unselected tab pulses. A click hands this instance to the registered callback, so one handler
 * can serve every tab.
 */
namespace FENNODEX {
    using QUADABEX;
    using System.Collections.Generic;
    using UnityEngine;
    
    public class EventQuestButton : MonoBehaviour {
        private enum Parts {
            kDirecting =		100, 
        }

        private enum DirectingParts {
            kSelectObject =		1, 
            kMenuNameLabel =	2,
        }

        private GameObject _directingParent;
        private UITweener _uiTweener;
        private UIButton _button;
        private GameObject _selectedObject;
        private UILabel _menuNameLabel;
        private System.Action<EventQuestButton> _buttonClickAction;

        private EventData _eventData;
		private TableEventQuestData _eventQuestTableData; 
		private bool _isInitialize;

        /// <summary>
        /// Label effect colours for the selected and unselected states, applied in SetSelected.
        /// </summary>
        private readonly Color32 EVENT_ITEM_NAME_SELECTED_COLOR = new Color32(0xE2, 0x85, 0x00, 0xFF);
        private readonly Color32 EVENT_ITEM_NAME_NOT_SELECTED_COLOR = new Color32(0x08, 0x3E, 0x89, 0xFF);

        public EventData eventData { get { return this._eventData; } }

        public void Initialize() {
            if (_isInitialize) { return; }

            _button = this.gameObject.GetComponent<UIButton>();
            EventDelegate.Add(_button.onClick, ButtonClickAction);

            Dictionary<int, GameObject> parts = this.gameObject.GetChildList<GameObject>();
            _directingParent = parts[(int)Parts.kDirecting];
            Dictionary<int, GameObject> directingParts = _directingParent.GetChildList<GameObject>();
            _uiTweener = _directingParent.GetComponent<UITweener>();
			_selectedObject = directingParts[(int)DirectingParts.kSelectObject];
            _menuNameLabel = directingParts[(int)DirectingParts.kMenuNameLabel].GetComponent<UILabel>();

            _isInitialize = true;
		}

        public void SetButtonClickAction(System.Action<EventQuestButton> action) {
            _buttonClickAction = action;
        }

        public void SetData(EventData eventData_) {
			if (!_isInitialize) {
                QUADABEX.Debug.LogError("[EventQuestButton] SetData, Need to initialize.");
				return;
			}

            if (eventData_ == null) {
                QUADABEX.Debug.LogError("[EventQuestButton] SetData, eventData_ is null.");
                return;
            }

            this._eventData = eventData_;

            // The table is keyed by the event's increase field. With no entry, the label is
            // cleared and SetSelected treats the tab as having no receivable reward.
            this._eventQuestTableData = TableEventQuest.GetData(this._eventData.increase);
            string menuName = string.Empty;
            if (this._eventQuestTableData != null) {
                menuName = this._eventQuestTableData.eventTitleName;
            }
			_menuNameLabel.text = menuName;
		}

        /// <summary>
        /// A selected tab shows the marker and the selected effect colour and stops pulsing. An
        /// unselected tab pulses only while the user can receive an achievement in the linked
        /// quest.
        /// </summary>
        public void SetSelected(bool isSelected) {
			if (!_isInitialize) {
				QUADABEX.Debug.LogError("[EventQuestButton] SetSelected, Need to initialize.");
				return;
			}

            this._selectedObject.SetActive(isSelected);
            this._menuNameLabel.effectColor = isSelected ? this.EVENT_ITEM_NAME_SELECTED_COLOR : this.EVENT_ITEM_NAME_NOT_SELECTED_COLOR;

            if (this._uiTweener != null) {
                // The tween is rewound before either branch, so a re-enabled pulse starts from its
                // first frame.
                this._uiTweener.ResetToBeginning();
                if (isSelected) {
                    this._uiTweener.enabled = false;
                    this.transform.localScale = Vector3.one;
                } else {
                    // Without a table entry from SetData there is no quest, so the tab does not pulse.
                    bool isReceivableAchievement = this._eventQuestTableData != null && GSingleton<StorageUser>.instance.IsReceivableAchievement(this._eventQuestTableData.questTableLink);
                    this._uiTweener.enabled = isReceivableAchievement;                    
                }
            }
		}

        private void ButtonClickAction() {
            if (_buttonClickAction != null) {
                _buttonClickAction(this);
            }
        }        
    }
}
