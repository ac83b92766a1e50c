/*
 * Extends the pack image display with a sound that plays each time the UI refreshes, and records
 * the transform's local scale and position when it is initialized. Set the sound name before
 * calling SetPackImagePath, because the sound is played inside the SetUI pass that call triggers.
 */
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    public class PackUIDirectionComponent : PackUIComponent
    {
        private Vector3         _originScale        = Vector3.one;
        private Vector3         _originPosition     = Vector3.zero;
        private string          _packSoundName      = string.Empty;
        private const string    SOUND_PATH          = "Sound/Se/";

        /// <summary>
        /// Because the base Awake calls this virtual method, these values are captured at Awake.
        /// They are captured even when the base check fails and deactivates the object.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this._originScale    = transform.localScale;
            this._originPosition = transform.localPosition;
        }

        /// <summary>
        /// If the shop item row is missing, the earlier sound name stays in place.
        /// </summary>
        public void SetPackSoundName(int packShopItemTableNo)
        {
            TableShopItemData shopItemTableData = TableShopItem.GetData(packShopItemTableNo);
            if(null != shopItemTableData)
            {
                this.SetPackSoundName(shopItemTableData.soundName);
            }
        }

        public void SetPackSoundName(string packSoundName)
        {
            this._packSoundName = packSoundName;
        }

        protected override void SetData(bool isSetHeadTexture)
        {
            base.SetData(isSetHeadTexture);
        }

        /// <summary>
        /// The sound plays after base.SetUI returns, even when the base returned early because it
        /// was not initialized. It plays at volume 0.4 from the "Sound/Se/" folder and only when a
        /// name has been set.
        /// </summary>
        protected override void SetUI()
        {
            base.SetUI();

            if(true == this._packSoundName.HasStringValue())
            {
                ResourceLoader.PlayEffectSound(SOUND_PATH, this._packSoundName, false, 0.4f, 0, 1.0f);
            }
        }

    }
}
