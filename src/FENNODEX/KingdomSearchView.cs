using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Looking for a kingdom to join: a search by kingdom name or by king's name lists the
    /// kingdoms found, and tapping one asks to join it. A kingdom that takes members at once makes
    /// the player its member, and the player's kingdom opens as after a create; one that approves
    /// its members keeps the request for its king.
    /// </summary>
    public class KingdomSearchView : ListViewerBase
    {
        private enum Parts
        {
            kSearchTypeParent = 1,
            kSearchInput = 2,
            kSearchButton = 3,

            kBackButton = 99
        }

        private UIInput _searchInput = null;
        private KingdomSearchType _searchType = KingdomSearchType.KingdomName;

        private TableKingdomData _kingdomTableData = null;
        private TableInitTableData _initTableData = null;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Each search type button's number is its KingdomSearchType.
            foreach (KeyValuePair<int, UIButton> searchTypeButton in TREE.GetChildList<UIButton>(parts[(int)Parts.kSearchTypeParent]))
            {
                KingdomSearchType searchType = (KingdomSearchType)searchTypeButton.Key;
                EventDelegate.Add(searchTypeButton.Value.onClick, () => _searchType = searchType);
            }

            _searchInput = parts[(int)Parts.kSearchInput].GetComponent<UIInput>();
            EventDelegate.Add(parts[(int)Parts.kSearchButton].GetComponent<UIButton>().onClick, SearchButtonClick);

            UIButton backButton = parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
            EventDelegate.Add(backButton.onClick, BackButtonClick);

            SetSimpleInfoGap(120, LineUpType.Vertical, 1);
            SetSimpleInfoFunc(KingdomSimpleInfoClick);

            _kingdomTableData = TableKingdom.GetData(1);
            _initTableData = TableInitTable.GetData(1);
        }

        /// <summary>
        /// The text is held to the kingdom name's length limits for a kingdom name and to the
        /// nickname's for a king's name, as the kingdom ranking's search holds it.
        /// </summary>
        private void SearchButtonClick()
        {
            string searchText = _searchInput.value;

            if (string.IsNullOrEmpty(searchText))
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(446), "Sound/Se/", "failure_sound");
                return;
            }

            if (_searchType == KingdomSearchType.KingdomName)
            {
                if (_kingdomTableData.kingdomNameLimitMin > searchText.Length || _kingdomTableData.kingdomNameLimitMax < searchText.Length)
                {
                    FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(429), _kingdomTableData.kingdomNameLimitMin, _kingdomTableData.kingdomNameLimitMax), "Sound/Se/", "failure_sound");
                    return;
                }
            }
            else if (_initTableData.nickNameLimitMin > searchText.Length || _initTableData.nickNameLimitMax < searchText.Length)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(468), _initTableData.nickNameLimitMin, _initTableData.nickNameLimitMax), "Sound/Se/", "failure_sound");
                return;
            }

            GSingleton<GameInfoNetManager>.instance.RequestKingdomSearch(searchText, _searchType, (List<KingdomSimpleInfoData> kingdomSimpleInfoDataList) =>
            {
                SetDataListWithRefresh(ResponsePacketType.KingdomSimpleInfo, kingdomSimpleInfoDataList);
            });
        }

        private void KingdomSimpleInfoClick()
        {
            KingdomSimpleInfoData kingdomSimpleInfoData = KingdomSimpleInfo.current.kingdomSimpleInfoData;
            GSingleton<GameInfoNetManager>.instance.RequestKingdomJoin(kingdomSimpleInfoData.kingdomNo, kingdomSimpleInfoData.joinType, (KingdomData kingdomData) =>
            {
                if (kingdomData == null)
                {
                    return;
                }

                MonoSingleton<BackButton>.instance.CloseAllOpenView();
                MonoSingleton<BackButton>.instance.AddView(UIViewNo.kContentsMainView);
                GetView<KingdomMainView>(UIViewNo.kKingdomMainView).OpenViewWithSetData();
            });
        }

        private void BackButtonClick()
        {
            MonoSingleton<BackButton>.instance.RunBackButton();
        }
    }
}
