/*
 * Lets the player choose an emoticon set from an icon list built out of the emoticon table, and
 * preview each emoticon's sprite animation in a detail view. SetEmoticonDetailOpen switches
 * between the two views, which are never both active. ClosePopup first returns from the detail
 * view to the list before it actually closes. Using a set asks for confirmation, sends an
 * "emoticon/use" request, applies the returned emoticons to user storage, then runs the callback
 * from SetEmoticonSettingEndAction and closes. Opening the popup also clears the per-user
 * new-emoticon flag stored in player prefs.
 */
using UnityEngine;
using System.Collections.Generic;
using QUADABEX;
using System;

namespace FENNODEX
{	
	public class EmoticonSelectPopup : PopupBase
	{
		private enum Parts
		{
			kEmoticonListParent = 1,
			kEmoticonDetailParent
		}

		private enum EmoticonDetailParts
		{
			kCurrentIconSprite = 1,
			kMenuParent,
			kDetailAnimationParent
		}

		#region Constant
		private const string EMOTICON_PATH = "Emoticons/";
		#endregion

		private GameObject _emoticonListParent;
		private GameObject _emoticonDetailParent;

		/// <summary>
		/// Pre-placed icon children of the list parent. SetEmoticonSelectIcons indexes them by
		/// table row order, so the table must not have more rows than there are icons.
		/// </summary>
		private List<EmoticonSelectIcon> _emoticonList;

		private UISprite _emoticonDetailCurrentIconSprite;
		private EmoticonMenu _emoticonDetailEmoticonMenu;
		private GameObject _emoticonDetailAnimationParent;
		private UISpriteAnimation _emoticonDetailAnimation;

		private Action _emoticonSettingEndAction;

		/// <summary>
		/// Records which view is showing; ClosePopup uses it to decide between leaving the detail
		/// view and closing.
		/// </summary>
		private bool _isEmoticonDetailOpen = false;

		/// <summary>
		/// Set when an info button is tapped and cleared when the list view returns;
		/// EmoticonButtonClick ignores clicks while it is null.
		/// </summary>
		private TableEmoticonData _currentInfoEmoticonTableData = null;

		protected override void OnInitialize()
		{
			_emoticonListParent = parts[(int)Parts.kEmoticonListParent];
			_emoticonDetailParent = parts[(int)Parts.kEmoticonDetailParent];

			_emoticonList = new List<EmoticonSelectIcon>(TREE.GetChildList<EmoticonSelectIcon>(_emoticonListParent).Values);

			Dictionary<int, GameObject> childDetailParts = TREE.GetChildList<GameObject>(_emoticonDetailParent);
			_emoticonDetailCurrentIconSprite = childDetailParts[(int)EmoticonDetailParts.kCurrentIconSprite].GetComponent<UISprite>();
			
			// The menu component is added at runtime; its clicks report an index into the current
			// row's resourceNameList.
			_emoticonDetailEmoticonMenu = childDetailParts[(int)EmoticonDetailParts.kMenuParent].AddComponent<EmoticonMenu>();
			_emoticonDetailEmoticonMenu.SetEmoticonButtonClickAction(EmoticonButtonClick);

			_emoticonDetailAnimationParent = childDetailParts[(int)EmoticonDetailParts.kDetailAnimationParent];
			// Kept hidden until a preview plays, and hidden again by StopAnimation.
			_emoticonDetailAnimationParent.SetActive(false);
		}

		public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
		{
			base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
			SetData();

			// The key combines a shared prefix with the user number, so the flag is stored
			// separately for each account.
			PJPlayerPrefs.SetBool(PJConst.NEW_EMOTICON + GSingleton<StorageUser>.instance.userNo.ToString(), false);
		}

		public override void ClosePopup()
		{
			// 이모티콘 정보창 열려있으면 닫고 리스트 보여줌
			if (_isEmoticonDetailOpen)
			{
				SetEmoticonDetailOpen(false);
			}
			else
			{
				base.ClosePopup();
			}
		}

