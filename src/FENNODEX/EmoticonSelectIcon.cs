/*
 * Drives one selectable emoticon icon. SetEmoticons binds table data and two callbacks, resolving
 * the child parts on its first non-null call. It then shows the name, the image, an applied marker
 * and an optional info button, and dims the whole icon gray when the user does not own the
 * emoticon. Clicking the icon calls the end callback only for an owned emoticon that is not
 * already in use; otherwise it shows a toast. The info button passes the same table data to its
 * own callback.
 */
namespace FENNODEX
{
	using System;
	using UnityEngine;
	using QUADABEX;

	//! 表情選択アイコン
	public class EmoticonSelectIcon : MonoBehaviour
	{
		//! パーツタイプ
		public enum Parts
		{
			/// <summary>
			/// Values are indices into the child list from TREE.GetChildList, so this order must
			/// match the child order under this GameObject.
			/// </summary>
			kBG = 0,
			kName,
			kInfo,
			kApply
		};

		private UIButton _button;
		private UILabel _emoticonName;
		private UIButton _infoButton;
		private UISprite _infoButtonSprite;
		private GameObject _apply;
		private UISprite _emoticonMainImage;

		private UISprite[] _allSpriteList;

		private bool _isInitialize;
		private QUADABEX.TableEmoticonData _tableData = null;
		private bool _isAppliedEmoticon = false;
		private bool _isAbleUse = false;
		private Action<QUADABEX.TableEmoticonData> _endAction;
		private Action<QUADABEX.TableEmoticonData> _infoButtonClickAction;

		//! 初期化
		private void Initialize()
		{
			// The main image is the sprite on this root object itself, not on one of the child
			// parts.
			_emoticonMainImage = gameObject.GetComponent<UISprite>();

			var childList = TREE.GetChildList<GameObject>(gameObject);

			_button = GetComponent<UIButton>();
			// Initialize runs only from SetEmoticons and only once per instance, guarded by
			// _isInitialize, so both click handlers are registered a single time.
			EventDelegate.Add(_button.onClick, SelectEmoticon);

			_emoticonName = childList[(int)Parts.kName].GetComponent<UILabel>();
			_infoButton = childList[(int)Parts.kInfo].GetComponent<UIButton>();
			_infoButtonSprite = _infoButton.GetComponent<UISprite>();
			EventDelegate.Add(_infoButton.onClick, InfoButtonClick);
			_apply = childList[(int)Parts.kApply];
			// Passing true also collects sprites on inactive children; the list includes the root
			// sprite and the info button sprite, which SetColor skips.
			_allSpriteList = gameObject.GetComponentsInChildren<UISprite>(true);

			_isInitialize = true;
		}

		//! 表情登録
		public void SetEmoticons(QUADABEX.TableEmoticonData tableData, Action<QUADABEX.TableEmoticonData> endAction, Action<QUADABEX.TableEmoticonData> infoButtonClickAction = null)
		{
			// Null data hides the icon and returns before Initialize, so an icon that only ever
			// gets null stays uninitialized.
			gameObject.SetActive(tableData != null);

			if (tableData == null)
			{
				return;
			}

			if (!_isInitialize)
			{
				Initialize();
			}

			_tableData = tableData;
			_endAction = endAction;
			_infoButtonClickAction = infoButtonClickAction;

			_emoticonName.text = _tableData.titleEmoticonString;
			_emoticonMainImage.spriteName = _tableData.titleEmotiocnResourceName;

			// The info button appears only when the caller supplies a callback for it.
			bool setActive = _infoButtonClickAction != null;
			_infoButton.gameObject.SetActive( setActive );
			// The applied marker shows when this table number equals the user's current emoticon
			// number.
			_isAppliedEmoticon = GSingleton<StorageUser>.instance.GetUsingEmoticonTableNo() == tableData.no;
			_apply.SetActive( _isAppliedEmoticon );

			if(GSingleton<StorageUser>.instance.HasEmoticon(tableData.no))
			{
				// 持っている
				SetColor(Color.white);
				_isAbleUse = true;
			}
			else
			{
				// 持っていない
				SetColor(Color.gray);
				_isAbleUse = false;
			}
		}

		//! 表情登録（表情テーブルNo指定）
		public void SetEmoticons(int emoticonTableNo, Action<QUADABEX.TableEmoticonData> endAction, Action<QUADABEX.TableEmoticonData> infoButtonClickAction = null)
		{
			SetEmoticons(TableEmoticon.GetData(emoticonTableNo), endAction, infoButtonClickAction);
		}

		//! 色を設定
		private void SetColor(Color color)
		{
			// The chained assignment gives all four button states the same color, so hover and
			// press do not alter the owned or unowned tint.
			_button.defaultColor = 
			_button.disabledColor = 
			_button.hover = 
			_button.pressed = color;

			UISprite sprite = null;

			for(int i = 0; i < _allSpriteList.Length; ++i)
			{
				sprite = _allSpriteList[i];
				// The info button sprite keeps its own color, so it is not grayed on an unowned
				// icon.
				if (_infoButtonSprite.Equals(sprite))
				{
					continue;
				}
				sprite.color = color;
			}
		}

		//! 表情選択
		private void SelectEmoticon()
		{
			// An unowned emoticon shows toast text 733 with a failure sound and never reaches the
			// end callback.
			if (!_isAbleUse)
			{
				//持ってなかった
				string message = TableUIString.GetUIString(733);
				FENNODEXUtil.OnToastMessageAndEffectSound(message, "Sound/Se/", "failure_sound");
			}
			else
			{
				// すでに使ってるかチェック
				if (_isAppliedEmoticon)
				{
					//使用中だった（表示のみ）
					string message = TableUIString.GetUIString(732); // メッセージ:使用中です
					MonoSingleton<ToastMessage>.instance.SetMessage(message, 0.75f, 0f);
					return;
				}

				if (_endAction != null)
				{
					_endAction(_tableData);
				}
			}
		}

		/// <summary>
		/// Does nothing without a callback; the button is hidden in that case anyway.
		/// </summary>
		private void InfoButtonClick()
		{
			if (_infoButtonClickAction != null)
			{
				_infoButtonClickAction(_tableData);
			}
		}
	}
}
