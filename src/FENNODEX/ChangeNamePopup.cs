/*
 * Changes the user's nickname in two states: input, where the typed name is checked locally and
 * then by the server, and confirm, where the new name is shown and the change is sent. Editing the
 * text clears the passed-check flag, and OK only advances once a check has passed. SetUI redraws
 * the panels, locks, check mark and price from the state and that flag. When the stored change
 * count is zero or less, a free label replaces the price and the wealth check is skipped. After a
 * successful change, a first change updates the stored name and closes; any other change moves the
 * game to the login scene.
 */
using QUADABEX;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
	public class ChangeNamePopup : PopupBase
	{
		/// <summary>
		/// Indexes into the inherited parts array, following the prefab's layout.
		/// </summary>
		private enum Parts
		{
			kInputPart = 1,
			kConfirmPart = 2,

			kCheckNickButton = 3,
			kCheckNickMark = 4,

			kOkButton = 10
		}

		private enum InputParts
		{
			kNameInput = 1,
			kLimitLabel = 2
		}

		private enum ConfirmParts
		{
			kChangeInfomationLabel = 1
		}

		private enum OkButtonParts
		{
			kWealthTypeSprite = 1,
			kWealthTypeValue = 2,
			kLock = 3,
			kFreeChange = 4
		}

		private enum State
		{
			kInputName,
			kConfirm
		}

		/// <summary>
		/// Sprite names for the check mark after a passed or a failed check.
		/// </summary>
		private const string CHECK_NICK_MARK_OK = "checkbox_bg_1";
		private const string CHECK_NICK_MARK_ERROR = "checkbox_bg_2";

		private UIInput _nameInput;
		private UILabel _changeInformationLabel;
		private UISprite _wealthTypeSprite;
		private UILabel _wealthValueLabel;
		private UILabel _freeChangeLabel;

		private GameObject _okBtnLock;
		private UIButton _checkNickBtn;
		private GameObject _checkNickLock;
		private UISprite _checkNickMark;

		private TweenScale _okBtnDirection;
		private TweenScale _checkLimitLabelDiretion;

		/// <summary>
		/// Read from init table row 1; both the check button and OK enforce them.
		/// </summary>
		private int _userNickNameMinLength;
		private int _userNickNameMaxLength;

		/// <summary>
		/// Set only when moving to the confirm state; used for the confirm text and the server
		/// request.
		/// </summary>
		private string _newName = string.Empty;
		private State _currentState;
		private TableShopItemData _nameChangeShopItemTableData;
		/// <summary>
		/// True only after the server check has passed for the text currently typed; any edit sets
		/// it back to false.
		/// </summary>
		private bool _isCheckNick;
		/// <summary>
		/// Set by SetDataWithOpenPopup. When true, closing asks for confirmation and a successful
		/// change closes the popup instead of changing scene.
		/// </summary>
		private bool _isFirstChange;
		public ChangeNamePopup()
		{ }

		/// <summary>
		/// Both tweens start disabled; SetUI and the check handler enable them later. The check
		/// button's lock is found by the child name "Lock".
		/// </summary>
		protected override void OnInitialize()
		{
			Dictionary<int, GameObject> tempChildList = null;

			tempChildList = TREE.GetChildList<GameObject>(this.parts[(int)Parts.kInputPart]);
			this._nameInput = tempChildList[(int)InputParts.kNameInput].GetComponent<UIInput>();
			EventDelegate.Add(this._nameInput.onChange, this.NickInputChange);
			this._checkLimitLabelDiretion = tempChildList[(int)InputParts.kLimitLabel].GetComponent<TweenScale>();
			this._checkLimitLabelDiretion.enabled = false;

			tempChildList = TREE.GetChildList<GameObject>(this.parts[(int)Parts.kConfirmPart]);
			this._changeInformationLabel = tempChildList[(int)ConfirmParts.kChangeInfomationLabel].GetComponent<UILabel>();

			this._okBtnDirection = this.GetPart<TweenScale>(Parts.kOkButton);
			this._okBtnDirection.enabled = false;
			UIButton okBtn = this._okBtnDirection.GetComponentInChildren<UIButton>();
			EventDelegate.Add(okBtn.onClick, this.OkButtonClick);

			tempChildList = TREE.GetChildList<GameObject>(okBtn.gameObject);
			this._wealthTypeSprite = tempChildList[(int)OkButtonParts.kWealthTypeSprite].GetComponent<UISprite>();
			this._wealthValueLabel = tempChildList[(int)OkButtonParts.kWealthTypeValue].GetComponent<UILabel>();
			this._okBtnLock = tempChildList[(int)OkButtonParts.kLock];
			this._freeChangeLabel = tempChildList[(int)OkButtonParts.kFreeChange].GetComponent<UILabel>();

			this._checkNickBtn = this.GetPart<UIButton>(Parts.kCheckNickButton);
			EventDelegate.Add(this._checkNickBtn.onClick, this.CheckNickNameButtonClick);
			Transform tempTransform = this._checkNickBtn.transform;
			this._checkNickLock = tempTransform.Find("Lock").gameObject;

			this._checkNickMark = this.GetPart<UISprite>(Parts.kCheckNickMark);

			TableInitTableData initTable = QUADABEX.TableInitTable.GetData(1);
			this._userNickNameMinLength = initTable.nickNameLimitMin;
			this._userNickNameMaxLength = initTable.nickNameLimitMax;
			this._nameChangeShopItemTableData = QUADABEX.TableShopItem.GetData(initTable.nickNameChangeCandy);
		}

		/// <summary>
		/// The flag is stored before opening, so a direct OpenPopup call keeps whatever value was
		/// set earlier.
		/// </summary>
		public void SetDataWithOpenPopup(bool isFirstChange, bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
		{
			_isFirstChange = isFirstChange;
			OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng); 
		}

		/// <summary>
		/// Each opening starts in the input state with no passed check and the mark hidden.
		/// </summary>
		public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
		{
			base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

			this._isCheckNick = false;
			this._currentState = State.kInputName;

			this._checkNickMark.gameObject.SetActive(false);
			this._checkLimitLabelDiretion.enabled = false;
			this._okBtnDirection.enabled = false;
			this.SetUI();
		}

		public override void ClosePopup()
		{
			// On a first change the popup stays open, and base.ClosePopup runs only from the
			// callback handed to the yes/no message.
			if(this._isFirstChange)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(
					  GlobalMessagePopup.PopupType.YesNo
					, QUADABEX.TableUIString.GetUIString(404)
					, QUADABEX.TableUIString.GetUIString(1085)
					, QUADABEX.TableUIString.GetUIString(667)
					, delegate () { base.ClosePopup(); }
					, QUADABEX.TableUIString.GetUIString(668)
					, null);

				return;
			}
			base.ClosePopup();
		}

		/// <summary>
		/// In the input state, the check button is locked once a check has passed and the OK button
		/// is locked until then. The OK tween plays only while a check has passed.
		/// </summary>
		private void SetUI()
		{
			this.parts[(int)Parts.kInputPart].SetActive(this._currentState == State.kInputName);
			this.parts[(int)Parts.kConfirmPart].SetActive(this._currentState == State.kConfirm);

			if (this._currentState == State.kInputName)
			{
				this._checkNickLock.SetActive(this._isCheckNick);
				this._okBtnLock.SetActive(!this._isCheckNick);
				this._checkNickMark.spriteName = (this._isCheckNick) ? ChangeNamePopup.CHECK_NICK_MARK_OK : ChangeNamePopup.CHECK_NICK_MARK_ERROR;
			}
			else if (this._currentState == State.kConfirm)
			{
				this._changeInformationLabel.text = string.Format(TableUIString.GetUIString(355), this._newName);
			}

			if(GSingleton<StorageUser>.instance.nickNameChangeCount <= 0)
			{
				this._freeChangeLabel.gameObject.SetActive(true);
				this._wealthTypeSprite.gameObject.SetActive(false);
				this._wealthValueLabel.gameObject.SetActive(false);
			}
			else
			{
				this._freeChangeLabel.gameObject.SetActive(false);
				this._wealthTypeSprite.gameObject.SetActive(true);
				this._wealthValueLabel.gameObject.SetActive(true);
				this._wealthTypeSprite.spriteName = PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME[this._nameChangeShopItemTableData.wealthType];
				this._wealthValueLabel.text = Util.GetPriceStringFromValue(this._nameChangeShopItemTableData.wealthValue);

			}

			this._okBtnDirection.enabled = this._isCheckNick;
		}

		/// <summary>
		/// Any edit cancels an earlier passed check and returns to the input state.
		/// </summary>
		private void NickInputChange()
		{
			this._isCheckNick = false;
			this._currentState = State.kInputName;
			this._checkNickMark.gameObject.SetActive(false);
			this.SetUI();
		}

		/// <summary>
		/// Shows the mark at once. If a check has already passed, it toasts string 934 with the
		/// failure sound and sends no request.
		/// </summary>
		private void CheckNickNameButtonClick()
		{
			this._checkNickMark.gameObject.SetActive(true);
			if (this._isCheckNick)
			{
				FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(934), "Sound/Se/", "failure_sound");
				return;
			}

			string oldName = GSingleton<StorageUser>.instance.userData.nickName;
			string newName = this._nameInput.value;

			bool isError = false;
			string tempStr = string.Empty;
			string soundName = "failure_sound";	// 실패

			#region 검증 1차
			// Each failing test overwrites the message, so the last one wins: with a minimum
			// length of 2, an empty name shows the length message rather than the empty-name one.
			if (string.IsNullOrEmpty(newName))
			{
				tempStr = QUADABEX.TableUIString.GetUIString(467);
				isError = true;
			}

			if (newName.Length < this._userNickNameMinLength || newName.Length > this._userNickNameMaxLength)
			{
				tempStr = string.Format(QUADABEX.TableUIString.GetUIString(468), this._userNickNameMinLength, this._userNickNameMaxLength);
				isError = true;
			}

			if (oldName.Equals(newName))
			{
				tempStr = QUADABEX.TableUIString.GetUIString(584);
				isError = true;
			}

			if (isError)
			{
				FENNODEXUtil.OnToastMessageAndEffectSound(tempStr, "Sound/Se/", soundName);
				SetUI();
				this._checkLimitLabelDiretion.enabled = isError;
				return;
			}
			#endregion

			// isError, tempStr and soundName are locals captured by the callback. The server's
			// flags are applied in the same last-wins order, and only a result with no flags marks
			// the check as passed.
			GSingleton<GameInfoNetManager>.instance.RequestNickCheck(newName, delegate (bool hasPunctuation, bool hasWhitespace, bool hasProhibitedWord, bool invalidLength, bool duplicated, string prohibitedWords)
			{
				if (hasPunctuation)
				{
					isError = true;
					tempStr = QUADABEX.TableUIString.GetUIString(902);
				}

				if (hasWhitespace)
				{
					isError = true;
					tempStr = QUADABEX.TableUIString.GetUIString(902);
				}

				if (hasProhibitedWord)
				{
					isError = true;
					tempStr = QUADABEX.TableUIString.GetUIString(902);
				}

				if (invalidLength)
				{
					isError = true;
					tempStr = string.Format(QUADABEX.TableUIString.GetUIString(468), _userNickNameMinLength, _userNickNameMaxLength);
				}

				if (duplicated)
				{
					isError = true;
					tempStr = QUADABEX.TableUIString.GetUIString(584);
				}

				if (!isError)
				{
					_isCheckNick = true;
					tempStr = QUADABEX.TableUIString.GetUIString(934);
					soundName = "success_sound";	// 성공
				}

				this._checkLimitLabelDiretion.enabled = isError;
				// When the server reports prohibited words, they are shown in red in a description
				// popup instead of a toast, so the sound is not played.
				if (!string.IsNullOrEmpty(prohibitedWords))
				{
					GSingleton<GlobalMessagePopup>.instance.OpenDescriptionPopup(
						GlobalMessagePopup.PopupType.Yes
						, QUADABEX.TableUIString.GetUIString(405)
						, tempStr
						, "[F42020FF]" + prohibitedWords);
				}
				else
				{
					FENNODEXUtil.OnToastMessageAndEffectSound(tempStr, "Sound/Se/", soundName);
				}
				SetUI();
			});
		}

		private void OkButtonClick()
		{
			// OK does nothing but warn until a check has passed.
			if (!this._isCheckNick)
			{
				// 닉네임 중복체크 확인
				FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(583), "Sound/Se/", "failure_sound");
				return;
			}

			// The input state repeats the local tests, then stores the name and moves to confirm;
			// a second press in confirm sends the change.
			if (this._currentState == State.kInputName)
			{
				string oldName = GSingleton<StorageUser>.instance.userData.nickName;
				string newName = this._nameInput.value;

				if (string.IsNullOrEmpty(newName))
				{
					FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(467), "Sound/Se/", "failure_sound");
					return;
				}

				if (newName.Length < this._userNickNameMinLength || newName.Length > this._userNickNameMaxLength)
				{
					FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(QUADABEX.TableUIString.GetUIString(468), this._userNickNameMinLength, this._userNickNameMaxLength), "Sound/Se/", "failure_sound");
					return;
				}

				if (oldName.Equals(newName))
				{
					FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(584), "Sound/Se/", "failure_sound");
					return;
				}

				this._currentState = State.kConfirm;
				this._newName = newName;
				this.SetUI();
			}
			else if (this._currentState == State.kConfirm)
			{
				// The price applies only when the change count is above zero, matching what SetUI
				// shows.
				if(GSingleton<StorageUser>.instance.nickNameChangeCount > 0)
				{
					// 닉네임 변경시 사용 재화의 보유 유무 확인
					ulong currentHaveWealthQuantity = GSingleton<StorageUser>.instance.GetUserWealthQuantity(this._nameChangeShopItemTableData.wealthType);
					if (currentHaveWealthQuantity < (ulong)this._nameChangeShopItemTableData.wealthValue)
					{
						FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(702), FENNODEXUtil.GetWealthName(this._nameChangeShopItemTableData.wealthType)), "Sound/Se/", "failure_sound");
						return;
					}
				}

				// A first change stores the name locally, sets the change count to 1 so later
				// openings show the price, refreshes the name in the fixed UI, and calls
				// base.ClosePopup to skip this class's close confirmation. Otherwise UI events are
				// blocked and the login scene loads.
				GSingleton<GameInfoNetManager>.instance.RequestNickSet(this._newName, delegate ()
				{
					if(this._isFirstChange)
					{
						GSingleton<StorageUser>.instance.userData.SetNickName(_newName);
						GSingleton<StorageUser>.instance.SetNicknameChangeCount(1);
						MonoSingleton<FixedUI>.instance.RefreshUserNickName();
						base.ClosePopup();

					}
					else
					{
						MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(true);
						SceneChanger.ChangeScene(SceneList.Login);
					}

				});
			}
		}
	}
}
