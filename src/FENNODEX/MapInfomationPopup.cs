using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Details of one world or league tier, opened from the map and league info pages: its name,
    /// the trophies it needs and its map.
    /// </summary>
    public class MapInfomationPopup : PopupBase
    {
        private enum Parts
        {
            kTierNameLabel = 1,
            kTrophyUIComponent = 2,
            kMapDioramaTexture = 3,
        }

        private UILabel _tierNameLabel;
        private TrophyUIComponent _trophyUIComponent;
        private UITexture _mapDioramaTexture;

        protected override void OnInitialize()
        {
            _tierNameLabel = GetPart<UILabel>(Parts.kTierNameLabel);
            _trophyUIComponent = GetPart<TrophyUIComponent>(Parts.kTrophyUIComponent);
            _trophyUIComponent.Initialize();
            _mapDioramaTexture = GetPart<UITexture>(Parts.kMapDioramaTexture);
        }

        /// <summary>
        /// A tier the ladder table does not hold closes the popup again.
        /// </summary>
        public void SetPopup(LadderTier tier)
        {
            TableLadderTierData ladderTierTableData = TableLadderTier.GetData((int)tier);
            if (ladderTierTableData == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[MapInfomationPopup] SetPopup, ladderTierTableData is null. tableNo= ", (int)tier);
                ClosePopup();
                return;
            }

            _tierNameLabel.text = FENNODEXUtil.GetTierName(tier);
            _trophyUIComponent.SetTrophyType((int)tier >= (int)LadderTier.League1 ? TrophyScoreType.kLeagueTrophy : TrophyScoreType.kNormalTrophy);
            _trophyUIComponent.SetData(ladderTierTableData.needLadderPoint, "+");
            _mapDioramaTexture.mainTexture = ResourceLoader.LoadResource<Texture>(ladderTierTableData.dioramaMapResourceRoute + ladderTierTableData.dioramaMapResourceName, true);
        }
    }
}
