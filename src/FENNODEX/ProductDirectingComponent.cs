/*
 * Plays a reward presentation in a set order: special cards, kingdom special cards, emoticons and
 * then a pack-opening popup, each shown one at a time. The coroutine waits for each popup's close
 * callback before it opens the next one. Afterwards it animates the gold and candy counters when
 * those rewards are present and calls the caller's end action. Values are first grouped by
 * WealthType into a dictionary: emoticons from the pack table, plus every entry of
 * productDataList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class ProductDirectingComponent : MonoBehaviour
    {
        /// <summary>
        /// Set while ItemDirecting runs, so a second StartDirecting call is refused with an error
        /// log until the current sequence ends.
        /// </summary>
        private bool _isDirecting = false;

        /// <summary>
        /// Pass null for productDataListFromPack to skip the pack popup. Pass
        /// packDirectingAdditionlData to override the popup's image, sound and options.
        /// </summary>
        public void StartDirecting(int shopItemPackTableNo, List<ProductData> productDataList, List<ProductData> productDataListFromPack, Vector3 fixedDirectingStartWorldPosition, Action directingEndAction, PackDirectingAdditionalData packDirectingAdditionlData = null)
        {
            if(true == this._isDirecting)
            {
                Debug.LogError("[DirectingComponent] StartDirecting, Already started other directing");
                return;
            }

            StopCoroutine("ItemDirecting");

            StartCoroutine(ItemDirecting(shopItemPackTableNo, productDataList, productDataListFromPack, fixedDirectingStartWorldPosition, directingEndAction, packDirectingAdditionlData));
        }

        IEnumerator ItemDirecting(int shopItemPackTableNo, List<ProductData> productDataList, List<ProductData> productDataListFromPack, Vector3 fixedDirectingStartWorldPosition, Action directingEndAction, PackDirectingAdditionalData packDirectingAdditionlData)
        {
            // The flag is set inside the coroutine, so it is true from the first step of the
            // sequence.
            this._isDirecting                                              = true;
            Dictionary<WealthType, List<int>> directionDataDictionary      = new Dictionary<WealthType, List<int>>();
            List<int> packShopItemTableNoList                              = null;
            List<int> packTableNoList                                      = null;
            
            // Fills packShopItemTableNoList, which is used for the pack popup only when no
            // additional data is given.
            FENNODEXUtil.SetShopItemPackTableNoList(shopItemPackTableNo, out packShopItemTableNoList, out packTableNoList); 

            // 상품팩에 들어있는 이모티콘은 확정 상품으로 연출한다.
            TableShopItemPackData tableShopItemPackData = TableShopItemPack.GetData(shopItemPackTableNo);
            // Each linked shop item that is an emoticon adds its wealthValue once per pack count.
            // For example, links [101,102] with counts [2,0] add 101's value twice when 101 is an
            // emoticon, and 102 is skipped because its count is 0.
            if(null != tableShopItemPackData)
            {
                List<int> shopItemPackList          = tableShopItemPackData.shopItemLinkList;
                List<int> shopItemPackItemCountList = tableShopItemPackData.shopItemCountList;
                TableShopItemData tableShopItemData = null;
                int itemCount                       = 0;
                int wealthValue                     = 0;

                for(int i = 0; i < shopItemPackList.Count; i++)
                {
                    // Stops at the shorter of the two parallel lists, logging an error when the
                    // count list runs out first.
                    if(i >= shopItemPackItemCountList.Count)
                    {
                        Debug.LogError("[DirectingComponent] ItemDirecting, shopItemCountList is not enough");
                        break;
                    }
                    tableShopItemData   = TableShopItem.GetData(shopItemPackList[i]);
                    itemCount           = shopItemPackItemCountList[i];
                    if(itemCount <= 0) continue;

                    WealthType packWealthType = tableShopItemData.wealthType;
                    wealthValue         = tableShopItemData.wealthValue;

                    if(WealthType.Emoticon != packWealthType) continue;

                    if(!directionDataDictionary.ContainsKey(packWealthType)) directionDataDictionary.Add(packWealthType, new List<int>());

                    // 팩 itemCount 만큼 돌면서 추가
                    for(int j = 0; j < itemCount; j++) directionDataDictionary[packWealthType].Add(wealthValue);
                }
            }

            // 일반 상품 등록
            ProductData tempProductData     = null;
            // Starts as deltaQuantity for most wealth types. The special types replace it with a
            // card table number.
            int tempDirectingValue          = 0;

            for(int i=0; i<productDataList.Count; i++)
            {
                tempProductData        = productDataList[i];

                WealthType wealthType  = tempProductData.wealthType;
                tempDirectingValue     = tempProductData.deltaQuantity;

                switch(wealthType)
                {
                case WealthType.Special:
                case WealthType.KingdomSpecial:
                    {
                        // For special types the card table number comes from subValue. The entry
                        // is skipped when the lookup maps that card back to itself, so only cards
                        // whose number differs from their origin card get a popup.
                        tempDirectingValue      = (int)tempProductData.subValue;
                        int originCardTableNo   = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.CardSpecialData>(TableCustomDataManager.TableCustomDataType.kCardSpecialData).GetOriginCardTableNoBySpecialCardTableNo(tempDirectingValue);
                        if(originCardTableNo == tempDirectingValue) continue;
                    }
                    break;
                }

                // Other wealth types, such as gold or candy, are stored only so that the later
                // checks can tell they were granted.
                if(!directionDataDictionary.ContainsKey(wealthType)) directionDataDictionary.Add(wealthType, new List<int>());

                directionDataDictionary[wealthType].Add(tempDirectingValue);
               
            }

            // 팩에서 나온 상품들은 따로 골라서 연출한다.


            List<int> tempDirectionValueList = null;

            // 특수카드인형/영웅조각/모야모야카드의 경우
            
            if(directionDataDictionary.ContainsKey(WealthType.Special))
            {
                // One popup per value, in insertion order. Each pass polls once per frame until
                // that popup's close callback sets the flag.
                tempDirectionValueList     = directionDataDictionary[WealthType.Special];
                // The flag is reset before each popup and captured by the close lambda, which is
                // what lets the loop move to the next value.
                bool isPopupClose          = false;

                for(int i = 0; i < tempDirectionValueList.Count; i++)
                {
                    isPopupClose = false;
                    
                    ShopGetSpecialPopup popup = QUADABEX.PopupBase.GetPopup<ShopGetSpecialPopup>(UIPopupNo.kShopGetSpecialPopup);
                    popup.OpenSeparatePopup();
                    popup.SetData(tempDirectionValueList[i], TableUIString.GetUIString(805));
                    popup.SetCloseAfterFunc(() => { isPopupClose = true; } );

                    while(false == isPopupClose)
                    {                        
                        yield return null;
                    }
                }
            }

            //왕국 특수카드인형/영웅조각/모야모야카드의 경우
            if (directionDataDictionary.ContainsKey(WealthType.KingdomSpecial))
            {
                tempDirectionValueList     = directionDataDictionary[WealthType.KingdomSpecial];
                bool isPopupClose          = false;

                for (int i = 0; i < tempDirectionValueList.Count; i++)
                {
                    isPopupClose = false;

                    ShopGetSpecialPopup popup = QUADABEX.PopupBase.GetPopup<ShopGetSpecialPopup>(UIPopupNo.kShopGetSpecialPopup);
                    popup.OpenSeparatePopup();
                    popup.SetData(tempDirectionValueList[i], TableUIString.GetUIString(805));
                    popup.SetCloseAfterFunc(() => { isPopupClose = true; });

                    while (false == isPopupClose)
                    {
                        yield return null;
                    }
                }

            }

            // 전직 이모티콘 상품
            if(directionDataDictionary.ContainsKey(WealthType.Emoticon))
            {
                tempDirectionValueList     = directionDataDictionary[WealthType.Emoticon];
                bool isPopupClose          = false;

                for(int i = 0; i < tempDirectionValueList.Count; i++)
                {
                    isPopupClose      = false;
                    int tempKey       = tempDirectionValueList[i];
                    
                    // Emoticon values come from the pack table and also from any Emoticon entries
                    // in productDataList.
                    ShopGetEmoticonPopup popup = QUADABEX.PopupBase.GetPopup<ShopGetEmoticonPopup>(UIPopupNo.kShopGetEmoticonPopup);
                    popup.OpenSeparatePopup();
                    popup.SetData(tempDirectionValueList[i]);
                    popup.SetCloseAfterFunc(() => { isPopupClose = true; } );

                    while(false == isPopupClose)
                    {
                        yield return null;
                    }
                }
            }


            // 팩에서 나온 상품들 따로 연출
            // 카드 묶음 연출
            // 판매기의 경우, productDataListFromPack가 Null이기 때문에, 연출 안함.
            // productDataListFromPack.Count == 0 일떄는 문제 없이 처리한다. 
            if (productDataListFromPack != null && productDataListFromPack.Count > 0)
            {
                // A single popup shows all pack contents. Its auto update of the fixed UI is
                // turned off, so the currency display is left for the steps after this popup
                // closes.
                bool isPopupClose   = false;
            
                PackOpenPopup popup = QUADABEX.PopupBase.GetPopup<PackOpenPopup>(UIPopupNo.kBoosterPackOpenPopup);
                popup.OpenSeparatePopup();
                if(null != packDirectingAdditionlData)
                {
                    popup.SetPackImagePath(packDirectingAdditionlData.packIamgePath);
                    popup.SetPackSoundName(packDirectingAdditionlData.packSoundName);
                    popup.SetInfo(packDirectingAdditionlData.packShopItemTableNoList, 
                                  productDataListFromPack, 
                                  packDirectingAdditionlData.additionalGainProductDataList, 
                                  packDirectingAdditionlData.isKingdom, 
                                  packDirectingAdditionlData.isCombine);
                }
                else
                {
                    popup.SetInfo(packShopItemTableNoList, productDataListFromPack, null, false, true);
                }
                popup.SetAutoFixedUIUpdate(false);
                popup.SetCloseAfterFunc(() => { isPopupClose = true; } );

                while(false == isPopupClose)
                {
                    yield return null;
                }
            }

            // popup을 빠져 나온 후 재화 정리
            if(directionDataDictionary.ContainsKey(WealthType.Gold))
            {
                // Runs only after every popup has closed, and animates the counter from the given
                // world position.
                MonoSingleton<FixedUI>.instance.UpdateUISingleDataWithDirection(FixedUI.InfoType.kGold, fixedDirectingStartWorldPosition);
            }
            if(directionDataDictionary.ContainsKey(WealthType.Candy))
            {
                MonoSingleton<FixedUI>.instance.UpdateUISingleDataWithDirection(FixedUI.InfoType.kCandy, fixedDirectingStartWorldPosition);
            }

            if(null != directingEndAction)
            {
                // Runs before _isDirecting is cleared, so a StartDirecting call made from this
                // action is refused.
                directingEndAction();
            }

            this._isDirecting   = false;

            yield return null; // 현재 Frame에서 연출이 끝난 것이 아니기 때문에, 한 Frame 대기
        }

        /// <summary>
        /// Immutable holder, filled once by its constructor, for options that replace the defaults
        /// of the pack-opening popup.
        /// </summary>
        public class PackDirectingAdditionalData
        {
            public string                       packIamgePath   { get{ return this._packIamgePath;  } }
            public string                       packSoundName   { get{ return this._packSoundName;  } }

            public bool                         isKingdom       { get{ return this._isKingdom;      } }
            public bool                         isCombine       { get{ return this._isCombine;      } }
            public List<int>                    packShopItemTableNoList     { get{ return this._packShopItemTableNoList;        } }
            public List<ProductData>            additionalGainProductDataList { get{ return this._additionalGainProductDataList;    } }

            private   string                    _packIamgePath  = string.Empty;
            private   string                    _packSoundName  = string.Empty;

            private   bool                      _isKingdom      = false;
            private   bool                      _isCombine      = false;
            private   List<int>                 _packShopItemTableNoList  = null;
            private   List<ProductData>         _additionalGainProductDataList  = null;
            public PackDirectingAdditionalData
                (   string                      packImagePath_  , 
                    string                      packSoundName_  ,

                    bool                        isKingdom_      , 
                    bool                        isCombine_      , 
                    List<int>                   packShopItemTableNoList_    , 
                    List<ProductData>           additionalGainProductDataList_    )
            {
                _packIamgePath      = packImagePath_    ;
                _packSoundName      = packSoundName_    ;

                _isKingdom          = isKingdom_        ;
                _isCombine          = isCombine_        ;
                _packShopItemTableNoList    = packShopItemTableNoList_    ;
                _additionalGainProductDataList    = additionalGainProductDataList_    ;



            }
        }
    }
}
