/*
 * Shows the kingdom hall of fame: a list of seasons plus a fixed set of top-rank items, or a
 * placeholder when there is no ranking. OpenPopupWithSetData requests the season top-rank list and
 * the top-rank count list together. It opens the popup only inside the response, after storing
 * both lists. Selecting a season requests its detail ranking and passes it to the detail popup's
 * SetDataWithOpen, while clicking a top-rank item opens the kingdom info view.
 */
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    //  [KingdomHallOfFameView Part Naming convention]
    //  name : UpperCamelCase (prefix is "k")
    //  type : Enum
    //  type entry : part's name
    public class KingdomHallOfFameListPopup : PopupListViewerBase
    {
        /// <summary>
        /// Each value is an index into the parts collection read in OnInitialize.
        /// </summary>
        private enum Parts
        {
            kTopRankingParent                           = 1,
            kNoTopRankingObject                         = 2,

            kBackButton                                 = 99
        }

        private GameObject                              _topRankingParent                   = null;
        private GameObject                              _noTopRankingObject                 = null;
        /// <summary>
        /// Top-rank items found under the top-ranking part, held in ascending key order; SetUI
        /// fills them by position.
        /// </summary>
        private List<HallOfFameTopRankKingdomInfoListItem> _hallofFameTopRankKingdomInfoItemList      = new List<HallOfFameTopRankKingdomInfoListItem>();

        /// <summary>
        /// Both lists stay null until the server response arrives.
        /// </summary>
        private List<KingdomSeasonTopRankData>          _seasonTopKingdomRankDataList       = null;
        private List<KingdomTopRankCountData>           _seasonTopKingdomRankCountDataList  = null;

        public KingdomHallOfFameListPopup()
            : base()
        {

        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            Dictionary<int, GameObject>                     itemPartsDic                    = null;
            IDictionaryEnumerator                           itemDic                         = null;
            GameObject                                      uiObject                        = null;
            UIButton                                        eventButton                     = null;

            _topRankingParent                   = parts[(int)Parts.kTopRankingParent];

            // The children are copied into a SortedDictionary so the items are taken in ascending
            // key order, whatever order the child dictionary gives. Each list index then follows
            // that key order.
            itemPartsDic                        = TREE.GetChildList<GameObject>(_topRankingParent);
            SortedDictionary<int, GameObject>       itemPartsSortedDic              = new SortedDictionary<int, GameObject>(itemPartsDic);
            
            itemDic                             = itemPartsSortedDic.GetEnumerator();

            HallOfFameTopRankKingdomInfoListItem               item                            = null;

            while (itemDic.MoveNext())
            {
                uiObject                        = itemDic.Value as GameObject;

                item                            = uiObject.GetComponent<HallOfFameTopRankKingdomInfoListItem>();
                // Every top-rank item sends its click to RequestKingdomInfoView.
                item.SetListItemClickAction(RequestKingdomInfoView);
                _hallofFameTopRankKingdomInfoItemList.Add(item);
            }

            _noTopRankingObject                 = parts[(int)Parts.kNoTopRankingObject];

            // List layout and the season selection callback are set once, before any data arrives.
            SetSimpleInfoGap(105, LineUpType.Vertical, 1);
            SetSimpleInfoFunc(HallOfFameSimpleInfoSelect);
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
        /// Nothing shows until the request succeeds. The lists are stored before the popup opens
        /// and fills, because SetSimpleInfoList and SetUI read them.
        /// </summary>
        public void OpenPopupWithSetData()
        {
            GSingleton<GameInfoNetManager>.instance.RequestKingdomHallOfFameRanking((List<KingdomSeasonTopRankData> seasonTopKingdomRankDataList, List<KingdomTopRankCountData> seasonTopKingdomRankCountDataList) =>
            {
                _seasonTopKingdomRankDataList      = seasonTopKingdomRankDataList;
                _seasonTopKingdomRankCountDataList = seasonTopKingdomRankCountDataList;

                // Calls the base open directly; the override in this class only forwards to it
                // anyway.
                base.OpenPopup(false);
                SetSimpleInfoList();
                SetUI();
            });
        }

        private void SetSimpleInfoList()
        {
            if (_seasonTopKingdomRankDataList == null)
            {
                QUADABEX.Debug.LogWarning("[KingdomHallOfFameListView] SetSimpleInfoList, _seasonTopKingdomRankDataList is null");
                return;
            }

            List<KingdomHallOfFameSimpleInfoData>        kingdomHallOfFameSimpleInfoDataList    = new List<KingdomHallOfFameSimpleInfoData>();
            // Adds one list entry per season, in the order the server returned them.
            List<KingdomSeasonTopRankData>.Enumerator       enumerator                      = _seasonTopKingdomRankDataList.GetEnumerator();

            KingdomSeasonTopRankData       kingdomSeasonTopRankData        = null;

            while (enumerator.MoveNext())
            {
                kingdomSeasonTopRankData    = enumerator.Current as KingdomSeasonTopRankData;

                kingdomHallOfFameSimpleInfoDataList.Add(new KingdomHallOfFameSimpleInfoData(kingdomSeasonTopRankData));
            }

            // The built list goes to the base viewer under the KingdomHallOfFameSimpleInfo packet
            // type.
            SetDataListWithRefresh<KingdomHallOfFameSimpleInfoData>(ResponsePacketType.KingdomHallOfFameSimpleInfo, kingdomHallOfFameSimpleInfoDataList);
        }

        private void SetUI()
        {
            // Whether the ranking items or the placeholder show depends only on the season list,
            // not on the count list.
            bool        hasTopRanking           = _seasonTopKingdomRankDataList.Count > 0;

            _topRankingParent.SetActive(hasTopRanking);
            _noTopRankingObject.SetActive(!hasTopRanking);

            if(hasTopRanking)
            {
                KingdomTopRankCountData     seasonTopKingdomRankCountData       = null;
 
                for (int i = 0; i < _hallofFameTopRankKingdomInfoItemList.Count; ++i)
                {
                    seasonTopKingdomRankCountData             = null;

                    // Items past the end of the count list get null with their index; for example,
                    // 3 items and 2 counts give item 2 the call SetData(null, 2).
                    if (i < _seasonTopKingdomRankCountDataList.Count)
                    {
                        seasonTopKingdomRankCountData         = _seasonTopKingdomRankCountDataList[i];
                    }

                    _hallofFameTopRankKingdomInfoItemList[i].SetData(seasonTopKingdomRankCountData, i);
                }
            }
        }

        private void HallOfFameSimpleInfoSelect()
        {
            KingdomHallOfFameSimpleInfo      currentHallOfFameSimpleInfo        = KingdomHallOfFameSimpleInfo.current;
            // The season number is captured so the detail popup receives the season that was
            // clicked.
            ulong                               seasonNo                            = currentHallOfFameSimpleInfo.seasonNo;

            GSingleton<GameInfoNetManager>.instance.RequestKingdomHallOfFameDetailRanking(seasonNo, (List<KingdomSeasonTopRankDetailData> seasonTopRankDetailDataList) =>
            {
                KingdomHallOfFameDetailListPopup     view       = PopupBase.GetPopup<KingdomHallOfFameDetailListPopup>(UIPopupNo.kKingdomHallOfFameDetailPopup);
                // The detail popup opens and loads the season's data in this single call.
                view.SetDataWithOpen(seasonNo, seasonTopRankDetailDataList);
            });
        }

        private void RequestKingdomInfoView(ulong kingdomNo)
        {
            // Kingdom number 0 opens nothing.
            if(kingdomNo == 0)
            {
                return;
            }

            ContentsUIBase.GetView<KingdomInfoListView>(UIViewNo.kKingdomInfoView).OpenViewWithSetData(kingdomNo);
        }
    }
}