		public void SetEmoticonSettingEndAction(Action action)
		{
			_emoticonSettingEndAction = action;
		}

		public void SetData()
		{
			SetEmoticonSelectIcons();
			SetEmoticonDetailOpen(false);
		}

		private void SetEmoticonSelectIcons()
		{
			// Every icon is hidden first. Then each table row, in the sheet's enumeration order,
			// gives its data and both click handlers to the icon at the same position.
			for (int i = 0; i < _emoticonList.Count; i++)
			{
				_emoticonList[i].gameObject.SetActive(false);
			}

			System.Collections.IDictionaryEnumerator cursor = TableEmoticon.GetSheet().GetEnumerator();
			TableEmoticonData emoticonTableData = null;
			int i1 = 0;
			while (cursor.MoveNext())
			{
				emoticonTableData = cursor.Value as TableEmoticonData;

				EmoticonSelectIcon emoticonSelectIcon = _emoticonList[i1];
				emoticonSelectIcon.SetEmoticons(emoticonTableData, ChangeEmoticonButtonClick, EmoticonInfoButtonClick);
				++i1;
			}
		}

		private void SetEmoticonDetailUI(TableEmoticonData emoticonTableData)
		{
			_emoticonDetailCurrentIconSprite.spriteName = emoticonTableData.titleEmotiocnResourceName;

			if (_emoticonDetailAnimation != null)
			{
				// The previous preview instance is destroyed, so at most one animation object
				// lives under the parent.
				Destroy(_emoticonDetailAnimation.gameObject);
			}
			_emoticonDetailAnimation = null;

			// EmoticonButtonClick may have moved the animation parent under a menu button; this
			// moves it back under the menu before the new prefab is created.
			_emoticonDetailAnimationParent.transform.parent = _emoticonDetailEmoticonMenu.transform;

			_emoticonDetailEmoticonMenu.SetUp(emoticonTableData, true);

			if (emoticonTableData != null)
			{
				string animationResourcesPath = EMOTICON_PATH + emoticonTableData.baseResourceName;
				// The path is EMOTICON_PATH plus the row's base resource name. If the prefab is
				// not created, the error is logged and _emoticonDetailAnimation stays null.
				GameObject tempGameObject = ResourceLoader.CreatePrefab(animationResourcesPath, _emoticonDetailAnimationParent.transform, false);
				if (tempGameObject == null)
				{
					QUADABEX.Debug.LogErrorWithAdditionalData("[EmoticonSelectPopup] EmoticonInfoButtonClick, tempGameObject is null. tableNo= ", emoticonTableData.no);
					return;
				}

				_emoticonDetailAnimation = tempGameObject.GetComponent<UISpriteAnimation>();

				UISprite animationSprite = _emoticonDetailAnimation.GetComponent<UISprite>();
				UISprite[] excludeAnimationSpriteList = tempGameObject.GetComponentsInChildren<UISprite>();

				UISprite excludeAnimationSprite = null;

				// GetComponentsInChildren includes the root, so the animated sprite itself is
				// matched and kept; every other UISprite in the prefab is switched off.
				for (int i = 0; i < excludeAnimationSpriteList.Length; i++)
				{
					excludeAnimationSprite = excludeAnimationSpriteList[i];
					if (animationSprite.Equals(excludeAnimationSprite) == false)
					{
						excludeAnimationSprite.gameObject.SetActive(false);
					}
				}
			}
		}

		private void SetEmoticonDetailOpen(bool isOpen)
		{
			_isEmoticonDetailOpen = isOpen;

			_emoticonListParent.SetActive(!_isEmoticonDetailOpen);
			_emoticonDetailParent.SetActive(_isEmoticonDetailOpen);

			// Opening the detail view refreshes the icon list; returning to the list forgets the
			// previewed row.
			if (_isEmoticonDetailOpen)
			{
				SetEmoticonSelectIcons();
			}
			else
			{
				_currentInfoEmoticonTableData = null;
			}
		}

