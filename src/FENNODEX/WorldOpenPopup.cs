using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Announces the world the user has just reached: on every open it shows the name and map of
    /// the user's highest tier and plays that tier's guide character sound.
    /// </summary>
    public class WorldOpenPopup : PopupBase
    {
        private enum Parts
        {
            kWorldNameLabel = 1,
            kMapDioramaTexture = 2,
        }

        private UILabel _worldNameLabel;
        private UITexture _mapDioramaTexture;

        protected override void OnInitialize()
        {
            _worldNameLabel = GetPart<UILabel>(Parts.kWorldNameLabel);
            _mapDioramaTexture = GetPart<UITexture>(Parts.kMapDioramaTexture);
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            LadderTier maxTier = GSingleton<StorageUser>.instance.userData.maxTier;
            _worldNameLabel.text = FENNODEXUtil.GetTierName(maxTier);

            TableLadderTierData ladderTierTableData = TableLadderTier.GetData((int)maxTier);
            if (ladderTierTableData != null)
            {
                _mapDioramaTexture.mainTexture = ResourceLoader.LoadResource<Texture>(ladderTierTableData.dioramaMapResourceRoute + ladderTierTableData.dioramaMapResourceName, true);
            }

            MonoSingleton<LobbyMain>.instance.OnGuideCharacterSound(maxTier);
        }
    }
}
