/*
 * Shows a league ranking popup with a top-player list, the user's own entry, a scrolling list of
 * all entries, a season panel, a nickname search and a location filter. Two data sets are kept,
 * one for the current season and one for the previous, and each is filled only by the response
 * callback of its own server request. _isShowCurrentRanking selects which set SetData and SetUI
 * read. Search, filter choice and season switch each send a request and redraw when it answers.
 * OpenWithSetData loads the current season before the popup appears, and clicks on player entries
 * lead to a profile request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
	public class LeagueRankingInfoListPopup : PopupListViewerBase
	{
		private enum Parts
		{
			kTopRankPlayerInfoListParent = 10,
			kMyRankingInfoItemParent = 11,

			kSearchType = 21,
			kSearchInput = 22,
			kSearchButton = 23,

			kRankingLocationChoiceListParent = 24,

			kCurrentSeasonInfo = 50,
			kPreviousSeasonInfo = 51,
			kCloseButton = 99,
		}

		/// <summary>
		/// One season panel: a name label, a time label driven by a countdown timer, and a button
		/// whose action the owner supplies. Initialize must run before SetData or SetActive,
		/// because it finds the child parts and adds the timer.
		/// </summary>
		private class SeasonInfo
		{
			private enum Parts
			{
				kSeasonNameLabel = 1,
				kSeasonTimeLabel = 2,
				kChangeButton = 3,
			}

			private GameObject _rootObject;

			private UILabel _seasonNameLabel;
			private UILabel _seasonTimeLabel;
			private UIButton _changeButton;
			private FENNODEXTimer _seasonTimer;

			private System.Action _buttonAction;

			private LeagueScheduleData _leagueSeasonScheduleData;
			private bool _hasScheduleData;

			public void Initialize(GameObject gameObject_)
			{
				_rootObject = gameObject_;

				// Children are keyed by integers that must match the nested Parts values.
				var partsDic = TREE.GetChildList<GameObject>(_rootObject);
				_seasonNameLabel = partsDic[(int)Parts.kSeasonNameLabel].GetComponent<UILabel>();
				_seasonTimeLabel = partsDic[(int)Parts.kSeasonTimeLabel].GetComponent<UILabel>();
				_changeButton = partsDic[(int)Parts.kChangeButton].GetComponent<UIButton>();

				EventDelegate.Add(_changeButton.onClick, this.ButtonClick);

				// The timer is added as a component on the panel root; its ticks write the
				// remaining time and its end writes a dash.
				_seasonTimer = _rootObject.AddComponent<FENNODEXTimer>();
				_seasonTimer.SetTimerAction(this.SeasonTimerAction);
				_seasonTimer.SetTimeEndAction(this.SeasonTimeEndAction);

				// Panels start hidden; the owner shows one at a time through SetActive.
				_rootObject.SetActive(false);
			}

			public void SetData(List<LeagueScheduleData> leagueScheduleDataList, int roundCount = 0)
			{
				// The loop leaves the last element of the list in _leagueSeasonScheduleData, so
				// with three schedules the third is shown. An empty list leaves it null and takes
				// the no-schedule branch.
				_leagueSeasonScheduleData = null;
				LeagueScheduleData leagueScheduleData = null;
				for (int i = 0; i < leagueScheduleDataList.Count; i++)
				{
					leagueScheduleData = leagueScheduleDataList[i];
					_leagueSeasonScheduleData = leagueScheduleData;
				}

				_hasScheduleData = (_leagueSeasonScheduleData == null) == false;
				// With no schedule the time label is hidden, though its text is still set to a
				// dash below.
				_seasonTimeLabel.gameObject.SetActive(_hasScheduleData);
				if (_hasScheduleData == false)
				{
					_seasonNameLabel.text = TableUIString.GetUIString(705);
					_seasonTimeLabel.text = "-";
					return;
				}

				// The season number is inserted into UI string 387.
				_seasonNameLabel.text = string.Format(TableUIString.GetUIString(387), _leagueSeasonScheduleData.no);

				// The end time arrives as Unix time. If the lobby server time has not passed it, a
				// countdown runs to it. Otherwise the start and end dates are shown as a range.
				System.DateTime endDateTime = Util.ConvertUnixTimeToDateTime(_leagueSeasonScheduleData.endTime);
				var isTimeEnd = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, endDateTime);
				if (isTimeEnd == false)
				{
					_seasonTimer.StartTimer(endDateTime, 0);
				}
				else
				{
					System.DateTime startDateTime = Util.ConvertUnixTimeToDateTime(_leagueSeasonScheduleData.startTime);

					// Each date is formatted by UI string 869 with year, month and day, and the
					// two are joined with a tilde.
					string startTime = string.Format(
						TableUIString.GetUIString(869),
						startDateTime.Year, startDateTime.Month, startDateTime.Day);
					string endTime = string.Format(
						TableUIString.GetUIString(869),
						endDateTime.Year, endDateTime.Month, endDateTime.Day);
					_seasonTimeLabel.text = startTime + "~" + endTime;
				}
			}

			public void SetActive(bool isActive)
			{
				_rootObject.SetActive(isActive);
			}

			private void SeasonTimerAction(System.TimeSpan timeSpan)
			{
				// Each tick shows UI string 284 followed by the remaining time as formatted by
				// FENNODEXUtil.
				_seasonTimeLabel.text = TableUIString.GetUIString(284) + FENNODEXUtil.GetDisplayTimeString(timeSpan);
			}

			private void SeasonTimeEndAction()
			{
				_seasonTimeLabel.text = "-";
			}

			public void SetButtonAction(System.Action action)
			{
				_buttonAction = action;
			}

			private void ButtonClick()
			{
				// Clicks do nothing until SetButtonAction has supplied an action.
				if (_buttonAction != null)
					_buttonAction();
			}
		}

		/// <summary>
		/// Filled in OnInitialize in ascending child-key order, so slot i here displays entry i of
		/// the top ranking list.
		/// </summary>
		private List<RankingTopRankPlayerInfoListItem> _rankingTopRankPlayerInfoListItem = new List<RankingTopRankPlayerInfoListItem>();
		private RankingTopRankPlayerInfoListItem _myRankingInfoItem;

		private UIInput _searchInput;
		private ChoiceList _rankingLocationTypeChoiceList;
		/// <summary>
		/// Maps each choice index to its display string. It is built once in OnInitialize and
		/// handed to the choice list on every SetUI.
		/// </summary>
		private Dictionary<int, string> _leagueRankingLocationTypeChoiceListValueDictionary = new Dictionary<int, string>();
		private TableKingdomFilterData _rankingLocationTypeFilterData;
		/// <summary>
		/// The location filter sent with every ranking request. SetRankingOptionToDefault resets it
		/// to the filter's base value; a choice click sets it to the chosen index.
		/// </summary>
		private int _rankingLocationTypeValue;

		/// <summary>
		/// Picks between the current and previous data sets below. ChangeKingdomRanking flips it,
		/// and OpenWithSetData sets it back to true when its response arrives.
		/// </summary>
		private bool _isShowCurrentRanking = true;
		private SeasonInfo _currentLeagueRankingSeasonInfo;

		/// <summary>
		/// The current-season fields are written only by RequestPlayerRanking's response and the
		/// previous-season fields only by RequestPrevRanking's.
		/// </summary>
		private List<LeagueScheduleData> _currentLeagueRankingScheduleDataList;
		private List<PlayerRankingData> _currentPlayerRankingDataList;
		private List<PlayerRankingData> _currentTopPlayerRankingDataList;
		private PlayerRankingData _currentUserPlayerRankingData;

		private SeasonInfo _prevLeagueRankingSeasonInfo;
		private List<LeagueScheduleData> _prevLeagueRankingScheduleDataList;
		private List<PlayerRankingData> _prevPlayerRankingDataList;
		private List<PlayerRankingData> _prevTopPlayerRankingDataList;
		private PlayerRankingData _prevUserPlayerRankingData;

		/// <summary>
		/// Inclusive length bounds for search text, read once in OnInitialize.
		/// </summary>
		private int _userNickNameMinLength;
		private int _userNickNameMaxLength;

		protected override void OnInitialize()
		{
			base.OnInitialize();

			Dictionary<int, GameObject> childList = null;
			IDictionaryEnumerator iter = null;
			GameObject childGameObject = null;
			UIButton uiButton = null;

			childList = TREE.GetChildList<GameObject>(base.parts[(int)Parts.kTopRankPlayerInfoListParent]);

			// Sorting by key fixes the slot order, whatever order GetChildList returns the
			// children in.
			SortedDictionary<int, GameObject> sortedChildList = new SortedDictionary<int, GameObject>(childList);
			iter = sortedChildList.GetEnumerator();
			RankingTopRankPlayerInfoListItem topRankPlayerInfoListItem = null;
			while (iter.MoveNext())
			{
				childGameObject = iter.Value as GameObject;

				topRankPlayerInfoListItem = childGameObject.GetComponent<RankingTopRankPlayerInfoListItem>();

				// Clicks on a top slot or on the user's own entry both go straight to a profile
				// request with the clicked user number.
				topRankPlayerInfoListItem.SetListItemClickAction(this.RequestPlayerProfile);
				_rankingTopRankPlayerInfoListItem.Add(topRankPlayerInfoListItem);
			}

			_myRankingInfoItem = base.parts[(int)Parts.kMyRankingInfoItemParent].GetComponentInChildren<RankingTopRankPlayerInfoListItem>();
			_myRankingInfoItem.SetListItemClickAction(this.RequestPlayerProfile);

			_searchInput = base.parts[(int)Parts.kSearchInput].GetComponent<UIInput>();
			uiButton = base.parts[(int)Parts.kSearchButton].GetComponent<UIButton>();
			EventDelegate.Add(uiButton.onClick, this.SearchButtonClick);

			_rankingLocationTypeChoiceList = base.parts[(int)Parts.kRankingLocationChoiceListParent].GetComponentInChildren<ChoiceList>();
			_rankingLocationTypeChoiceList.Initialize();
			_rankingLocationTypeChoiceList.SetItemSelectAction(this.RankingLocationTypeChoiceItemClick);

			// Both panels call ChangeKingdomRanking, so either button flips between the current
			// and the previous season.
			_currentLeagueRankingSeasonInfo = new SeasonInfo();
			_currentLeagueRankingSeasonInfo.Initialize(base.parts[(int)Parts.kCurrentSeasonInfo]);
			_currentLeagueRankingSeasonInfo.SetButtonAction(this.ChangeKingdomRanking);

			_prevLeagueRankingSeasonInfo = new SeasonInfo();
			_prevLeagueRankingSeasonInfo.Initialize(base.parts[(int)Parts.kPreviousSeasonInfo]);
			_prevLeagueRankingSeasonInfo.SetButtonAction(this.ChangeKingdomRanking);

			// Clicking a row of the scrolling list calls PlayerRankingSimpleInfoItemClick.
			base.SetSimpleInfoFunc(this.PlayerRankingSimpleInfoItemClick);
			base.SetSimpleInfoGap(85, PopupListViewerBase.LineUpType.Vertical, 1);

			// The filter data is loaded by SetRankingOptionToDefault, called here before the
			// location choices are filled. Each choice index maps to the filter string at the same index, or to an empty string
			// when the string list is shorter than the value list.
			SetRankingOptionToDefault();
			if (_rankingLocationTypeFilterData != null)
			{
				string locationTypeValue = string.Empty;
				for (int i = 0; i < _rankingLocationTypeFilterData.filterValueList.Count; i++)
				{
					if (i < _rankingLocationTypeFilterData.kingdomFilterStringList.Count)
						locationTypeValue = _rankingLocationTypeFilterData.kingdomFilterStringList[i];
					else
						locationTypeValue = string.Empty;

					_leagueRankingLocationTypeChoiceListValueDictionary.Add(i, locationTypeValue);
                }
			}

			// The limits come from the init table row numbered 1 and bound the accepted search
			// length in SearchButtonClick.
			TableInitTableData tableInitTable = TableInitTable.GetData(1);
			_userNickNameMinLength = tableInitTable.nickNameLimitMin;
			_userNickNameMaxLength = tableInitTable.nickNameLimitMax;
		}

		public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
		{
			base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

			// Redraws from whatever data is already cached, without sending a request.
			SetUI();
		}

		public override void ClosePopup()
		{
			base.ClosePopup();
		}

		public void OpenWithSetData(System.Action openEndAction = null)
		{
			// The filter is reset before the request, so each call starts from the base filter
			// with no search text.
			SetRankingOptionToDefault();

			RequestPlayerRanking(string.Empty, _rankingLocationTypeValue, () =>
			{
				// The popup opens only after the ranking response arrives, and always shows the
				// current season.
				base.OpenPopup(false, true, true);
				_isShowCurrentRanking = true;

				SetData();
				SetUI();

				if (openEndAction != null)
					openEndAction();

				// Tutorial sections 18 and 19 supply start table numbers. IsInclusiveValue
				// receives the section 19 number first and the section 18 number second. On true,
				// the tutorial resumes with ProcessTutorialAddtionalAction as its per-step action.
				int showLeagueRankingTutorialSectionTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section18);
				int endTutorialSectionTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section19);
				if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(endTutorialSectionTableNo, showLeagueRankingTutorialSectionTableNo) == true)
				{
					MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo, ProcessTutorialAddtionalAction);
				}
			});
		}

		private void ProcessTutorialAddtionalAction(int tableNo, System.Action<bool> blockerSettingAction = null, System.Action<bool> processFinishAction = null)
		{
			// Every table number other than 2102 reports true to processFinishAction.
			bool resultCallbackValue = true;

			switch (tableNo)
			{
				case 2102: // 리그 랭킹 미리 보기 뒤로가기
					{
						// For table 2102, false is reported before the back button runs, and the
						// early return skips the common true report.
						processFinishAction(false);
						MonoSingleton<BackButton>.instance.RunBackButton();
					}
					return;

				default:
					break;
			}

			processFinishAction(resultCallbackValue);
		}

		private void SetData()
		{
			// A null list is logged by SetSimpleInfoList and leaves the scrolling list as it was.
			List<PlayerRankingData> playerRankingDataList = (_isShowCurrentRanking == true) ?
				_currentPlayerRankingDataList : _prevPlayerRankingDataList;

			this.SetSimpleInfoList(playerRankingDataList);
		}

		private void RefreshView()
		{
			SetData();
			SetUI();
		}

		private void SetRankingOptionToDefault()
		{
			if (_rankingLocationTypeFilterData == null)
				_rankingLocationTypeFilterData = TableKingdomFilter.GetKingdomFilterByFilterType(KingdomFilterType.LocationType);

			_rankingLocationTypeValue = _rankingLocationTypeFilterData.filterBaseValue;
		}

		private void SetSimpleInfoList(List<PlayerRankingData> playerRankingDataList)
		{
			if (playerRankingDataList == null)
			{
				QUADABEX.Debug.LogWarning("[PlayerRankingInfoListView] SetSimpleInfoList, playerRankingDataList is null. _isShowCurrentRanking= " + _isShowCurrentRanking);
				return;
			}

			// Each ranking entry is wrapped one to one, so the scrolling list gets as many rows as
			// the response has entries.
			List<NormalRankingSimpleInfoData> normalRankingSimpleInfoDataList = new List<NormalRankingSimpleInfoData>();
			IEnumerator iter = playerRankingDataList.GetEnumerator();

			PlayerRankingData data = null;
			while (iter.MoveNext())
			{
				data = iter.Current as PlayerRankingData;
				normalRankingSimpleInfoDataList.Add(new NormalRankingSimpleInfoData(data));
			}

			this.SetDataListWithRefresh<NormalRankingSimpleInfoData>(ResponsePacketType.LeagueRankingSimpleInfo, normalRankingSimpleInfoDataList);
		}

		private void SetUI()
		{
			List<PlayerRankingData> playerRankingDataList = (_isShowCurrentRanking == true) ?
				_currentTopPlayerRankingDataList : _prevTopPlayerRankingDataList;

			RankingTopRankPlayerInfoListItem rankingTopRankPlayerInfoListItem = null;
			PlayerRankingData data = null;
			// The slot count bounds the loop, not the data. With three slots and two entries, the
			// third slot receives null.
			for (int i = 0; i < _rankingTopRankPlayerInfoListItem.Count; i++)
			{
				rankingTopRankPlayerInfoListItem = _rankingTopRankPlayerInfoListItem[i];

				data = null;
				if (i < playerRankingDataList.Count)
					data = playerRankingDataList[i];

				rankingTopRankPlayerInfoListItem.SetData(data);
			}

			// The user's own entry follows the same season choice as the lists.
			if (_isShowCurrentRanking)
			{
				_myRankingInfoItem.SetData(_currentUserPlayerRankingData);
			}
			else
			{
				_myRankingInfoItem.SetData(_prevUserPlayerRankingData);
			}

			// The choice list is redrawn with the stored value marked as selected.
			_rankingLocationTypeChoiceList.SetData(_leagueRankingLocationTypeChoiceListValueDictionary, _rankingLocationTypeValue);

			this.SetKingdomRankingSeasonInfo();
		}

		private void SetKingdomRankingSeasonInfo()
		{
			// Only the panel for the shown season is visible, and only that one receives schedule
			// data.
			_currentLeagueRankingSeasonInfo.SetActive(_isShowCurrentRanking);
			_prevLeagueRankingSeasonInfo.SetActive((_isShowCurrentRanking == false));

			if (_isShowCurrentRanking)
			{
				_currentLeagueRankingSeasonInfo.SetData(_currentLeagueRankingScheduleDataList, 0);
			}
			else
			{
				_prevLeagueRankingSeasonInfo.SetData(_prevLeagueRankingScheduleDataList, 0);
			}
		}

		private void RemoveView()
		{

		}

		private void SearchButtonClick()
		{
			string searchText = _searchInput.value;
			// Empty input shows UI string 446 with a failure sound and sends nothing.
			if (string.IsNullOrEmpty(searchText) == true)
			{
				FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(446), "Sound/Se/", "failure_sound");
				return;
			}

			// Both bounds are inclusive. With limits 2 and 10, a one-character or an
			// eleven-character text is rejected with UI string 468, which is formatted with both
			// limits.
			if (searchText.Length < _userNickNameMinLength
				|| searchText.Length > _userNickNameMaxLength)
			{
				FENNODEXUtil.OnToastMessageAndEffectSound(
					string.Format(TableUIString.GetUIString(468), _userNickNameMinLength, _userNickNameMaxLength),
					"Sound/Se/",
					"failure_sound");
				return;
			}

			// The search goes to whichever season is shown, with the current location filter, and
			// RefreshView redraws after the response.
			if (_isShowCurrentRanking == true)
			{
				RequestPlayerRanking(searchText, _rankingLocationTypeValue, this.RefreshView);
			}
			else
			{
				RequestPrevRanking(searchText, _rankingLocationTypeValue, this.RefreshView);
			}
		}

		private void ChangeKingdomRanking()
		{
			// The flag flips before the request so that RefreshView, running on the response,
			// reads the newly chosen data set.
			_isShowCurrentRanking = (_isShowCurrentRanking == false);

			// 기준값로 초기화
			SetRankingOptionToDefault();

			if (_isShowCurrentRanking)
			{
				RequestPlayerRanking(string.Empty, _rankingLocationTypeValue, this.RefreshView);
			}
			else
			{
				RequestPrevRanking(string.Empty, _rankingLocationTypeValue, this.RefreshView);
			}
		}

		private void RankingLocationTypeChoiceItemClick(int selectedValue)
		{
			// selectedValue is treated as an index into filterValueList. With three values, an
			// index of 3 or more is logged and ignored.
			if (_rankingLocationTypeFilterData.filterValueList.Count <= selectedValue)
			{
				QUADABEX.Debug.LogErrorWithAdditionalData(
					"[PlayerRankingInfoListView] RankingLocationTypeChoiceItemClick, _rankingLocationTypeFilterData.filterValueList index over. selectedValue= ", selectedValue);
				return;
			}

			// The index itself is stored and sent as the location type.
			_rankingLocationTypeValue = selectedValue;
			// This request targets whichever season is currently shown.
			if (_isShowCurrentRanking == false)
			{
				RequestPrevRanking(string.Empty, _rankingLocationTypeValue, this.RefreshView);
				return;
			}
			RequestPlayerRanking(string.Empty, _rankingLocationTypeValue, () =>
			{
				SetData();
				SetUI();
			}); 
		}

		/// <summary>
		/// 리그 랭킹 SimpleInfoItem 선택시, 호출되는 callback method.
		/// </summary>
		private void PlayerRankingSimpleInfoItemClick()
		{
			// PlayerRankingSimpleInfo.current holds the clicked row. A missing row or a user
			// number of zero sends no request.
			PlayerRankingSimpleInfo current = PlayerRankingSimpleInfo.current;
			if (current == null)
				return;

			ulong userNo = current.userNo;
			if (userNo == 0)
				return;

			RequestPlayerProfile(userNo);
		}

		private void RequestPlayerRanking(string searchText, int locationType, System.Action responseAction)
		{
			// The response replaces all four current-season fields together before the callback
			// runs, and leaves the previous-season fields untouched.
			GSingleton<GameInfoNetManager>.instance.RequestPlayerRanking(
				BattleModeType.League, searchText, locationType,
					(playerRankingDataList, topPlayerRankingDataList, userPlayerRankingData, leagueScheduleDataList) =>
					{
						_currentLeagueRankingScheduleDataList = leagueScheduleDataList;
						_currentPlayerRankingDataList = playerRankingDataList;
						_currentTopPlayerRankingDataList = topPlayerRankingDataList;
						_currentUserPlayerRankingData = userPlayerRankingData;

						if (responseAction != null)
							responseAction();
					});
		}

		private void RequestPrevRanking(string searchText, int locationType, System.Action responseAction)
		{
			// Mirrors RequestPlayerRanking for the previous season and leaves the current-season
			// fields untouched.
			GSingleton<GameInfoNetManager>.instance.RequestPrevPlayerRanking(
				BattleModeType.League, searchText, locationType,
				(playerRankingDataList, topPlayerRankingDataList, userPlayerRankingData, leagueScheduleDataList) =>
				{
					_prevLeagueRankingScheduleDataList = leagueScheduleDataList;
					_prevPlayerRankingDataList = playerRankingDataList;
					_prevTopPlayerRankingDataList = topPlayerRankingDataList;
					_prevUserPlayerRankingData = userPlayerRankingData;

					if (responseAction != null)
						responseAction();
				});
		}

		private void RequestPlayerProfile(ulong userNo)
		{
			// Zero stands for no user, so nothing is requested.
			if (userNo == 0)
				return;

			GSingleton<GameInfoNetManager>.instance.RequestAnotherUserInfo(userNo, (profileData) =>
			{
				ProfilePopup profilePopup = PopupBase.GetPopup<ProfilePopup>(UIPopupNo.kProfilePopup);
				profilePopup.OpenPopup(false, true, false);
				profilePopup.SetProfileData(profileData, false);
				// After the profile popup closes, this popup's OpenDefaultPopup runs.
				profilePopup.SetCloseAfterFunc(this.OpenDefaultPopup);
			});
		}
	}
}
