/*
 * Shows the daily candy reward panel while a claimable DailyCandy buff exists. Activate calls
 * SetData, which initializes on first use, then takes the first DailyCandy buff from
 * BuffDataManager whose next-available time has passed on the lobby server clock. It fills the
 * panel and starts a countdown to that buff's expire time. If no buff qualifies, it hides the
 * panel. The countdown's end callback and the OK button's server response both call SetData again,
 * so the panel re-checks the buff list after each of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX {
	public class DailyRewardBuff : MonoBehaviour {
		private UILabel _titleLabel = null;
		private UILabel _remainingTimeLabel = null;
		private FENNODEXTimer _remainingTimer = null;

		private UISprite _wealthTypeSprite = null;
		private UILabel _wealthValueLabel = null;

		private UIButton _okButton = null;

		private BuffData _currentDisplayBuffData = null;

		/// <summary>
		/// Guards Initialize so it runs only once; a repeat run would add a second FENNODEXTimer
		/// and register OkButtonClick on onClick twice.
		/// </summary>
		private bool _isInitailize = false;

		/// <summary>
		/// These values are the keys used to look up children in the dictionary returned by
		/// TREE.GetChildList for this object.
		/// </summary>
		private enum Parts {
			kTitleLabel = 1,
			kRemainingTimeLabel = 2,
			kWelathInfo = 3,

			kOkButton = 10
		}

		private enum WealthInfoParts {
			kWealthTypeSprite = 1,
			kWealthValueLabel = 2
		}

		public void Activate() {
			SetData();
		}

		public void Initialize() {
			if (_isInitailize == true) {
				return;
			}

			Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(this.gameObject);

			_titleLabel = childList[(int)Parts.kTitleLabel].GetComponent<UILabel>();
			_remainingTimeLabel = childList[(int)Parts.kRemainingTimeLabel].GetComponent<UILabel>();
			// The timer is added at runtime, and both callbacks are set here, before
			// SetBuffRewardUI can call StartTimer.
			_remainingTimer = this.gameObject.AddComponent<FENNODEXTimer>();
			_remainingTimer.SetTimerAction(TimerAction);
			_remainingTimer.SetTimeEndAction(TimeEndAction);
			
			// The wealth info child has its own numbered children, looked up with WealthInfoParts
			// keys.
			Dictionary<int, GameObject> wealthInfoChildList = TREE.GetChildList<GameObject>(childList[(int)Parts.kWelathInfo]);

			_wealthTypeSprite = wealthInfoChildList[(int)WealthInfoParts.kWealthTypeSprite].GetComponent<UISprite>();
			_wealthValueLabel = wealthInfoChildList[(int)WealthInfoParts.kWealthValueLabel].GetComponent<UILabel>();

			_okButton = childList[(int)Parts.kOkButton].GetComponent<UIButton>();
			EventDelegate.Add(_okButton.onClick, OkButtonClick);
			
			_isInitailize = true;
		}

		/// <summary>
		/// The first qualifying DailyCandy buff wins. When none qualifies, clearing
		/// _currentDisplayBuffData makes a later OK click log an error and send no request.
		/// </summary>
		private void SetData() {
			if (_isInitailize == false) {
				Initialize();
			}
			
			List<BuffData> appliedBuffList = GSingleton<BuffDataManager>.instance.GetAppliedBuffDataList();

			BuffData tempBuffData = null;
			
			for (int i = 0; i < appliedBuffList.Count; ++i) {
				tempBuffData = appliedBuffList[i];

				if (tempBuffData.buffType != ShopBuffType.DailyCandy) {
					continue;
				}

				DateTime nextAvailableDateTime = Util.ConvertUnixTimeToDateTime(tempBuffData.nextAvailableTime);

				// A buff counts only once its next-available time is over on the lobby server
				// clock; buffs still cooling down are skipped.
				if (GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, nextAvailableDateTime) == true) {
					SetBuffRewardUI(tempBuffData);
					return;
				}
			}

			_currentDisplayBuffData = null;
			this.gameObject.SetActive(false);
		}

		private void SetBuffRewardUI(BuffData buffData) {
			_currentDisplayBuffData = buffData;

			this.gameObject.SetActive(true);

			_titleLabel.text = buffData.shopItemTableData.name;
			
			DateTime expireDateTime = Util.ConvertUnixTimeToDateTime(buffData.expireTime);

			// The countdown runs to expireTime, not to nextAvailableTime; when it ends,
			// TimeEndAction runs SetData again.
			_remainingTimer.StartTimer(expireDateTime);

			WealthType wealthType = WealthType.NONE;
			
			// Only DailyCandy maps to Candy. Any other type keeps NONE, and its sprite is shown
			// only if WEALTH_TYPE_SPRITE_IMAGE_NAME has an entry for NONE.
			switch (buffData.buffType) {
			case ShopBuffType.DailyCandy:
				wealthType = WealthType.Candy;
				break;
			default:
				break;
			}

			bool isVisibleWealthTypeSprite = PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME.ContainsKey(wealthType);

			_wealthTypeSprite.gameObject.SetActive(isVisibleWealthTypeSprite);
			
			if (isVisibleWealthTypeSprite == true) {
				_wealthTypeSprite.spriteName = PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME[wealthType];
			}
			
			// The cast to int drops any fractional part of the buff's apply value before it is
			// formatted.
			int wealthValue = (int)TableBuff.GetBuffApplyInfoValue(buffData.buffTableData);
			_wealthValueLabel.text = Util.GetPriceStringFromValue(wealthValue);
		}

		private void TimerAction(TimeSpan timeSpan) {
			_remainingTimeLabel.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
		}

		private void TimeEndAction() {
			SetData();
		}

		private void OkButtonClick() {
			if (_currentDisplayBuffData == null) {
				QUADABEX.Debug.LogError("[DailyRewardBuffData] OkButtonClick, _currentDisplayBuffData is null.");
				return;
			}

			// After the server replies, SetData re-checks the buffs, which can hide the panel. The
			// candy display update starts from the OK button's world position.
			GSingleton<GameInfoNetManager>.instance.RequestItemUse(_currentDisplayBuffData.shopItemTableData.no, () => {
				SetData();
				FixedUI.instance.UpdateUISingleDataWithDirection(FixedUI.InfoType.kCandy, _okButton.transform.position);
			});
		}
	}
}
