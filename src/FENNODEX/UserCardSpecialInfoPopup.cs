/*
 * Provides the user-owned variant of the card special info popup. It loads the card's special data
 * from user storage, reports which special sits in which slot, and sends apply and slot-extension
 * requests to the server. A slot extension first opens a multi-purpose buy popup showing the price
 * and wealth icon of the shop item. That popup's OK action checks the user's balance before it
 * sends the request. The server callbacks refresh this popup by calling SetData with the same
 * card.
 */
using System.Collections.Generic;

namespace FENNODEX
{
    public class UserCardSpecialInfoPopup : CardSpecialInfoPopupBase
    {
        private List<CardSpecialData> _specialDataList;

        protected override void SetSpecialDataList()
        {
            // Storage may return null for a card that has no special data.
            _specialDataList = GSingleton<StorageUser>.instance.GetSpecialDataList(cardData.cardNo);
             
            if (_specialDataList == null)
            {
                QUADABEX.Debug.Log("[UserCardSpecialInfoPopup] SetCostumeDataList, _specialDataList is null");
                // Builds a one-entry fallback from the card's own number and table number, so the
                // list is never null after this method.
                _specialDataList = new List<CardSpecialData>();
                CardSpecialData cardSpecialData = new CardSpecialData(cardData.cardNo, cardData.tableNo, 0);
                _specialDataList.Add(cardSpecialData);
            }
        }

        protected override bool GetSpecialSettingAble()
        {
            return true;
        }

        protected override void SetSpecialInfo(int cardTableNo, out bool isOwnedSpecial, out int specialSlotIndex)
        {
            // The defaults mean not owned and no slot. The first entry that matches cardTableNo
            // wins, and any later duplicates are ignored.
            isOwnedSpecial = false;
            specialSlotIndex = -1;
            for (int i = 0; i < _specialDataList.Count; i ++)
            {
                if (_specialDataList[i].cardTableNo == cardTableNo)
                {
                    isOwnedSpecial = true;
                    specialSlotIndex = _specialDataList[i].slotIndex;
                    break;
                }
            }
        }

        protected override void ApplySpecial(int specialCardTableNo, int specialSlotIndex)
        {        
            // Once the server accepts the change, the callback rebuilds the popup from cardData.
            GSingleton<GameInfoNetManager>.instance.RequestUseUserSpecial(cardData.cardNo, specialCardTableNo, specialSlotIndex, delegate() {
                SetData(cardData);
            });
        }

        protected override void ExtendSlot()
        {
            var tableShopItem = QUADABEX.TableShopItem.GetData(cardSpecialData.addUserSlotShopItemTableNo);

            if (tableShopItem != null)
            {
                // Stays empty when the wealth type has no mapped sprite name.
                var wealthIconPath = string.Empty;
                if (QUADABEX.PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME.ContainsKey(tableShopItem.wealthType))
                {
                    wealthIconPath = QUADABEX.PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME[tableShopItem.wealthType];
                }
                var priceString = Util.GetPriceStringFromValue(tableShopItem.wealthValue);

                var popup = QUADABEX.PopupBase.GetPopup<UIMultiPurposePopup>(QUADABEX.UIPopupNo.kBuyPopup);
                // OpenPopup must come before the setters, because it clears the buy popup's
                // earlier content and OK action.
                popup.OpenPopup(true, false, true);
                popup.SetTexts(new string[2] { QUADABEX.TableUIString.GetUIString(767), priceString });
                popup.SetSpriteNames(new string[1] { wealthIconPath });
                popup.SetOkButtonAction(RequestSlotExtend);
                popup.SetCloseAfterFunc(RenderCameraOn);
                popup.SetUI();

                // The event camera is turned off while the buy popup is shown; RenderCameraOn is
                // registered as its close callback.
                EventCamera.instance.SetActive(false);
            }
            else
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[UserCardSpecailInfoPopup] ExtendSlot, shopItemTableData is null. tableNo= ", cardSpecialData.addUserSlotShopItemTableNo);
            }        
        }

        private void RequestSlotExtend()
        {
            // The shop row is looked up again at confirm time, and a missing row returns without
            // any message.
            var tableShopItem = QUADABEX.TableShopItem.GetData(cardSpecialData.addUserSlotShopItemTableNo);
            if (tableShopItem == null)
            {
                return;
            }

            // The balance is checked on the client. For example, a price of 300 with 200 held
            // shows a failure toast naming the wealth type, and no request is sent.
            if ((ulong)tableShopItem.wealthValue > GSingleton<StorageUser>.instance.GetUserWealthQuantity(tableShopItem.wealthType))
            {
                var notEnoughMegaJewelMessage = string.Format(QUADABEX.TableUIString.GetUIString(702), FENNODEXUtil.GetWealthName(tableShopItem.wealthType));

                FENNODEXUtil.OnToastMessageAndEffectSound(notEnoughMegaJewelMessage, "Sound/Se/", "failure_sound");
                return;
            }

            // The extension is requested by origin table number. On success, the callback
            // refreshes this popup and the fixed UI and plays the success sound.
            GSingleton<GameInfoNetManager>.instance.RequestUserSpecialSlotExtend(cardData.originTableNo, delegate {
                SetData(cardData);
                QUADABEX.MonoSingleton<FixedUI>.instance.UpdateUIData(new FixedUI.InfoType[0]);
                QUADABEX.ResourceLoader.PlayEffectSound("Sound/Se/", "success_sound", false, 0f, 0, 1f);
            });
        }

        protected override QUADABEX.PopupBase OpenSpecialCardInfoPopup(CardData cardData)
        {
            // The popup is filled with type kNone, so upgrade data is computed unless the card is
            // at max level.
            var cardInfoPopup = QUADABEX.PopupBase.GetPopup<UserCardInfoPopup>(QUADABEX.UIPopupNo.kUserCardInfoPopupWithoutButton);
            cardInfoPopup.OpenPopup(true, false, true);
            cardInfoPopup.SetData(cardData, DeckInfoItem.CardInfoItemType.kNone);

            return cardInfoPopup;
        }
    }
}
