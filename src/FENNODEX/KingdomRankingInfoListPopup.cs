/*
 * Shows a popup of kingdom rankings that switches between the current season and the previous one.
 * It has a top-rank strip, the player's own kingdom row, a scrolling list of every result, a
 * search by kingdom name or nickname, and location and sort filters. Every filter change, search
 * or season switch sends a request through GameInfoNetManager. Its callback stores the returned
 * lists in the current or the previous field group, and RefreshView then rebuilds the scrolling
 * list with SetData and the fixed widgets with SetUI. _isShowCurrentRanking chooses which group
 * every reader uses. OnInitialize must run first, because it wires the widgets, loads the filter
 * tables and builds the choice-list dictionaries that SetUI shows.
 */
using QUADABEX;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    /// <summary>
    /// Derives from PopupListViewerBase, which supplies the parts array, the scrolling list of
    /// simple rows and the open and close behaviour this class builds on.
    /// </summary>
    public class KingdomRankingInfoListPopup : PopupListViewerBase
    {
        /// <summary>
        /// Each value is an index into the inherited parts array and must match the slot that holds
        /// that widget.
        /// </summary>
        private enum Parts
        {
            kTopRankingKingdomInfoItemListParent = 10,
            kMyKingdomRankingInfoItemParent = 11,
            kSearchType = 21,
            kSearchInput = 22,
            kSearchButton = 23,
            kKingdomRankingLocationChoiceListParent = 24,
            kKingdomRankingSortChoiceListParent = 25,
            kCurrentSeasonInfo = 50,
            kPreviousSeasonInfo = 51,
        }
        /// <summary>
        /// Key into the child list of the kSearchType object; the child under key 1 carries the
        /// label that names the current search type.
        /// </summary>
        private enum SearchTypeParts
        {
            kLabel = 1,
        }

        #region [Private Field]
        /// <summary>
        /// Row for the player's own kingdom, taken from the first KingdomTopRankKingdomInfoItem
        /// found under kMyKingdomRankingInfoItemParent.
        /// </summary>
        private KingdomTopRankKingdomInfoItem _myKingdomRankingInfoItem = null;
        /// <summary>
        /// Top-rank rows in ascending child-key order; row i shows entry i of the top-rank list, so
        /// the order here is the display order.
        /// </summary>
        private List<KingdomTopRankKingdomInfoItem> _kingdomTopRankKingdomInfoItemList = new List<KingdomTopRankKingdomInfoItem>();
        private UILabel _searchTypeLabel = null;
        private UIInput _searchInput = null;
        private ChoiceList _kingdomRankingLocationTypeChoiceList = null;
        private ChoiceList _kingdomRankingSortTypeChoiceList = null;

        /// <summary>
        /// The search type table and its chosen index. The index is both the position in
        /// kingdomFilterStringList used for the label and the search type sent with each request,
        /// and it advances by one on each button press.
        /// </summary>
        private TableKingdomFilterData _kingdomSearchTypeFilterData = null;
        private int _kingdomSearchTypeValue = 0;

        /// <summary>
        /// Location table and the chosen index, which is checked against filterValueList.Count
        /// before it is stored and then sent as the location type.
        /// </summary>
        private TableKingdomFilterData _kingdomRankingLocationTypeFilterData = null;
        private int _kingdomRankingLocationTypeValue = 0;

        /// <summary>
        /// Sort table and the chosen index; it is sent only with current-season requests.
        /// </summary>
        private TableKingdomFilterData _kingdomRankingSortTypeFilterData = null;
        private int _kingdomRankingSortTypeValue = 0;

        /// <summary>
        /// Choice-list contents keyed by filter index, built in OnInitialize and passed to
        /// ChoiceList.SetData on every SetUI.
        /// </summary>
        private Dictionary<int, string> _kingdomRankingLocationTypeChoiceListValueDictionary = new Dictionary<int, string>();
        private Dictionary<int, string> _kingdomRankingSortTypeChoiceListValueDictionary = new Dictionary<int, string>();

        /// <summary>
        /// Chooses which of the two field groups below every reader uses: true shows the current
        /// season, false the previous one.
        /// </summary>
        private bool _isShowCurrentRanking = true;

        // 현재 랭킹
        private SeasonInfo _currentKingdomRankingSeasonInfo = null;
        /// <summary>
        /// These stay null until the first RequestKingdomRanking response stores them, so SetData
        /// and SetUI are reached through that request's callback.
        /// </summary>
        private List<KingdomScheduleData> _currentKingdomRankingScheduleDataList = null;
        private List<KingdomRankingData> _currentKingdomRankingDataList = null;
        private List<KingdomRankingData> _currentTopRankKingdomRankingDataList = null;
        private KingdomRankingData _currentUserKingdomRankingData = null;

        // 이전 랭킹
        private SeasonInfo _prevKingdomRankingSeasonInfo = null;
        /// <summary>
        /// Previous-season counterparts, filled only by the RequestPrevKingdomRanking response.
        /// </summary>
        private List<KingdomScheduleData> _prevKingdomRankingScheduleDataList = null;
        private List<KingdomRankingData> _prevKingdomRankingDataList = null;
        private List<KingdomRankingData> _prevTopRankKingdomRankingDataList = null;
        private KingdomRankingData _prevUserKingdomRankingData = null;
        /// <summary>
        /// Only the previous-season response returns this; SeasonInfo appends it to the round name
        /// when that season has no round schedule.
        /// </summary>
        private int _prevKingdomRankingTotalRoundCount = 0;

        private TableKingdomData _kingdomTableData = null;
        /// <summary>
        /// Nickname length bounds from the init table, checked when the search type index is 1.
        /// </summary>
        private int _userNickNameMinLength = 0;
        private int _userNickNameMaxLength = 0;

        #region [PopUp parts]
        #endregion [PopUp parts]

        #endregion [Private Field]

        #region [Construct & Destruct]
        public KingdomRankingInfoListPopup() { }
        #endregion [Construct & Destruct]

        #region [Event Method]
        protected override void OnInitialize()
        {
            // The base initialization runs first, which the parts lookups below depend on.
            base.OnInitialize();

            // Top Ranking Kingdom
            // #0 Object
            Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(parts[(int)Parts.kTopRankingKingdomInfoItemListParent]);
            // Copying into a SortedDictionary orders the rows by their integer key, because
            // enumerating a plain Dictionary gives no guaranteed order; that order decides which
            // rank each row shows.
            SortedDictionary<int, GameObject> sortedChildList = new SortedDictionary<int, GameObject>(childList);
            IDictionaryEnumerator childListIterator = sortedChildList.GetEnumerator();
            GameObject rankingKingdomInfoItemGameObject = null;
            KingdomTopRankKingdomInfoItem rankingKingdomInfoItem = null;
            while (childListIterator.MoveNext())
            {
                rankingKingdomInfoItemGameObject = childListIterator.Value as GameObject;
                rankingKingdomInfoItem = rankingKingdomInfoItemGameObject.GetComponent<KingdomTopRankKingdomInfoItem>();
                // Clicking any top-rank row goes to RequestKingdomInfo with that row's kingdom.
                rankingKingdomInfoItem.SetItemClickAction(RequestKingdomInfo);
                _kingdomTopRankKingdomInfoItemList.Add(rankingKingdomInfoItem);
            }

            // My Ranking Kingdom Info Item
            GameObject myRankingKingdomInfoItemGameObject = parts[(int)Parts.kMyKingdomRankingInfoItemParent];
            // Unlike the top-rank rows, the player's row is found as a component anywhere under
            // its parent rather than by child key.
            _myKingdomRankingInfoItem = myRankingKingdomInfoItemGameObject.GetComponentInChildren<KingdomTopRankKingdomInfoItem>();
            _myKingdomRankingInfoItem.SetItemClickAction(RequestKingdomInfo);

            // 검색옵션 부분
            GameObject searchTypeObject = parts[(int)Parts.kSearchType];
            Dictionary<int, GameObject> searchType = TREE.GetChildList<GameObject>(searchTypeObject);
            UIButton searchTypeButton = searchTypeObject.GetComponent<UIButton>();
            // The search type button has no list; each click moves to the next type, as
            // SearchTypeButtonClick describes.
            EventDelegate.Add(searchTypeButton.onClick, SearchTypeButtonClick);
            _searchTypeLabel = searchType[(int)SearchTypeParts.kLabel].GetComponent<UILabel>();
            _searchInput = parts[(int)Parts.kSearchInput].GetComponent<UIInput>();
            UIButton searchButton = parts[(int)Parts.kSearchButton].GetComponent<UIButton>();
            EventDelegate.Add(searchButton.onClick, SearchButtonClick);
            _kingdomRankingLocationTypeChoiceList = parts[(int)Parts.kKingdomRankingLocationChoiceListParent].GetComponentInChildren<ChoiceList>();
            // Each ChoiceList is initialized before its select action is set; the action receives
            // the selected dictionary key, which is the filter index.
            _kingdomRankingLocationTypeChoiceList.Initialize();
            _kingdomRankingLocationTypeChoiceList.SetItemSelectAction(RankingLocationTypeChoiceItemClick);
            _kingdomRankingSortTypeChoiceList = parts[(int)Parts.kKingdomRankingSortChoiceListParent].GetComponentInChildren<ChoiceList>();
            _kingdomRankingSortTypeChoiceList.Initialize();
            _kingdomRankingSortTypeChoiceList.SetItemSelectAction(RankingKingdomSortTypeChoiceItemClick);

            // Season Info
            _currentKingdomRankingSeasonInfo = new SeasonInfo();
            _currentKingdomRankingSeasonInfo.Initialize(parts[(int)Parts.kCurrentSeasonInfo]);
            // Both season headers share one button action, so pressing either flips between the
            // current and previous rankings.
            _currentKingdomRankingSeasonInfo.SetButtonAction(ChangeKingdomRanking);
            _prevKingdomRankingSeasonInfo = new SeasonInfo();
            _prevKingdomRankingSeasonInfo.Initialize(parts[(int)Parts.kPreviousSeasonInfo]);
            _prevKingdomRankingSeasonInfo.SetButtonAction(ChangeKingdomRanking);

            // Ranking List
            SetSimpleInfoFunc(KingdomRankingSimpleInfoItemClick);
            // Rows of the scrolling list are spaced 85 apart vertically, and tapping one calls
            // KingdomRankingSimpleInfoItemClick.
            SetSimpleInfoGap(85, LineUpType.Vertical);

            // These filter tables are loaded by SetRankingOptionToDefault, called here before the
            // two choice-list dictionaries are filled.
            SetRankingOptionToDefault();
            if (null != _kingdomRankingLocationTypeFilterData)
            {
                string filterValueDisplayString = string.Empty;
                // Key i is the filter index and the label is the i-th entry of
                // kingdomFilterStringList, or empty when that list is shorter; with three filter
                // values and two strings, key 2 gets an empty label.
                for (int i = 0; i < _kingdomRankingLocationTypeFilterData.filterValueList.Count; ++i)
                {
                    if (i < _kingdomRankingLocationTypeFilterData.kingdomFilterStringList.Count)
                    {
                        filterValueDisplayString = _kingdomRankingLocationTypeFilterData.kingdomFilterStringList[i];
                    }
                    else
                    {
                        filterValueDisplayString = string.Empty;
                    }

                    // Dictionary.Add throws when a key is already present, so this relies on the
                    // dictionary being empty when OnInitialize runs.
                    _kingdomRankingLocationTypeChoiceListValueDictionary.Add(i, filterValueDisplayString);
                }
            }

            if (null != _kingdomRankingSortTypeFilterData)
            {
                string filterValueDisplayString = string.Empty;
                // Built the same way as the location dictionary, one key per sort filter value.
                for (int i = 0; i < _kingdomRankingSortTypeFilterData.filterValueList.Count; ++i)
                {
                    if (i < _kingdomRankingSortTypeFilterData.kingdomFilterStringList.Count)
                    {
                        filterValueDisplayString = _kingdomRankingSortTypeFilterData.kingdomFilterStringList[i];
                    }
                    else
                    {
                        filterValueDisplayString = string.Empty;
                    }

                    _kingdomRankingSortTypeChoiceListValueDictionary.Add(i, filterValueDisplayString);
                }
            }

            _kingdomTableData = TableKingdom.GetData(1); // 지금은 1개짜리 테이블 dataId 1
            // Init table row 1 supplies the nickname length limits that SearchButtonClick checks
            // for nickname searches.
            TableInitTableData initData = TableInitTable.GetData(1);
            _userNickNameMinLength = initData.nickNameLimitMin;
            _userNickNameMaxLength = initData.nickNameLimitMax;
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            // Redraws the fixed widgets from whatever ranking data is already stored; the
            // scrolling list is not rebuilt here.
            SetUI();
        }

        public override void ClosePopup()
        {
            base.ClosePopup();
        }
        #endregion [Event Method]

        #region [Custom Method]
        /// <summary>
        /// Shows the popup with fresh data. It resets every filter to its base value and requests
        /// the current ranking with no search text. Only when the response has stored the data does
        /// it open the popup, select the current view, fill the list and widgets and call
        /// openEndAction. base.OpenPopup is called directly, so this class's OpenPopup override and
        /// its SetUI are skipped, and SetUI runs after SetData instead.
        /// </summary>
        public void OpenViewWithSetData(Action openEndAction = null)
        {
            SetRankingOptionToDefault();

            RequestKingdomRanking(string.Empty, _kingdomSearchTypeValue, _kingdomRankingSortTypeValue, _kingdomRankingLocationTypeValue, delegate ()
            {
                base.OpenPopup(false);

                // Set inside the callback so the popup always opens on the current season, even if
                // it was left showing the previous one.
                _isShowCurrentRanking = true;
                SetData();
                SetUI();

                openEndAction?.Invoke();
            });
        }

        /// <summary>
        /// Passed as the response action of every later request, so the list and widgets are
        /// redrawn only after the callback has stored new data.
        /// </summary>
        private void RefreshView()
        {
            SetData();
            SetUI();
        }

        private void SetData()
        {
            // The full ranking list for the season on screen; the top-rank list is read separately
            // by SetUI.
            List<KingdomRankingData> kingdomRankingDataList = (_isShowCurrentRanking) ? _currentKingdomRankingDataList : _prevKingdomRankingDataList;
            SetSimpleInfoList(kingdomRankingDataList);
        }

        /// <summary>
        /// Loads each filter table only while its field is still null, then resets all three chosen
        /// indexes to each table's filterBaseValue, so a season switch or reopening drops earlier
        /// filter choices.
        /// </summary>
        private void SetRankingOptionToDefault()
        {
            // 초기 검색 필터 값 설정
            if (null == _kingdomSearchTypeFilterData)
            {
                _kingdomSearchTypeFilterData = TableKingdomFilter.GetKingdomFilterByFilterType(KingdomFilterType.SearchType);
            }
            if (null == _kingdomRankingLocationTypeFilterData)
            {
                _kingdomRankingLocationTypeFilterData = TableKingdomFilter.GetKingdomFilterByFilterType(KingdomFilterType.LocationType);
            }
            if (null == _kingdomRankingSortTypeFilterData)
            {
                _kingdomRankingSortTypeFilterData = TableKingdomFilter.GetKingdomFilterByFilterType(KingdomFilterType.KingdomSortType);
            }

            _kingdomSearchTypeValue = _kingdomSearchTypeFilterData.filterBaseValue;
            _kingdomRankingLocationTypeValue = _kingdomRankingLocationTypeFilterData.filterBaseValue;
            _kingdomRankingSortTypeValue = _kingdomRankingSortTypeFilterData.filterBaseValue;
        }

        /// <summary>
        /// A null list logs a warning and returns, leaving the rows already shown in place.
        /// Otherwise each KingdomRankingData is wrapped in a KingdomRankingSimpleInfoData in the
        /// same order and handed to the base list under the KingdomRankingSimpleInfo packet type.
        /// </summary>
        private void SetSimpleInfoList(List<KingdomRankingData> kingdomRankingDataList)
        {
            if (null == kingdomRankingDataList)
            {
                Debug.LogWarning($"[KingdomRankingInfoListView] SetSimpleInfoList, kingdomRankingDataList is null. _isShowCurrentRanking= {_isShowCurrentRanking}");
                return;
            }

            List<KingdomRankingSimpleInfoData> simpleInfoDataList = new List<KingdomRankingSimpleInfoData>();

            IEnumerator kingdomRankingDataIterator = kingdomRankingDataList.GetEnumerator();
            KingdomRankingData kingdomRankingData = null;
            while (kingdomRankingDataIterator.MoveNext())
            {
                kingdomRankingData = kingdomRankingDataIterator.Current as KingdomRankingData;
                simpleInfoDataList.Add(new KingdomRankingSimpleInfoData(kingdomRankingData));
            }

            SetDataListWithRefresh(ResponsePacketType.KingdomRankingSimpleInfo, simpleInfoDataList);
        }

        /// <summary>
        /// Fills the fixed part of the popup: top-rank rows, the player's row, search type label,
        /// both choice lists and the season header, all from the group chosen by
        /// _isShowCurrentRanking.
        /// </summary>
        private void SetUI()
        {
            List<KingdomRankingData> kingdomRankingDataList = (_isShowCurrentRanking) ? _currentTopRankKingdomRankingDataList : _prevTopRankKingdomRankingDataList;

            KingdomTopRankKingdomInfoItem item = null;
            KingdomRankingData kingdomRankingData = null;
            for (int i = 0; i < _kingdomTopRankKingdomInfoItemList.Count; ++i)
            {
                item = _kingdomTopRankKingdomInfoItemList[i];

                kingdomRankingData = null;
                // Rows beyond the end of the data get null; with four rows and two top-rank
                // entries, rows 2 and 3 receive null.
                if (i < kingdomRankingDataList.Count)
                {
                    kingdomRankingData = kingdomRankingDataList[i];
                }

                item.SetData(kingdomRankingData);
            }

            _myKingdomRankingInfoItem.SetData((_isShowCurrentRanking) ? _currentUserKingdomRankingData : _prevUserKingdomRankingData);

            SetKingdomSearchTypeUI();
            _kingdomRankingLocationTypeChoiceList.SetData(_kingdomRankingLocationTypeChoiceListValueDictionary, _kingdomRankingLocationTypeValue);
            // For the current season both filters are enabled only when its header found a season
            // schedule. For the previous season location stays enabled and sort is disabled, in
            // line with RequestPrevKingdomRanking sending no sort type.
            _kingdomRankingLocationTypeChoiceList.SetEnable(_isShowCurrentRanking ? _currentKingdomRankingSeasonInfo.hasKingdomScheduleData : true);
            _kingdomRankingSortTypeChoiceList.SetData(_kingdomRankingSortTypeChoiceListValueDictionary, _kingdomRankingSortTypeValue);
            _kingdomRankingSortTypeChoiceList.SetEnable(_isShowCurrentRanking ? _currentKingdomRankingSeasonInfo.hasKingdomScheduleData : false);

            // Runs last so the visible header follows the season flag.
            SetKingdomRankingSeasonInfo();
        }

        private void SetKingdomSearchTypeUI()
        {
            // The search type index is used directly as a position in kingdomFilterStringList, so
            // it must stay below that list's count.
            string filterString = _kingdomSearchTypeFilterData.kingdomFilterStringList[_kingdomSearchTypeValue];
            _searchTypeLabel.text = filterString;
        }

        /// <summary>
        /// Shows one header and hides the other; only the visible one is refilled, and the
        /// previous-season header also receives the stored total round count.
        /// </summary>
        private void SetKingdomRankingSeasonInfo()
        {
            _currentKingdomRankingSeasonInfo.SetActive(_isShowCurrentRanking);
            _prevKingdomRankingSeasonInfo.SetActive(!_isShowCurrentRanking);

            if (_isShowCurrentRanking)
            {
                _currentKingdomRankingSeasonInfo.SetData(_currentKingdomRankingScheduleDataList);
            }
            else
            {
                _prevKingdomRankingSeasonInfo.SetData(_prevKingdomRankingScheduleDataList, _prevKingdomRankingTotalRoundCount);
            }
        }

        private void RemoveView()
        {
        }

        /// <summary>
        /// Cycles through filterValueList indexes: with two values, 0 goes to 1 and 1 wraps back to
        /// 0. Only the label changes; nothing is requested until the search button is pressed.
        /// </summary>
        private void SearchTypeButtonClick()
        {
            int filterValueCount = _kingdomSearchTypeFilterData.filterValueList.Count;

            int nextSearchTypeValue = _kingdomSearchTypeValue + 1;
            if (filterValueCount <= nextSearchTypeValue)
            {
                nextSearchTypeValue = 0;
            }

            _kingdomSearchTypeValue = nextSearchTypeValue;
            SetKingdomSearchTypeUI();
        }

        /// <summary>
        /// Validates the text before requesting. Empty text shows a toast with a failure sound.
        /// Index 0 checks the kingdom name limits from _kingdomTableData and index 1 the nickname
        /// limits, while other indexes skip the length check. With limits 2 to 8, a 9-character
        /// entry shows the limit toast filled with 2 and 8 and sends nothing.
        /// </summary>
        private void SearchButtonClick()
        {
            string searchText = _searchInput.value;

            if (string.IsNullOrEmpty(searchText))
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(446), "Sound/Se/", "failure_sound");
                return;
            }

            if (0 == _kingdomSearchTypeValue)
            {
                if ((_kingdomTableData.kingdomNameLimitMin > searchText.Length) ||
                    (_kingdomTableData.kingdomNameLimitMax < searchText.Length))
                {
                    string toastMessage = string.Format(TableUIString.GetUIString(429), _kingdomTableData.kingdomNameLimitMin, _kingdomTableData.kingdomNameLimitMax);
                    FENNODEXUtil.OnToastMessageAndEffectSound(toastMessage, "Sound/Se/", "failure_sound");
                    return;
                }
            }
            else if (1 == _kingdomSearchTypeValue)
            {
                if ((_userNickNameMinLength > searchText.Length) ||
                    (_userNickNameMaxLength < searchText.Length))
                {
                    FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(468), _userNickNameMinLength, _userNickNameMaxLength), "Sound/Se/", "failure_sound");
                    return;
                }
            }

            // The search goes to the season on screen, and the previous-season request carries no
            // sort type.
            if (_isShowCurrentRanking)
            {
                RequestKingdomRanking(searchText, _kingdomSearchTypeValue, _kingdomRankingSortTypeValue, _kingdomRankingLocationTypeValue, RefreshView);
            }
            else
            {
                RequestPrevKingdomRanking(searchText, _kingdomSearchTypeValue, _kingdomRankingLocationTypeValue, RefreshView);
            }
        }

        /// <summary>
        /// selectedValue is the choice-list key, which is the filter index; an index at or past the
        /// count is logged and ignored without changing state.
        /// </summary>
        private void RankingLocationTypeChoiceItemClick(int selectedValue)
        {
            if (_kingdomRankingLocationTypeFilterData.filterValueList.Count <= selectedValue)
            {
                Debug.LogErrorWithAdditionalData($"[KingdomRankingInfoListView] RankingLocationTypeChoiceItemClick, _kingdomRankingLocationTypeFilterData.filterValueList index over. selectedValue= ", selectedValue);
                return;
            }

            _kingdomRankingLocationTypeValue = selectedValue;

            // Filter changes send empty search text, so the new results are not narrowed by any
            // text typed earlier.
            if (_isShowCurrentRanking)
            {
                RequestKingdomRanking(string.Empty, _kingdomSearchTypeValue, _kingdomRankingSortTypeValue, _kingdomRankingLocationTypeValue, RefreshView);
            }
            else
            {
                RequestPrevKingdomRanking(string.Empty, _kingdomSearchTypeValue, _kingdomRankingLocationTypeValue, RefreshView);
            }
        }

        private void RankingKingdomSortTypeChoiceItemClick(int selectedValue)
        {
            if (_kingdomRankingSortTypeFilterData.filterValueList.Count <= selectedValue)
            {
                Debug.LogErrorWithAdditionalData($"[KingdomRankingInfoListView] RankingKingdomSortTypeChoiceItemClick, _kingdomRankingSortTypeFilterData.filterValueList index over. selectedValue= ", selectedValue);
                return;
            }

            // Stored for either season, but it only reaches the server with a current-season
            // request; SetUI disables the sort list in the previous view.
            _kingdomRankingSortTypeValue = selectedValue;

            if (_isShowCurrentRanking)
            {
                RequestKingdomRanking(string.Empty, _kingdomSearchTypeValue, _kingdomRankingSortTypeValue, _kingdomRankingLocationTypeValue, RefreshView);
            }
            else
            {
                RequestPrevKingdomRanking(string.Empty, _kingdomSearchTypeValue, _kingdomRankingLocationTypeValue, RefreshView);
            }
        }

        /// <summary>
        /// Flips the season shown and resets every filter before requesting that season, so each
        /// switch starts from base filter values. The flag flips before sending, so RefreshView in
        /// the callback reads the group that response has just filled.
        /// </summary>
        private void ChangeKingdomRanking()
        {
            _isShowCurrentRanking = !_isShowCurrentRanking;
            SetRankingOptionToDefault();

            if (_isShowCurrentRanking)
            {
                RequestKingdomRanking(string.Empty, _kingdomSearchTypeValue, _kingdomRankingSortTypeValue, _kingdomRankingLocationTypeValue, RefreshView);
            }
            else
            {
                RequestPrevKingdomRanking(string.Empty, _kingdomSearchTypeValue, _kingdomRankingLocationTypeValue, RefreshView);
            }
        }

        /// <summary>
        /// Reads the tapped row from the static KingdomRankingSimpleInfo.current; a missing row or
        /// kingdom number 0 does nothing.
        /// </summary>
        private void KingdomRankingSimpleInfoItemClick()
        {
            KingdomRankingSimpleInfo item = KingdomRankingSimpleInfo.current;
            if (null == item)
            {
                return;
            }

            ulong kingdomNo = item.kingdomNo;
            if (0 == kingdomNo)
            {
                return;
            }

            RequestKingdomInfo(kingdomNo);
        }

        /// <summary>
        /// Sends the current-season request. The callback overwrites all four current-season fields
        /// with the response and then runs responseAction, which is how every caller gets a refresh
        /// over the stored data.
        /// </summary>
        private void RequestKingdomRanking(string searchText, int searchType, int sortType, int locationType, Action responseAction)
        {
            GSingleton<GameInfoNetManager>.instance.RequestKingdomRanking(searchText, searchType, sortType, locationType, delegate (List<KingdomScheduleData> kingdomScheduleDataList, List<KingdomRankingData> topRankKingdomRankingDataList, List<KingdomRankingData> kingdomRankingDataList, KingdomRankingData playerKingdomRankingData)
            {
                _currentKingdomRankingScheduleDataList = kingdomScheduleDataList;
                _currentTopRankKingdomRankingDataList = topRankKingdomRankingDataList;
                _currentKingdomRankingDataList = kingdomRankingDataList;
                _currentUserKingdomRankingData = playerKingdomRankingData;

                responseAction?.Invoke();
            });
        }

        /// <summary>
        /// Same pattern for the previous season, with no sort type and an extra total round count
        /// stored for the header.
        /// </summary>
        private void RequestPrevKingdomRanking(string searchText, int searchType, int locationType, Action responseAction)
        {
            GSingleton<GameInfoNetManager>.instance.RequestPrevKingdomRanking(searchText, searchType, locationType, delegate (List<KingdomScheduleData> kingdomScheduleDataList, List<KingdomRankingData> topRankKingdomRankingDataList, List<KingdomRankingData> kingdomRankingDataList, KingdomRankingData playerKingdomRankingData, int totalRoundCount)
            {
                _prevKingdomRankingScheduleDataList = kingdomScheduleDataList;
                _prevTopRankKingdomRankingDataList = topRankKingdomRankingDataList;
                _prevKingdomRankingDataList = kingdomRankingDataList;
                _prevUserKingdomRankingData = playerKingdomRankingData;
                _prevKingdomRankingTotalRoundCount = totalRoundCount;

                responseAction?.Invoke();
            });
        }

        /// <summary>
        /// Shared click target for top-rank rows, the player's row and list rows. Kingdom number 0
        /// is ignored; otherwise the kingdom info view opens for that kingdom and this popup
        /// closes.
        /// </summary>
        private void RequestKingdomInfo(ulong kingdomNo)
        {
            if (0 == kingdomNo)
            {
                return;
            }

            KingdomInfoListView view = ContentsUIBase.GetView<KingdomInfoListView>(UIViewNo.kKingdomInfoView);
            view.OpenViewWithSetData(kingdomNo);

            ClosePopup();
        }
        #endregion [Custom Method]

        #region [Inner Class]
        /// <summary>
        /// Drives one season header: a season name and countdown, a round name and countdown, and a
        /// button. Initialize must be called before SetData, SetActive or the button are used.
        /// </summary>
        private class SeasonInfo
        {
            /// <summary>
            /// Keys into the child list of the header's root object.
            /// </summary>
            private enum Parts
            {
                kSeasonNameLabel = 1,
                kSeasonTimeLabel = 2,
                kRoundNameLabel = 3,
                kRoundTimeLabel = 4,
                kChangeButton = 5,
            }
            private GameObject _rootObject = null;
            private UILabel _seasonNameLabel = null;
            private UILabel _seasonTimeLabel = null;
            private UILabel _roundNameLabel = null;
            private UILabel _roundTimeLabel = null;
            private UIButton _changeButton = null;

            private KingdomScheduleData _kingdomSeasonScheduleData = null;
            private KingdomScheduleData _kingdomRoundScheduleData = null;

            private FENNODEXTimer _seasonTimer = null;
            private FENNODEXTimer _roundTimer = null;

            private Action _buttonAction = null;
            /// <summary>
            /// True only when the last SetData found a season schedule; the popup reads it to
            /// enable its choice lists.
            /// </summary>
            private bool _hasKingdomScheduleData = false;

            public SeasonInfo() { }

            public bool hasKingdomScheduleData { get { return _hasKingdomScheduleData; } }

            /// <summary>
            /// Caches the labels and button from the root's children, adds two timer components to
            /// the root, one per countdown label, and hides the root until SetActive shows it.
            /// </summary>
            public void Initialize(GameObject gameObject_)
            {
                _rootObject = gameObject_;
                Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(_rootObject);
                _seasonNameLabel = childList[(int)Parts.kSeasonNameLabel].GetComponent<UILabel>();
                _seasonTimeLabel = childList[(int)Parts.kSeasonTimeLabel].GetComponent<UILabel>();
                _roundNameLabel = childList[(int)Parts.kRoundNameLabel].GetComponent<UILabel>();
                _roundTimeLabel = childList[(int)Parts.kRoundTimeLabel].GetComponent<UILabel>();
                _changeButton = childList[(int)Parts.kChangeButton].GetComponent<UIButton>();
                EventDelegate.Add(_changeButton.onClick, ButtonClick);

                _seasonTimer = _rootObject.AddComponent<FENNODEXTimer>();
                _seasonTimer.SetTimerAction(SeasonTimerAction);
                _seasonTimer.SetTimeEndAction(SeasonTimeEndAction);

                _roundTimer = _rootObject.AddComponent<FENNODEXTimer>();
                _roundTimer.SetTimerAction(RoundTimerAction);
                _roundTimer.SetTimeEndAction(RoundTImeEndAction);

                _rootObject.SetActive(false);
            }

            /// <summary>
            /// Keeps the first Season and the first Round schedule in the list; later duplicates
            /// are logged and ignored, and other schedule types are skipped. roundCount is shown
            /// only when no round schedule is present.
            /// </summary>
            public void SetData(List<KingdomScheduleData> kingdomScheduleDataList, int roundCount = 0)
            {
                _kingdomSeasonScheduleData = null;
                _kingdomRoundScheduleData = null;

                KingdomScheduleData kingdomScheduleData = null;
                for (int i = 0; i < kingdomScheduleDataList.Count; ++i)
                {
                    kingdomScheduleData = kingdomScheduleDataList[i];

                    // 시즌 스케쥴
                    if (KingdomBattleScheduleType.Season == kingdomScheduleData.battleScheduleType)
                    {
                        if (null == _kingdomSeasonScheduleData)
                        {
                            _kingdomSeasonScheduleData = kingdomScheduleData;
                        }
                        else
                        {
                            Debug.LogWarning($"[SeasonInfo] SetData, _kingdomSeasonScheduleData is not null.");
                        }
                    }
                    // 라운드 스케쥴
                    else if (KingdomBattleScheduleType.Round == kingdomScheduleData.battleScheduleType)
                    {
                        if (null == _kingdomRoundScheduleData)
                        {
                            _kingdomRoundScheduleData = kingdomScheduleData;
                        }
                        else
                        {
                            Debug.LogWarning($"[SeasonInfo] SetData, _kingdomRoundScheduleData is not null.");
                        }
                    }
                }

                // Only the season schedule decides this; a round schedule without a season still
                // takes the placeholder branch.
                _hasKingdomScheduleData = null != _kingdomSeasonScheduleData;
                _seasonTimeLabel.gameObject.SetActive(_hasKingdomScheduleData);
                _roundTimeLabel.gameObject.SetActive(_hasKingdomScheduleData);

                // With no season, both names show placeholder strings; the time labels were just
                // hidden and are set to a dash.
                if (!_hasKingdomScheduleData)
                {
                    _seasonNameLabel.text = TableUIString.GetUIString(705);
                    _seasonTimeLabel.text = "-";
                    _roundNameLabel.text = TableUIString.GetUIString(706);
                    _roundTimeLabel.text = "-";
                    return;
                }

                // 시즌 정보 처리
                // 이름
                _seasonNameLabel.text = string.Format(TableUIString.GetUIString(387), _kingdomSeasonScheduleData.no);
                // 남은 시간
                DateTime dt = Util.ConvertUnixTimeToDateTime(_kingdomSeasonScheduleData.endTime);
                // An unfinished season starts a countdown against lobby server time; a finished
                // one shows its start and end dates, each formatted by UI string 869 from year,
                // month and day and joined with a tilde.
                if (!GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, dt))
                {
                    _seasonTimer.StartTimer(dt);
                }
                else
                {
                    DateTime startDateTime = Util.ConvertUnixTimeToDateTime(_kingdomSeasonScheduleData.startTime);
                    string seasonStartTimeString = string.Format(TableUIString.GetUIString(869), startDateTime.Year, startDateTime.Month, startDateTime.Day);
                    string seasonEndTimeString = string.Format(TableUIString.GetUIString(869), dt.Year, dt.Month, dt.Day);
                    _seasonTimeLabel.text = seasonStartTimeString + "~" + seasonEndTimeString;
                }

                // 라운드 정보 처리
                // 이름
                if (null != _kingdomRoundScheduleData)
                {
                    _roundNameLabel.text = string.Format(TableUIString.GetUIString(388), _kingdomRoundScheduleData.kingdomBattleRoundIndex);
                    // 남은 시간
                    DateTime dt2 = Util.ConvertUnixTimeToDateTime(_kingdomRoundScheduleData.endTime);
                    // A finished round shows a dash instead of a countdown.
                    if (!GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, dt2))
                    {
                        _roundTimer.StartTimer(dt2);
                    }
                    else
                    {
                        _roundTimeLabel.text = "-";
                    }
                }
                else
                {
                    _roundNameLabel.text = TableUIString.GetUIString(707) + roundCount;
                }
            }

            public void SetActive(bool isActive)
            {
                _rootObject.SetActive(isActive);
            }

            /// <summary>
            /// Called by the season timer with the time left; the label is UI string 284 followed
            /// by the formatted span.
            /// </summary>
            private void SeasonTimerAction(TimeSpan timeSpan)
            {
                _seasonTimeLabel.text = TableUIString.GetUIString(284) + FENNODEXUtil.GetDisplayTimeString(timeSpan);
            }

            /// <summary>
            /// When the countdown ends the label falls back to a dash.
            /// </summary>
            private void SeasonTimeEndAction()
            {
                _seasonTimeLabel.text = "-";
            }

            /// <summary>
            /// Round counterpart of the season timer callback, writing to the round time label.
            /// </summary>
            private void RoundTimerAction(TimeSpan timeSpan)
            {
                _roundTimeLabel.text = TableUIString.GetUIString(284) + FENNODEXUtil.GetDisplayTimeString(timeSpan);
            }

            private void RoundTImeEndAction()
            {
                _roundTimeLabel.text = "-";
            }

            public void SetButtonAction(Action action)
            {
                _buttonAction = action;
            }

            /// <summary>
            /// Forwards the click to the action set by SetButtonAction; before one is set, clicks
            /// do nothing.
            /// </summary>
            private void ButtonClick()
            {
                _buttonAction?.Invoke();
            }
        }
        #endregion [Inner Class]
    }
}
