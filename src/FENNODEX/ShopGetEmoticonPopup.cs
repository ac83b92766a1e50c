/*
 * Fills a popup with an emoticon's picture and name, both looked up in the emoticon table by the
 * same table number. SetData writes into the two parts that OnInitialize caches.
 */
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Shows an emoticon the user has just been given: its picture and name.
    /// </summary>
    public class ShopGetEmoticonPopup : PopupBase
    {
        private enum Parts
        {
            kEmoticonSprite = 1,
            kEmoticonNameLabel = 2,
        }

        private UISprite _emoticonSprite;
        private UILabel _emoticonNameLabel;

        protected override void OnInitialize()
        {
            _emoticonSprite = GetPart<UISprite>(Parts.kEmoticonSprite);
            _emoticonNameLabel = GetPart<UILabel>(Parts.kEmoticonNameLabel);
        }

        public void SetData(int emoticonTableNo)
        {
            // The sprite name and the label text come from two separate table lookups, so both
            // need a row for this number.
            _emoticonSprite.spriteName = TableEmoticon.GetTitleEmotiocnResourceName(emoticonTableNo);
            _emoticonNameLabel.text = TableEmoticon.GetTitleEmoticonString(emoticonTableNo);
        }
    }
}