		#region Network
		public void RequestChangeEmoticon(int tableNo)
		{
			HTTPRequest request = new HTTPRequest("emoticon/use");
			request.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
			request.EncodeStr("key", GSingleton<StorageUser>.instance.key);
			request.EncodeInt("tableNo", tableNo);

			NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest(request, ResponseUseEmoticon);
		}

		/// <summary>
		/// Every entry in the "emoticons" array is converted and written to user storage. The end
		/// action must have been set, because it is invoked without a null check. The following
		/// ClosePopup goes through the override, so from the detail view it only returns to the
		/// list.
		/// </summary>
		public void ResponseUseEmoticon(HTTPResponse res, params object[] param)
		{
			// 사용한 이모티콘 정보 
			HTTPResponse[] emoticonArray = res.DecodeArr("emoticons");
			HTTPResponse emoticonRes = null;

			for (int i = 0; i < emoticonArray.Length; i++)
			{
				emoticonRes = emoticonArray[i];
				GSingleton<StorageUser>.instance.UpdateEmoticon(EmoticonData.ConvertToData(emoticonRes));
			}

			_emoticonSettingEndAction();
			ClosePopup();
		}
		#endregion

		private void ChangeEmoticonButtonClick(TableEmoticonData emoticonTableData)
		{
			if (emoticonTableData == null)
			{
				return;
			}

			string message = string.Format(TableUIString.GetUIString(482), emoticonTableData.titleEmoticonString);

			// The request is sent only from the callback handed to the YesNo message popup. UI
			// string 482 is formatted with the emoticon's title.
			GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(570), message, string.Empty, () =>
			{
				RequestChangeEmoticon(emoticonTableData.no);
			}, string.Empty);
		}

		private void EmoticonInfoButtonClick(TableEmoticonData emoticonTableData)
		{
			_currentInfoEmoticonTableData = emoticonTableData;

			// 디테일 화면으로 전환
			SetEmoticonDetailOpen(true);
			SetEmoticonDetailUI(_currentInfoEmoticonTableData);
		}

		private void EmoticonButtonClick(int emoticonIndex)
		{
			if (_currentInfoEmoticonTableData == null)
			{
				return;
			}

			_emoticonDetailAnimationParent.SetActive(false);

			Transform parent = _emoticonDetailEmoticonMenu.GetEmoticonButtonTransform(emoticonIndex);
			if (parent == null)
			{
				parent = transform;
			}

			_emoticonDetailAnimationParent.transform.parent = parent;
			// Relative to the chosen button, the preview is scaled three times and offset by (1,
			// 1, 1).
			_emoticonDetailAnimationParent.transform.localScale = Vector3.one * 3;
			_emoticonDetailAnimationParent.transform.localPosition = Vector3.one;

			// AnimationName + _ 뒤의 번호는 리소스 로드하면서 자동 추가
			string animationFileName = _currentInfoEmoticonTableData.resourceNameList[emoticonIndex] + "_";
			_emoticonDetailAnimation.namePrefix = animationFileName;
			_emoticonDetailAnimation.ResetToBeginning();
			_emoticonDetailAnimation.Play();
			_emoticonDetailAnimationParent.SetActive(true);

			// Cancelling before scheduling means a quick second tap restarts the 2.6-second timer,
			// instead of an earlier timer stopping the new preview early.
			CancelInvoke("StopAnimation");
			Invoke("StopAnimation", 2.6f);
		}

		/// <summary>
		/// Called by name through Invoke, so renaming this method breaks both the Invoke and the
		/// CancelInvoke strings.
		/// </summary>
		private void StopAnimation()
		{
			_emoticonDetailAnimation.Pause();
			_emoticonDetailAnimationParent.SetActive(false);
		}
	}
}
