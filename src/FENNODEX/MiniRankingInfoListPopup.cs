/*
 * Shows a player ranking list popup for the trophy type set in the inspector, which picks the
 * title, the battle mode sent to the server and the packet type used for the list. OpenWithSetData
 * resets the location filter and requests rankings. When the response arrives it opens the popup,
 * fills the list and the user's own row, and may resume a tutorial. Searching by nickname or
 * choosing a location repeats the request and refreshes the same UI. Clicking a row or the own row
 * requests that user's profile and opens the profile popup. The last response is kept in fields
 * that SetUI and SetSimpleInfoList read.
 */
using System;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class MiniRankingInfoListPopup : PopupListViewerBase
    {
        /// <summary>
        /// Values index parts, which this class does not declare, so they must match the popup's
        /// child layout.
        /// </summary>
        private enum Parts
        {
            kTitle = 1,
            kMyRankingInfoItemParent = 11,
            kSearchType = 21,
            kSearchInput = 22,
            kSearchButton = 23,
            kRankingLocationChoiceListParent = 24,
            kCloseButton = 99
        }
        
        /// <summary>
        /// Set per popup instance in the inspector. kWinGameCard selects the Plunder mode with its
        /// title and packet type; every other value selects the Ladder ones.
        /// </summary>
        [SerializeField]
        private TrophyScoreType _trophyScoreType = TrophyScoreType.kNormalTrophy;
        public TrophyScoreType trophyScoreType
        {
            get { return _trophyScoreType; }
        }
        
        private RankingTopRankPlayerInfoListItem _myRankingInfoItem;

        private UIInput _searchInput;

        private ChoiceList _rankingLocationTypeChoiceList;
        private TableKingdomFilterData _rankingLocationTypeFilterData;
        private int _rankingLocationTypeValue;
        
        /// <summary>
        /// Content of the location choice list: each key is a position in the location filter list
        /// and each value the label shown for it. It is filled once in OnInitialize.
        /// </summary>
        private Dictionary<int, string> _kingdomRankingLocationTypeChoiceListValueDictionary = new Dictionary<int, string>();
        
        private List<PlayerRankingData> _playerRankingDataList;
        private PlayerRankingData _userPlayerRankingData;

        /// <summary>
        /// Inclusive nickname length bounds from init table row 1, checked before a search is sent.
        /// </summary>
        private int _userNickNameMinLength;
        private int _userNickNameMaxLength;
        
        #region Override Methods

        protected override void OnInitialize()
        {
            base.OnInitialize();
            
            UIButton tempButton = null;

            UILabel titleLabel = parts[(int)Parts.kTitle].GetComponent<UILabel>();
            switch (_trophyScoreType)
            {
                case TrophyScoreType.kWinGameCard:
                    titleLabel.text = TableUIString.GetUIString(1035);
                    break;
                    
                default:
                    titleLabel.text = TableUIString.GetUIString(1034);
                    break;
            }

            // Clicking the own-row item opens its user's profile through RequestPlayerProfile.
            _myRankingInfoItem = parts[(int)(Parts.kMyRankingInfoItemParent)].GetComponentInChildren<RankingTopRankPlayerInfoListItem>();
            _myRankingInfoItem.SetListItemClickAction(RequestPlayerProfile);
            
            _searchInput = parts[(int)Parts.kSearchInput].GetComponent<UIInput>();

            tempButton = parts[(int)Parts.kSearchButton].GetComponent<UIButton>();
            EventDelegate.Add(tempButton.onClick, SearchButtonClick);
            
            _rankingLocationTypeChoiceList = parts[(int)Parts.kRankingLocationChoiceListParent].GetComponentInChildren<ChoiceList>();
            _rankingLocationTypeChoiceList.Initialize();
            _rankingLocationTypeChoiceList.SetItemSelectAction(RankingLocationTypeChoiceItemClick);
            
            // Clicks on list rows go to PlayerRankingSimpleInfoItemClick, which reads the clicked
            // entry from PlayerRankingSimpleInfo.current.
            SetSimpleInfoFunc(PlayerRankingSimpleInfoItemClick);
            SetSimpleInfoGap(85, LineUpType.Vertical, 1);
            
            // The filter data is loaded by SetRankingOptionToDefault, called here before the
            // location dictionary is filled. Keys are the list positions, and missing labels
            // become empty strings.
            SetRankingOptionToDefault();
            if (_rankingLocationTypeFilterData != null)
            {                
                string stringHelper = string.Empty;
            
                // With three filter values and two labels, keys 0 and 1 get the labels and key 2
                // gets an empty string.
                for (int i = 0; i < _rankingLocationTypeFilterData.filterValueList.Count; i++)
                {
                    if (i < _rankingLocationTypeFilterData.kingdomFilterStringList.Count)
                    {
                        stringHelper = _rankingLocationTypeFilterData.kingdomFilterStringList[i];
                    }
                    else
                    {
                        stringHelper = string.Empty;
                    }
                    _kingdomRankingLocationTypeChoiceListValueDictionary.Add(i, stringHelper);
                }
            }

            TableInitTableData initTableData = TableInitTable.GetData(1);
            _userNickNameMinLength = initTableData.nickNameLimitMin;
            _userNickNameMaxLength = initTableData.nickNameLimitMax;
        }

        /// <summary>
        /// SetUI reads _userPlayerRankingData.rank, so opening through this override needs a
        /// ranking response to have arrived earlier.
        /// </summary>
        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
            
            SetUI();
        }

        public override void ClosePopup()
        {
            base.ClosePopup();
        }

        #endregion
        
        /// <summary>
        /// The popup opens only after the ranking response arrives, always with the default
        /// location and no search text.
        /// </summary>
        public void OpenWithSetData(Action openEndAction = null)
        {
            SetRankingOptionToDefault();
            
            RequestPlayerRanking(string.Empty, _rankingLocationTypeValue, () =>
            {
                // base.OpenPopup skips this class's override, so SetUI runs only once here, after
                // SetData has built the list.
                base.OpenPopup(false, true);
                
                SetData();
                SetUI();

                if (openEndAction != null)
                {
                    openEndAction();
                }
                
                int section18StartNo =
                    TableCustomDataManager
                        .GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(
                            TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData)
                        .GetTutorialStartTableNo(TutorialSkipType.Section18);

                int section19StartNo =
                    TableCustomDataManager
                        .GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(
                            TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData)
                        .GetTutorialStartTableNo(TutorialSkipType.Section19);
                
                if (TutorialProcessInfo.instance.IsInclusiveValue(section19StartNo, section18StartNo))
                {
                    // RankingListPopup에서 튜토리얼 시작하는 조건은 세 가지
                    // 1. 18 섹션 최초 시작
                    // 2. 19 섹션 최초 시작
                    // 3. 18, 19 섹션 중 Back버튼 사용하여 종료 이후에 화면 다시 들어가는 경우
                    // 이 튜토리얼 시스템에서는 현재 tableNo가 Section19에 포함되어 있다면 (2, 3) 을 커버할 수 있음. StartySection에서의 Revert 처리가 있기 때문에
                    //  1 의 경우는 section18StartNo를 넘기는 경우임. section18StartNo를 넘기지 않도록 가드함
                    
                    TutorialProcessInfo.instance.StartTutorial(TutorialProcessInfo.instance.currentTutorialTableNo, ProcessTutorialAddtionalAction);
                }
            });
        }

        /// <summary>
        /// Tutorial step hook: table number 2102 reports false and then runs the back button; every
        /// other step reports true.
        /// </summary>
        private void ProcessTutorialAddtionalAction(int tableNo, Action<bool> blockerSettingAction, Action<bool> processFinishAction)
        {
            bool result = true;
            switch (tableNo)
            {
                case 2102:
                {
                    processFinishAction(false);
                    BackButton.instance.RunBackButton();
                }
                    return;
            }

            processFinishAction(result);
        }


        private void SetData()
        {
            SetSimpleInfoList();
        }

        /// <summary>
        /// Loads the location filter only once and resets the selection to its base value; later
        /// calls just reset the value.
        /// </summary>
        private void SetRankingOptionToDefault()
        {
            if (_rankingLocationTypeFilterData == null)
            {
                _rankingLocationTypeFilterData = TableKingdomFilter.GetKingdomFilterByFilterType(KingdomFilterType.LocationType);
            }

            _rankingLocationTypeValue = _rankingLocationTypeFilterData.filterBaseValue;
        }
        
        /// <summary>
        /// Only logs when no response has been stored yet. Otherwise every ranking entry is wrapped
        /// for the list, and the list is refreshed with the packet type of the trophy type.
        /// </summary>
        private void SetSimpleInfoList()
        {
            if (_playerRankingDataList == null)
            {
                Debug.LogWarning("[PlayerRankingInfoListView] SetSimpleInfoList, _playerRankingData is null");
                return;
            }
            
            List<NormalRankingSimpleInfoData> normalRankingSimpleInfoDataList = new List<NormalRankingSimpleInfoData>();
            
            IEnumerator<PlayerRankingData> iter = _playerRankingDataList.GetEnumerator();
            PlayerRankingData playerRankingData;
            while (iter.MoveNext())
            {
                playerRankingData = iter.Current as PlayerRankingData;
                normalRankingSimpleInfoDataList.Add(new NormalRankingSimpleInfoData(playerRankingData));
            }

            switch (_trophyScoreType)
            {
                case TrophyScoreType.kWinGameCard:
                    SetDataListWithRefresh(ResponsePacketType.WinGameBattleSimpleInfo, normalRankingSimpleInfoDataList,
                        true);
                    break;

                default:
                    SetDataListWithRefresh(ResponsePacketType.PlayerRankingSimpleInfo, normalRankingSimpleInfoDataList,
                        true);
                    break;
            }
        }
        
        private void SetUI()
        {
            // The own row is filled first and then hidden when its rank is 0, shown otherwise. The
            // choice list gets the current location value as its selection, so it follows filter
            // changes.
            _myRankingInfoItem.SetData(_userPlayerRankingData);

            if (_userPlayerRankingData.rank == 0)
            {
                _myRankingInfoItem.gameObject.SetActive(false);
            }
            else
            {
                _myRankingInfoItem.gameObject.SetActive(true);
            }
            
            _rankingLocationTypeChoiceList.SetData(_kingdomRankingLocationTypeChoiceListValueDictionary, _rankingLocationTypeValue);
        }

        /// <summary>
        /// Empty input shows one toast. A length outside the inclusive bounds shows another naming
        /// both bounds; with bounds 2 and 12, a 1- or 13-character name is rejected and 2 or 12
        /// characters pass. The search keeps the current location choice.
        /// </summary>
        private void SearchButtonClick()
        {
            string searchText = _searchInput.value;
            if (string.IsNullOrEmpty(searchText))
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(446), "Sound/Se/", "failure_sound");
                return;
            }
            
            if (searchText.Length < _userNickNameMinLength || searchText.Length > _userNickNameMaxLength)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(468), _userNickNameMinLength, _userNickNameMaxLength), "Sound/Se/", "failure_sound");
                return;
            }

            RequestPlayerRanking(searchText, _rankingLocationTypeValue, () =>
            {
                SetData();
                SetUI();
            });
        }
        
        /// <summary>
        /// selectedValue is a position in the filter list; a value at or past its count is logged
        /// and ignored, for example 3 with three filter values. The position itself, not
        /// filterValueList[selectedValue], becomes the location type sent to the server.
        /// </summary>
        private void RankingLocationTypeChoiceItemClick(int selectedValue)
        {
            if (_rankingLocationTypeFilterData.filterValueList.Count <= selectedValue)
            {
                Debug.LogErrorWithAdditionalData("[PlayerRankingInfoListView] RankingLocationTypeChoiceItemClick, _rankingLocationTypeFilterData.filterValueList index over. selectedValue= ", selectedValue);
                return;
            }

            _rankingLocationTypeValue = selectedValue;
            
            RequestPlayerRanking(string.Empty, _rankingLocationTypeValue, () =>
            {
                SetData();
                SetUI();
            });
        }
              
        /// <summary>
        /// A click is ignored when no entry is current or when its user number is 0.
        /// </summary>
        private void PlayerRankingSimpleInfoItemClick()
        {
            PlayerRankingSimpleInfo currentPlayerRankingSimpleInfo = PlayerRankingSimpleInfo.current;
            if (currentPlayerRankingSimpleInfo == null)
                return;

            UInt64 userNo = currentPlayerRankingSimpleInfo.userNo;
            if (userNo == 0)
                return;
            
            RequestPlayerProfile(userNo);
        }

        /// <summary>
        /// The callback overwrites the stored list and own data and discards the top-player and
        /// league schedule lists. It then runs responseAction if one was given.
        /// </summary>
        private void RequestPlayerRanking(string searchText, int locationType, Action responseAction)
        {
            BattleModeType battleModeType;
            switch (_trophyScoreType)
            {
                case TrophyScoreType.kWinGameCard:
                    battleModeType = BattleModeType.Plunder;
                    break;
                
                default:
                    battleModeType = BattleModeType.Ladder;
                    break;
            }
            
            GSingleton<GameInfoNetManager>.instance.RequestPlayerRanking(battleModeType, searchText, locationType,  
                ((playerRankingDataList, topPlayerRankingDataList, userPlayerRankingData, leagueScheduleDataList) =>
                {
                    _playerRankingDataList = playerRankingDataList;
                    _userPlayerRankingData = userPlayerRankingData;
                    

                    if (responseAction != null)
                    {
                        responseAction();
                    }
                }));
        }
        
        /// <summary>
        /// User number 0 is ignored. When the profile arrives, the profile popup opens with that
        /// data and calls OpenDefaultPopup once it is closed.
        /// </summary>
        private void RequestPlayerProfile(UInt64 userNo)
        {
            if (userNo == 0)
                return;
            
            GSingleton<GameInfoNetManager>.instance.RequestAnotherUserInfo(userNo, (profileData) =>
            {
                ProfilePopup popup = PopupBase.GetPopup<ProfilePopup>(UIPopupNo.kProfilePopup);
                popup.OpenPopup(false, true, false);
                popup.SetProfileData(profileData);
                popup.SetCloseAfterFunc(OpenDefaultPopup);
            });
        }
    }
}
