/*
 * Builds an emoticon button menu from emoticon table data. SetUp loads a menu prefab named from
 * the table's baseResourceName, gives each child button a sprite from resourceNameList, and binds
 * clicks so they report the button's index. Calling SetUp again with the same table number keeps
 * the existing menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX {
	public class EmoticonMenu : MonoBehaviour {
		/// <summary>
		/// {0} takes baseResourceName; a base name of "smile" gives "Emoticons/smile_menu".
		/// </summary>
		private const string EMOTICON_MENU_PATH = "Emoticons/{0}_menu";
		private const string EMOTICON_FIRST = "_0";

		private GameObject _emoticonMenuObject = null;
		private List<UIButton> _emoticonButtonList = null;
		private TableEmoticonData _emoticonTableData = null;
		private Action<int> _emoticonButtonAction;


		public void SetUp(TableEmoticonData emoticonTableData_, bool isShowBackground = true) {
			this.gameObject.SetActive(emoticonTableData_ != null);

			if (emoticonTableData_ == null) {
				QUADABEX.Debug.LogError("[EmoticonMenu] SetUp, emoticonTableData_ is null");
				return;
			}

			// The same table number returns early, so a changed isShowBackground value is not
			// applied to an existing menu.
			if (_emoticonTableData != null && _emoticonTableData.no == emoticonTableData_.no) {
				return;
			}

			// The old menu is destroyed before a new one is loaded, so only one menu prefab exists
			// under this object.
			if (_emoticonMenuObject != null) {
				GameObject.Destroy(_emoticonMenuObject);
				_emoticonMenuObject = null;
			}
			
			_emoticonTableData = emoticonTableData_;


			string prefabPath = string.Format(EMOTICON_MENU_PATH, _emoticonTableData.baseResourceName);

			_emoticonMenuObject = ResourceLoader.CreatePrefab(prefabPath, this.transform, false);

			if (_emoticonMenuObject == null) {
				QUADABEX.Debug.LogErrorWithAdditionalData("[EmoticonMenu] SetUp, _emoticonMenuObject is null. tableNo= ", _emoticonTableData.no);
				return;
			}

			_emoticonButtonList = new List<UIButton>();

			Dictionary<int, UIButton> childButtonList = TREE.GetChildList<UIButton>(_emoticonMenuObject.gameObject);

			IDictionaryEnumerator it = childButtonList.GetEnumerator();
			UIButton tempButton = null;
			
			int emoticonIndex = 0;

			// Buttons are taken in dictionary order. Those beyond resourceNameList's count are
			// hidden and not added to the list, so list position equals emoticon index.
			while (it.MoveNext()) {
				tempButton = it.Value as UIButton;

				if (emoticonIndex >= _emoticonTableData.resourceNameList.Count) {
					tempButton.gameObject.SetActive(false);
					continue;
				}

				// The normal sprite is the resource name plus "_0"; for example, "smile" becomes
				// "smile_0".
				tempButton.normalSprite = _emoticonTableData.resourceNameList[emoticonIndex] + EMOTICON_FIRST;

				// Without a background, every child of the button is deactivated.
				if (isShowBackground == false) {
					Transform bgTransform = null;

					for (int i = 0; i < tempButton.transform.childCount; ++i) {
						bgTransform = tempButton.transform.GetChild(i);

						bgTransform.gameObject.SetActive(false);
					}
				}

				// The delegate names the method by string and passes the index, so renaming
				// EmoticonButtonClick breaks this binding.
				EventDelegate buttonClickEvent = UI.MakeEventDelegate(this, "EmoticonButtonClick", emoticonIndex);
				EventDelegate.Add(tempButton.onClick, buttonClickEvent);

				_emoticonButtonList.Add(tempButton);

				++emoticonIndex;
			}

			UIGrid emoticonGrid = _emoticonMenuObject.GetComponent<UIGrid>();

			if (emoticonGrid != null) {
				emoticonGrid.Reposition();
			}
		}
		

		public void SetEmoticonButtonClickAction(Action<int> action) {
			_emoticonButtonAction = action;
		}

		/// <summary>
		/// Returns null before SetUp has built a list and for indexes at or past the list's count.
		/// </summary>
		public Transform GetEmoticonButtonTransform(int index) {
			if (_emoticonButtonList == null) {
				return null;
			}

			if (index >= _emoticonButtonList.Count) {
				return null;
			}

			return _emoticonButtonList[index].transform;
		}

		private void EmoticonButtonClick(int emoticonIndex) {
			if (_emoticonButtonAction != null) {
				_emoticonButtonAction(emoticonIndex);
			}
		}
	}
}
