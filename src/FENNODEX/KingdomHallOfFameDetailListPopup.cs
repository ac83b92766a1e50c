/*
 * Shows one season of the kingdom hall of fame: a list of kingdoms, a summary of the selected
 * kingdom at the top and that kingdom's round results as rows below. SetDataWithOpen opens the
 * popup, stores the season entries keyed by kingdom number and selects the first entry.
 * SetSimpleInfoList then fills the inherited list, and SetUI draws the summary and rows. Picking a
 * list item only changes the selection and calls SetUI again, while clicking the summary opens the
 * kingdom info view. Round rows come from a pool that only grows and is reused on every redraw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    //  [KingdomHallOfFameDetailView Part Naming convention]
    //  name : UpperCamelCase (prefix is "k")
    //  type : Enum
    //  type entry : part's name
    public class KingdomHallOfFameDetailListPopup : PopupListViewerBase
    {   
        /// <summary>
        /// Each value is an index into the parts collection read in OnInitialize.
        /// </summary>
        private enum Parts
        {
            kSeasonLabel                = 1,
            kSeasonDetailInfoKingdomParent  = 10,
            kSeasonDetailInfoListItemParent = 11,

            kBackButton                 = 99
        }

        /// <summary>
        /// Prefab created under the grid whenever the pool has no free round row.
        /// </summary>
        private const string                                        SEASON_ROUND_INFO_LIST_ITEM_PATH     = "ListItem/KingdomHallOfFameDetailListItem";

        /// <summary>
        /// Local position of the row parent at initialization; SetUI springs back to it so every
        /// redraw starts at the first row.
        /// </summary>
        private Vector3                                             _firstLinePos                       = Vector3.zero;

        private UILabel                                             _seasonLabel                        = null;
        private KingdomHallOfFameDetailSimpleInfo                   _currentKingdomHallOfFameDetailSimpleInfo       = null;
        private SpringPanel                                         _seasonRoundInfoScrollSpringPanel   = null;
        private UIGrid                                              _seasonRoundInfoListItemGrid        = null;

        private ulong                                               _seasonNo                           = 0;

        /// <summary>
        /// Row pool: rows are never removed, and any row that is not active counts as free.
        /// </summary>
        private List<UIMultiPurposeObject>                          _seasonRoundInfoListItem            = new List<UIMultiPurposeObject>();

        /// <summary>
        /// Season entries keyed by kingdom number; when a number repeats, the first entry is kept.
        /// </summary>
        private Dictionary<ulong, KingdomSeasonTopRankDetailData>   _kingdomSeasonTopRankDetailDataDictionary   = new Dictionary<ulong, KingdomSeasonTopRankDetailData>();
        /// <summary>
        /// Kingdom whose summary and rounds are drawn; stays null when the season list is empty.
        /// </summary>
        private KingdomSeasonTopRankDetailData                      _currentSelectedKingdomDetailData   = null;

        public KingdomHallOfFameDetailListPopup()
            : base()
        {

        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _seasonLabel                        = this.GetPart<UILabel>((int)Parts.kSeasonLabel);
            _currentKingdomHallOfFameDetailSimpleInfo   = parts[(int)Parts.kSeasonDetailInfoKingdomParent].GetComponentInChildren<KingdomHallOfFameDetailSimpleInfo>();
            _currentKingdomHallOfFameDetailSimpleInfo.Initialize();
            // Clicks on the summary go to KingdomDetailInfoClick, separate from the list items'
            // HallOfFameDetailSimpleInfoSelect.
            _currentKingdomHallOfFameDetailSimpleInfo.SetSimpleInfoFuncUnit(KingdomDetailInfoClick);

            GameObject                              seasonRoundInfoListItemParent       = parts[(int)Parts.kSeasonDetailInfoListItemParent];
            _firstLinePos                       = seasonRoundInfoListItemParent.transform.localPosition;
            _seasonRoundInfoScrollSpringPanel   = seasonRoundInfoListItemParent.GetComponent<SpringPanel>();

            // A SpringPanel is added when the part lacks one, so SetUI can always set its target.
            if (_seasonRoundInfoScrollSpringPanel == null)
            {
                _seasonRoundInfoScrollSpringPanel = seasonRoundInfoListItemParent.AddComponent<SpringPanel>();
            }

            _seasonRoundInfoListItemGrid        = seasonRoundInfoListItemParent.GetComponentInChildren<UIGrid>();

            // List layout and the selection callback are set once here, before any season data is
            // loaded.
            SetSimpleInfoGap(105, LineUpType.Vertical, 1);
            SetSimpleInfoFunc(HallOfFameDetailSimpleInfoSelect);
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
        }

        public override void ClosePopup()
        {
            base.ClosePopup();
        }

        /// <summary>
        /// Returns the first row that is not active in the hierarchy; otherwise it creates,
        /// initializes and pools a new one. This relies on SetUI hiding all rows first and
        /// activating each row right after filling it, or the same row would be handed out twice.
        /// For example, with 3 pooled rows and 5 rounds, 3 rows are reused and 2 are created,
        /// leaving 5 in the pool.
        /// </summary>
        private UIMultiPurposeObject GetSeasonRoundInfoListItem()
        {
            UIMultiPurposeObject        result                  = null;
            UIMultiPurposeObject        element                 = null;

            for (int i = 0; i < _seasonRoundInfoListItem.Count; ++i)
            {
                element                 = _seasonRoundInfoListItem[i];

                if (!element.gameObject.activeInHierarchy)
                {
                    result              = element;
                    break;
                }
            }

            if (result == null)
            {
                GameObject                  go                      = QUADABEX.ResourceLoader.CreatePrefab(SEASON_ROUND_INFO_LIST_ITEM_PATH, _seasonRoundInfoListItemGrid.transform);
                result                  = go.GetComponent<UIMultiPurposeObject>();
                result.Initialize();

                _seasonRoundInfoListItem.Add(result);
            }

            return result;
        }

        public void SetDataWithOpen(ulong seasonNo, List<KingdomSeasonTopRankDetailData> kingdomSeasonTopRankDetailDataList)
        {
            // The popup opens first, then the previous season's entries and selection are cleared
            // before the new list is read.
            OpenPopup(false);

            _kingdomSeasonTopRankDetailDataDictionary.Clear();
            _currentSelectedKingdomDetailData                   = null;
            
            _seasonNo                               = seasonNo;

            KingdomSeasonTopRankDetailData          kingdomSeasonTopRankDetailData      = null;
            ulong                                   kingdomNo                           = 0;

            // Duplicate kingdom numbers are logged and skipped. The selection is the first list
            // element whatever its number, and it stays null on an empty list.
            for (int i = 0; i < kingdomSeasonTopRankDetailDataList.Count; ++i)
            {
                kingdomSeasonTopRankDetailData      = kingdomSeasonTopRankDetailDataList[i];
                kingdomNo                           = kingdomSeasonTopRankDetailData.kingdomNo;

                if (!_kingdomSeasonTopRankDetailDataDictionary.ContainsKey(kingdomNo))
                {
                    _kingdomSeasonTopRankDetailDataDictionary.Add(kingdomNo, kingdomSeasonTopRankDetailData);
                }
                else
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[KingdomHallOfFameDetailListView] SetData, _kingdomSeasonTopRankDetailDataDictionary already contain kingdomNo. kingdomNo= ", kingdomNo);
                }

                if (_currentSelectedKingdomDetailData == null)
                {
                    _currentSelectedKingdomDetailData               = kingdomSeasonTopRankDetailData;
                }
            }

            // SetUI runs after the list is built and needs the selection chosen in the loop above.
            SetSimpleInfoList();
            SetUI();
        }

        private void SetSimpleInfoList()
        {
            if (_kingdomSeasonTopRankDetailDataDictionary == null)
            {
                QUADABEX.Debug.LogWarning("[KingdomHallOfFameDetailListView] SetSimpleInfoList, _kingdomSeasonTopRankDetailDataDictionary is null");
                return;
            }

            List<KingdomHallOfFameDetailSimpleInfoData>      kingdomHallOfFameDetailSimpleInfoDataList      = new List<KingdomHallOfFameDetailSimpleInfoData>();
            // Entries are built from the dictionary values, so each kingdom appears once even when
            // the input repeated it.
            IDictionaryEnumerator                               enumerator                                          = _kingdomSeasonTopRankDetailDataDictionary.GetEnumerator();

            KingdomSeasonTopRankDetailData                   kingdomSeasonTopRankDetailData                      = null;

            while (enumerator.MoveNext())
            {
                kingdomSeasonTopRankDetailData      = enumerator.Value as KingdomSeasonTopRankDetailData;

                kingdomHallOfFameDetailSimpleInfoDataList.Add(new KingdomHallOfFameDetailSimpleInfoData(kingdomSeasonTopRankDetailData));
            }

            // The built list goes to the base viewer under the KingdomHallOfFameDetailSimpleInfo
            // packet type.
            SetDataListWithRefresh<KingdomHallOfFameDetailSimpleInfoData>(ResponsePacketType.KingdomHallOfFameDetailSimpleInfo, kingdomHallOfFameDetailSimpleInfoDataList);
        }

        private void SetUI()
        {
            // For an empty season, this logs and returns before the label, summary or rows are
            // touched.
            if (_currentSelectedKingdomDetailData == null)
            {
                QUADABEX.Debug.LogError("[KingdomHallOfFameDetailListView] SetUI, _currentSelectedKingdomDetailData is null.");
                return;
            }

            // The season label formats UI string 613 with the season number as its argument.
            _seasonLabel.text           = string.Format(QUADABEX.TableUIString.GetUIString(613), _seasonNo);

            KingdomHallOfFameDetailSimpleInfoData       currentInfoData         = new KingdomHallOfFameDetailSimpleInfoData(_currentSelectedKingdomDetailData);

            _currentKingdomHallOfFameDetailSimpleInfo.SetSimpleInfo(currentInfoData);
                        
            // Hiding every row first makes the pool hand out rows in order. It also keeps rows
            // left over from a kingdom with more rounds from staying visible.
            for (int i = 0; i < _seasonRoundInfoListItem.Count; ++i)
            {
                _seasonRoundInfoListItem[i].gameObject.SetActive(false);
            }

            KingdomRoundRankData                        kingdomRoundRankData    = null;
            UIMultiPurposeObject                        uiMultiPurpose          = null;

            System.DateTime                             startCnvDateItem;
            string                                      startDate               = string.Empty;

            System.DateTime                             endCnvDateItem;
            string                                      endDate                 = string.Empty;

            string                                      date                    = string.Empty;

            // Adds one row per round of the selected kingdom, in list order.
            for (int i = 0; i < _currentSelectedKingdomDetailData.kingdomRoundRankDataList.Count; ++i)
            {
                kingdomRoundRankData        = _currentSelectedKingdomDetailData.kingdomRoundRankDataList[i];

                // Start and end are Unix times converted to DateTime, formatted with UI string 869
                // from year, month and day, and joined with "~".
                startCnvDateItem            = Util.ConvertUnixTimeToDateTime(kingdomRoundRankData.startTime);
                startDate                   = string.Format(QUADABEX.TableUIString.GetUIString(869), startCnvDateItem.Year, startCnvDateItem.Month, startCnvDateItem.Day);

                endCnvDateItem              = Util.ConvertUnixTimeToDateTime(kingdomRoundRankData.endTime);
                endDate                     = string.Format(QUADABEX.TableUIString.GetUIString(869), endCnvDateItem.Year, endCnvDateItem.Month, endCnvDateItem.Day);

                date                        = startDate + "~" + endDate;

                uiMultiPurpose  = GetSeasonRoundInfoListItem();

                // Texts are set in the order round index, date range, score; the row's SetUI then
                // applies them.
                uiMultiPurpose.SetTexts(new string[] 
                {
                    kingdomRoundRankData.roundIndex.ToString(),
                    date,
                    kingdomRoundRankData.score.ToString()
                });

                uiMultiPurpose.SetUI();

                // The row is activated right after filling, so the next GetSeasonRoundInfoListItem
                // call skips it.
                uiMultiPurpose.gameObject.SetActive(true);
            }

            // The very high spring strength moves the row parent back to its first-line position
            // almost at once, resetting the scroll on each redraw.
            _seasonRoundInfoScrollSpringPanel.target        = _firstLinePos;
            _seasonRoundInfoScrollSpringPanel.strength      = 100000f;
            _seasonRoundInfoScrollSpringPanel.enabled       = true;

            // Reposition lays out the active rows in the grid after the activation changes above.
            _seasonRoundInfoListItemGrid.Reposition();
        }

        /// <summary>
        /// Opens the kingdom info view for the kingdom in the top summary. Because the number is a
        /// ulong, the &lt;= 0 check only ever matches 0.
        /// </summary>
        private void KingdomDetailInfoClick()
        {
            KingdomHallOfFameDetailSimpleInfo    kingdomHallOfFameDetailSimpleInfo  = KingdomHallOfFameDetailSimpleInfo.current;
            ulong                                   kingdomNo                           = kingdomHallOfFameDetailSimpleInfo.kingdomSeasonTopRankDetailData.kingdomNo;

            if (kingdomNo <= 0)
            {
                return;
            }

            ContentsUIBase.GetView<KingdomInfoListView>(UIViewNo.kKingdomInfoView).OpenViewWithSetData(kingdomNo);
        }

        /// <summary>
        /// Only the selection changes before the summary and rows are redrawn; the list itself is
        /// not rebuilt.
        /// </summary>
        private void HallOfFameDetailSimpleInfoSelect()
        {
            KingdomHallOfFameDetailSimpleInfo    kingdomHallOfFameDetailSimpleInfo  = KingdomHallOfFameDetailSimpleInfo.current;

            _currentSelectedKingdomDetailData                   = kingdomHallOfFameDetailSimpleInfo.kingdomSeasonTopRankDetailData;

            SetUI();
        }
    }
}
