/*
 * Shows the combined contents of one or more booster packs: a gold range, a total card count and
 * one row per card rarity. Initialize caches the two labels and, for each child row under the
 * rarity parent, stores the row object and its widgets in two parallel lists. SetData asks
 * FENNODEXUtil.GetPacksContainInfo for the totals and per-rarity counts, then SetUI writes the
 * labels and fills the rows. Rows beyond the number of rarities stay hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using QUADABEX;
using Protocol;

namespace FENNODEX
{
    public class BoosterPackContainInfo : MonoBehaviour
    {
         private enum Parts
        {
            kGoldInfoLabel = 1,
            kTotalCardQuantityLabel = 2,
            kCardContainInfoParent = 3,
        }
        private enum CardContainInfoObjectParts
        {
            kCardRarityIcon = 1,
            kCardValueLabel = 2,
        }

        /// <summary>
        /// Joined with the lower-case rarity name to form the icon sprite name; for example, Rare
        /// gives card_tier_rare.
        /// </summary>
        protected const string CARD_RARITY_NAME_PREFIX = "card_tier_";

        /// <summary>
        /// Index i in this list and in the parts list below refers to the same row, because
        /// Initialize fills both lists together.
        /// </summary>
        protected List<GameObject> _boosterPackContainCardInfoObjectParentList = new List<GameObject>();
        protected List<Dictionary<int, UIWidget>> _boosterPackContainCardInfoObjectPartList = new List<Dictionary<int, UIWidget>>();
        protected UILabel _boosterPackGoldInfo;
        protected UILabel _boosterPackContainTotalCardQuantity;
        protected Dictionary<CardRarity, int> _boosterPackContainCardRarityInfo;

        protected int _boosterTotalMinimumGold;
        protected int _boosterTotalMaximumGold;
        protected int _boosterTotalCardQuantity;

        protected bool _isInitialize = false;

        protected void Initialize()
        {
            if(_isInitialize)
                return;

            Dictionary<int, GameObject> _parts = TREE.GetChildList<GameObject>(gameObject);
            GameObject cardContainInfoParent = null;
            Dictionary<int, GameObject> cardContainInfoPartList = null;

            _boosterPackGoldInfo = _parts[(int)Parts.kGoldInfoLabel].GetComponent<UILabel>();
            _boosterPackContainTotalCardQuantity = _parts[(int)Parts.kTotalCardQuantityLabel].GetComponent<UILabel>();
            cardContainInfoParent = _parts[(int)Parts.kCardContainInfoParent];
            cardContainInfoPartList = TREE.GetChildList<GameObject>(cardContainInfoParent);

            // The enumerator is boxed and read through the non-generic interface, so Value comes
            // back as an object and is cast back to GameObject.
            IDictionaryEnumerator itr = (IDictionaryEnumerator)cardContainInfoPartList.GetEnumerator();
            
            while(itr.MoveNext())
            {
                // The local that held the rarity parent is reused here for each row object.
                cardContainInfoParent = itr.Value as GameObject;
                _boosterPackContainCardInfoObjectParentList.Add(cardContainInfoParent);
                _boosterPackContainCardInfoObjectPartList.Add(TREE.GetChildList<UIWidget>(cardContainInfoParent) as Dictionary<int, UIWidget>);
            }

            this._isInitialize = true;
        }

        /// <summary>
        /// Single-pack overload that wraps the table number in a one-element list.
        /// </summary>
        public void SetData(int boosterPackTableNo)
        {
            List<int> boosterPackTableNoList = new List<int>();
            boosterPackTableNoList.Add(boosterPackTableNo);
            this.SetData(boosterPackTableNoList);
        }

        public void SetData(List<int> packTableNoList)
        {
            if(!_isInitialize)
                this.Initialize();
            
            // The out parameters overwrite all four totals on every call, so nothing from an
            // earlier SetData carries over.
            FENNODEXUtil.GetPacksContainInfo(packTableNoList, 
                out _boosterTotalMinimumGold, out _boosterTotalMaximumGold, out _boosterTotalCardQuantity, out _boosterPackContainCardRarityInfo);

            SetUI();
        }

        private void SetUI()
        {
            _boosterPackGoldInfo.text = Util.StringFormat(new string[] { Util.GetPriceStringFromValue(_boosterTotalMinimumGold), " - ", Util.GetPriceStringFromValue(_boosterTotalMaximumGold) });
            _boosterPackContainTotalCardQuantity.text = "x " + Util.GetPriceStringFromValue(_boosterTotalCardQuantity);

            int blankListCnt = 0;
            // Positive when there are more rarities than rows; that many leading rarities, in
            // enumeration order, are then skipped so the rest fit. For example, 5 rarities and 3
            // rows give 2, which skips the first two and fills rows 0 to 2 with the last three. A
            // negative value means there are spare rows, and they stay hidden.
            blankListCnt = _boosterPackContainCardRarityInfo.Count - _boosterPackContainCardInfoObjectParentList.Count;
            
            for(int i = 0; i < _boosterPackContainCardInfoObjectParentList.Count; ++i)
            {
                // Every row is hidden first so that rows left from an earlier, longer result do
                // not stay visible.
                _boosterPackContainCardInfoObjectParentList[i].SetActive(false);
            }

            IDictionaryEnumerator itr = (IDictionaryEnumerator)_boosterPackContainCardRarityInfo.GetEnumerator();
            int loopidx = 0;
            CardRarity key;
            UISprite icon = null;
            UILabel value = null;

            while(itr.MoveNext())
            {
                
                if(blankListCnt > 0)
                {
                    blankListCnt--;
                    continue;
                }

                key = (CardRarity)itr.Key;
                // loopidx counts only the rows actually filled, so it starts at 0 after any
                // skipped entries and never goes past the row count.
                icon = _boosterPackContainCardInfoObjectPartList[loopidx][(int)CardContainInfoObjectParts.kCardRarityIcon] as UISprite;
                icon.spriteName = CARD_RARITY_NAME_PREFIX + key.ToString().ToLower();
                value = _boosterPackContainCardInfoObjectPartList[loopidx][(int)CardContainInfoObjectParts.kCardValueLabel] as UILabel;
                value.text = GetCardQuantityLabelText(key, (int)itr.Value);

                _boosterPackContainCardInfoObjectParentList[loopidx].SetActive(true);
                loopidx++;
            }
        }

        /// <summary>
        /// Picks a UI string by rarity and formats the quantity into it. A rarity outside the five
        /// cases leaves the format empty, so the label text becomes an empty string.
        /// </summary>
        private string GetCardQuantityLabelText(CardRarity rarity, int quantity)
        {
            string cardQuantityLabelText = string.Empty;
            string tmpText = string.Empty;
            switch(rarity)
            {
                case CardRarity.Normal:
                    tmpText = TableUIString.GetUIString((int)6);
                    break;
                case CardRarity.Rare:
                    tmpText = TableUIString.GetUIString((int)7);
                    break;
                case CardRarity.Unique:
                    tmpText = TableUIString.GetUIString((int)8);
                    break;
                case CardRarity.Hero:
                    tmpText = TableUIString.GetUIString((int)9);
                    break;
                case CardRarity.Legend:
                    tmpText = TableUIString.GetUIString((int)10);
                    break;
            }
            
            cardQuantityLabelText = string.Format(tmpText, quantity);

            return cardQuantityLabelText;
        }
    }
}
