/*
 * Orders CardData by a selectable criterion for use with List.Sort or similar. Compare picks one
 * value per card for the current CardSortingType, compares the two as ulong, and breaks ties with
 * a secondary value. kSortByNone makes every pair compare equal.
 */
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    public class SortCardData : IComparer<CardData>
    {
        /// <summary>
        /// Read on every Compare call, so change it through SetCardSortingType before sorting, not
        /// during a sort.
        /// </summary>
        private CardSortingType _cardSortingType = CardSortingType.kSortByNone;

        /// <summary>
        /// 정렬 타입 설정
        /// </summary>
        /// <param name="cardSortingType">적용할 정렬 타입</param>
        public void SetCardSortingType(CardSortingType cardSortingType)
        {
            this._cardSortingType      = cardSortingType;
        }

        /// <summary>
        /// Level and kingdom likes sort in descending order, and every other criterion sorts in
        /// ascending order. Ties under kSortByType fall back to the flying type of the first linked
        /// unit, and all other ties fall back to cardNo in ascending order.
        /// </summary>
        public int Compare(CardData cardX, CardData cardY)
        {
            if(CardSortingType.kSortByNone == this._cardSortingType) return 0;

            int result                      = 0;
            ulong xValue                    = 0;
            ulong yValue                    = 0;
            // When true, Sort reverses the comparison so that larger values come first.
            bool isOrderBy                  = false;

            switch(this._cardSortingType)
            {
            case CardSortingType.kSortByShow:
                xValue                  = (ulong)cardX.ladderTier;
                yValue                  = (ulong)cardY.ladderTier;
                break;

            case CardSortingType.kSortByMana:
                xValue                  = (ulong)cardX.cardTableData.summonCost;
                yValue                  = (ulong)cardY.cardTableData.summonCost;
                break;

            case CardSortingType.kSortByRarity:
                xValue                  = (ulong)cardX.cardTableData.rarity;
                yValue                  = (ulong)cardY.cardTableData.rarity;
                break;

            case CardSortingType.kSortByType:
                xValue                  = (ulong)cardX.cardTableData.unitSummonType;
                yValue                  = (ulong)cardY.cardTableData.unitSummonType;
                break;

            case CardSortingType.kSortByLevel:
                xValue                  = (ulong)cardX.level;
                yValue                  = (ulong)cardY.level;
                isOrderBy               = true;
                break;

            case CardSortingType.kSortByIP:
                xValue                  = (ulong)cardX.cardTableData.iPType;
                yValue                  = (ulong)cardY.cardTableData.iPType;
                break;
                #region KINGDOM 왕국 정렬
            // A card that is not a KingdomCardData counts as 0 likes. Under this descending order,
            // such cards go after kingdom cards that have any likes.
            case CardSortingType.kSortByKingdomCardLike:
                xValue                  = 0;
                yValue                  = 0;

                KingdomCardData tempCardData            = cardX as KingdomCardData;

                if(null != tempCardData)
                {
                    xValue                  = (ulong)tempCardData.like;
                }

                tempCardData            = cardY as KingdomCardData;

                if(null != tempCardData)
                {
                    yValue                  = (ulong)tempCardData.like;
                }

                isOrderBy               = true;
                break;
                #endregion
            }

            result                  = Sort(xValue, yValue, isOrderBy);

            // 값이 서로 같으면, 보조 값으로 다시 정렬하기

            if(result == 0)
            {
                switch(this._cardSortingType)
                {
                case CardSortingType.kSortByType:
                    // Reads the first linked unit, so every card in the list must have at least
                    // one unit link.
                    xValue                  = (ulong)TableUnit.GetFlyingType(cardX.cardTableData.unitLinkList[0]);
                    yValue                  = (ulong)TableUnit.GetFlyingType(cardY.cardTableData.unitLinkList[0]);
                    break;
                default:
                    xValue                  = cardX.cardNo;
                    yValue                  = cardY.cardNo;
                    break;
                }
                
                // The secondary comparison is always ascending, even for criteria whose primary
                // order is descending.
                result                  = Sort(xValue, yValue, false);
            }

            return result;
        }

        /// <summary>
        /// Returns -1, 0 or 1 for ascending order, with the signs swapped when isOrderBy is set.
        /// For example, x=3 and y=5 give -1, or 1 with isOrderBy, which puts the card with 5 first.
        /// </summary>
        private int Sort(ulong x, ulong y, bool isOrderBy = false)
        {
            if(x < y)
            {
                return isOrderBy ? 1 : -1;
            }
            else if(x > y)
            {
                return isOrderBy ? -1 : 1;
            }

            return 0;
        }
    }
}
