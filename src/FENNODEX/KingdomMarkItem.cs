using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// A kingdom's mark drawn from its parts: one sprite layer per LogoType, keyed by the type's
    /// number, showing the part's table number (sprite "KingdomMark_&lt;type&gt;_&lt;no&gt;"). A player
    /// without a kingdom gets the no-kingdom object instead.
    /// </summary>
    public class KingdomMarkItem : MonoBehaviour
    {
        private const string SPRITE_NAME_FORMAT = "KingdomMark_{0}_{1}";

        private enum Parts
        {
            kNoKingdomMark = 10,
        }

        private Dictionary<int, UISprite> _markSpriteDictionary = null;
        private GameObject _noKingdomMarkObject = null;

        private void Initialize()
        {
            if (_markSpriteDictionary != null)
            {
                return;
            }

            _markSpriteDictionary = TREE.GetChildList<UISprite>(gameObject);
            _markSpriteDictionary.Remove((int)Parts.kNoKingdomMark);
            TREE.GetChildList<GameObject>(gameObject).TryGetValue((int)Parts.kNoKingdomMark, out _noKingdomMarkObject);
        }

        /// <summary>
        /// Shows each part the dictionary holds and hides the others; a null dictionary means no
        /// kingdom.
        /// </summary>
        public void SetData(Dictionary<LogoType, int> kingdomMarkTableNoDictionary)
        {
            if (kingdomMarkTableNoDictionary == null)
            {
                SetNoKingdomMarkObjectActive();
                return;
            }

            Initialize();
            SetNoKingdomMarkActive(false);

            int tableNo = 0;
            foreach (KeyValuePair<int, UISprite> markSprite in _markSpriteDictionary)
            {
                bool hasPart = kingdomMarkTableNoDictionary.TryGetValue((LogoType)markSprite.Key, out tableNo);
                markSprite.Value.gameObject.SetActive(hasPart);
                if (hasPart)
                {
                    markSprite.Value.spriteName = string.Format(SPRITE_NAME_FORMAT, (LogoType)markSprite.Key, tableNo);
                }
            }
        }

        public void SetNoKingdomMarkObjectActive()
        {
            Initialize();
            SetNoKingdomMarkActive(true);

            foreach (UISprite markSprite in _markSpriteDictionary.Values)
            {
                markSprite.gameObject.SetActive(false);
            }
        }

        private void SetNoKingdomMarkActive(bool isActive)
        {
            if (_noKingdomMarkObject != null)
            {
                _noKingdomMarkObject.SetActive(isActive);
            }
        }
    }
}
