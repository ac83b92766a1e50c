/*
 * Applies the user's values from server replies to StorageUser and sends user actions.
 * ApplyUserChanges copies a reply's wealth, cards and items into storage, and ApplyProductDataList
 * stores granted products. The request callbacks here call them before the caller's action, so the
 * caller sees storage that is already updated. The other methods cover another user's profile,
 * content state, item and special card use, quest rewards, replays, card upgrades, decks and
 * league rewards. Deck replies go through ApplyDeckData, which merges the returned decks into the
 * stored ones instead of replacing the whole set.
 */
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    public partial class GameInfoNetManager
    {
        /// <summary>
        /// Applies the user's values a reply carries: "wealth" (amounts), "cards" and "items".
        /// </summary>
        private void ApplyUserChanges(HTTPResponse res)
        {
            // If the reply has no dictionary, nothing is changed.
            Dictionary<string, HTTPResponse> dic = res.DecodeDic();
            if (dic == null)
            {
                return;
            }

            StorageUser storageUser = GSingleton<StorageUser>.instance;
            // Each key is checked first, so a reply that leaves out a part keeps the stored values
            // for that part. Wealth is handed whole to SetUserWealthDataDictionary.
            if (dic.ContainsKey("wealth"))
            {
                storageUser.SetUserWealthDataDictionary(res.DecodeArr("wealth"));
            }

            if (dic.ContainsKey("cards"))
            {
                // Each card is rebuilt and passed to SetCardData, while items go to AddItemData.
                foreach (HTTPResponse card in res.DecodeArr("cards"))
                {
                    // The constructor takes, in order: card number, table number, level, quantity
                    // and slot count.
                    storageUser.SetCardData(new CardData(card.DecodeUInt64("no"), card.DecodeInt("tableNo"), card.DecodeInt("level"), card.DecodeInt("quantity"), card.DecodeInt("slotCount")));
                }
            }

            if (dic.ContainsKey("items"))
            {
                foreach (HTTPResponse item in res.DecodeArr("items"))
                {
                    storageUser.AddItemData(ItemData.ConvertToData(item));
                }
            }
        }

        /// <summary>
        /// Reads a product list ("products", "productsFromPack") and adds it to the user's storage.
        /// </summary>
        private List<ProductData> ApplyProductDataList(HTTPResponse res, string key)
        {
            List<ProductData> productDataList = new List<ProductData>();
            HTTPResponse[] products = res.DecodeArr(key);
            // A missing key still yields an empty list, and SetProductDataList runs with it
            // anyway. RequestQuestReward calls this once for "products" and once for
            // "productsFromPack".
            if (products != null)
            {
                foreach (HTTPResponse product in products)
                {
                    productDataList.Add(ProductData.ConvertToData(product));
                }
            }

            GSingleton<StorageUser>.instance.SetProductDataList(productDataList);
            return productDataList;
        }

        public void RequestAnotherUserInfo(ulong anotherUserNo, System.Action<ProfileData> responseAction)
        {
            HTTPRequest request = CreateRequest("another/user/info");
            request.EncodeUInt64("anotherUserNo", anotherUserNo);
            // The profile is built from the whole reply together with the requested user number.
            Send(request, (HTTPResponse res) => responseAction(ProfileData.ConvertToData(res, anotherUserNo)));
        }

        // The reply: the lists "on" and "events", as in my-info's "contents".
        public void RequestContentsState(System.Action responseAction)
        {
            Send(CreateRequest("contents/state"), (HTTPResponse res) =>
            {
                Dictionary<string, HTTPResponse> dic = res.DecodeDic();
                // Only the lists present in the reply are set, so a missing "on" or "events" keeps
                // the stored data.
                if (dic.ContainsKey("on"))
                {
                    GSingleton<StorageEvent>.instance.SetContentsOnData(dic["on"]);
                }

                if (dic.ContainsKey("events"))
                {
                    GSingleton<StorageEvent>.instance.SetContentsEventData(dic["events"]);
                }

                responseAction();
            });
        }

        public void RequestItemUse(int shopItemTableNo, System.Action responseAction)
        {
            HTTPRequest request = CreateRequest("item/use");
            // The item is named by its shop item table number, and the reply's changes come in
            // through ApplyUserChanges.
            request.EncodeInt("tableNo", shopItemTableNo);
            Send(request, (HTTPResponse res) =>
            {
                ApplyUserChanges(res);
                responseAction();
            });
        }

        public void RequestUseUserSpecial(ulong cardNo, int specialCardTableNo, int slotIdx, System.Action responseAction)
        {
            HTTPRequest request = CreateRequest("use/user/special");
            request.EncodeUInt64("cardNo", cardNo);
            request.EncodeInt("cardTableNo", specialCardTableNo);
            request.EncodeInt("slotIdx", slotIdx);
            Send(request, (HTTPResponse res) =>
            {
                // The special card is set only on a card already in storage. ApplyUserChanges runs
                // afterwards, so any "cards" in the reply are set after this local change.
                CardData cardData = GSingleton<StorageUser>.instance.GetCardData(cardNo);
                if (cardData != null)
                {
                    cardData.SetSpecialData(specialCardTableNo, slotIdx);
                }

                ApplyUserChanges(res);
                responseAction();
            });
        }

        public void RequestUserSpecialSlotExtend(int originCardTableNo, System.Action responseAction)
        {
            HTTPRequest request = CreateRequest("user/special/slot/extend");
            // The original card's table number is sent under the key "cardTableNo".
            request.EncodeInt("cardTableNo", originCardTableNo);
            Send(request, (HTTPResponse res) =>
            {
                ApplyUserChanges(res);
                responseAction();
            });
        }

        // The reply: the quest's new state "quest" (as an entry of my-info's "quests"), "shopItemNos",
        // "products" and "productsFromPack".
        public void RequestQuestReward(int questTableNo, System.Action<List<int>, List<ProductData>, List<ProductData>> responseAction)
        {
            HTTPRequest request = CreateRequest("quest/reward");
            request.EncodeInt("tableNo", questTableNo);
            Send(request, (HTTPResponse res) =>
            {
                // The stored quest changes only when the reply carries "quest".
                if (res.IsEmpty("quest") == false)
                {
                    HTTPResponse quest = res.DecodeDic()["quest"];
                    // nextRefreshTime arrives as a string and is turned into a double by
                    // System.Convert, where a null string gives 0.
                    GSingleton<StorageUser>.instance.SetQuestData(questTableNo, new AchievementData(questTableNo, quest.DecodeInt("detailTableNo"), quest.DecodeInt("count"),
                                                                                                  quest.DecodeBool("isComplete"), System.Convert.ToDouble(quest.DecodeStr("nextRefreshTime"))));
                }

                List<int> shopItemNoList = new List<int>();
                HTTPResponse[] shopItemNos = res.DecodeArr("shopItemNos");
                // Without "shopItemNos", the caller gets an empty list.
                if (shopItemNos != null)
                {
                    foreach (HTTPResponse shopItemNo in shopItemNos)
                    {
                        // Each element is a bare integer, not a dictionary.
                        shopItemNoList.Add(shopItemNo.DecodeInt());
                    }
                }

                List<ProductData> productDataList = ApplyProductDataList(res, "products");
                List<ProductData> productDataListFromPack = ApplyProductDataList(res, "productsFromPack");
                responseAction(shopItemNoList, productDataList, productDataListFromPack);
            });
        }

        public void RequestQuestReffalNickName(string nick, System.Action responseAction)
        {
            HTTPRequest request = CreateRequest("quest/reffal/nick/name");
            request.EncodeStr("nick", nick);
            // Only success reaches the callback; nothing is read from the reply.
            Send(request, (HTTPResponse res) => responseAction());
        }

        public void RequestReplayView(System.Action responseAction)
        {
            // The request carries only the credentials, and the reply is ignored.
            Send(CreateRequest("replay/view"), (HTTPResponse res) => responseAction());
        }

        // The reply's "token" lets ReplayNetManager upload the battle file.
        public void RequestReplayUploadToken(string battleToken, ReplayShareType shareType, RecordData recordData, System.Action<string> responseAction)
        {
            HTTPRequest request = CreateRequest("replay/upload/token");
            request.EncodeStr("battleToken", battleToken);
            request.EncodeInt("shareType", (int)shareType);
            // The record's battle mode and result are sent as integers, next to the score and camp
            // counts for both sides.
            request.EncodeInt("battleType", (int)recordData.battleMode);
            request.EncodeInt("resultType", (int)recordData.result);
            request.EncodeInt("alliesTileScore", recordData.alliesTileScore);
            request.EncodeInt("enemiesTileScore", recordData.enemiesTileScore);
            request.EncodeInt("alliesCampDestroyCount", recordData.alliesCampDestroyCount);
            request.EncodeInt("enemiesCampDestroyCount", recordData.enemiesCampDestroyCount);
            request.EncodeStr("fileName", recordData.dataFileName);
            // The token is handed to the caller as a string.
            Send(request, (HTTPResponse res) => responseAction(res.DecodeStr("token")));
        }
        // Upgrades a card: the reply's "cards" (the card at its new level) and "wealth".
        public void RequestCardUpgrade(ulong cardNo, System.Action responseAction)
        {
            HTTPRequest request = CreateRequest("card/upgrade");
            request.EncodeUInt64("cardNo", cardNo);
            Send(request, (HTTPResponse res) =>
            {
                // The upgraded card and the spent wealth both come in through ApplyUserChanges.
                ApplyUserChanges(res);
                responseAction();
            });
        }

        // Makes a deck the one the player battles with. The reply holds the user's
        // "selectedDeckIdx" and "decks", as in my-info.
        public void RequestDeckSelect(int deckIdx, System.Action responseAction)
        {
            HTTPRequest request = CreateRequest("deck/select");
            request.EncodeInt("deckIdx", deckIdx);
            Send(request, (HTTPResponse res) =>
            {
                // The deck data is applied before the callback, so the caller sees the new
                // selection.
                ApplyDeckData(res);
                responseAction();
            });
        }

        // Puts a card into a slot (from 0) of a deck; the reply as RequestDeckSelect's.
        public void RequestDeckChange(int deckIdx, int cardIdx, ulong cardNo, System.Action responseAction)
        {
            HTTPRequest request = CreateRequest("deck/change");
            request.EncodeInt("deckIdx", deckIdx);
            request.EncodeInt("cardIdx", cardIdx);
            request.EncodeUInt64("cardNo", cardNo);
            Send(request, (HTTPResponse res) =>
            {
                // A deck change updates storage the same way as a deck selection does.
                ApplyDeckData(res);
                responseAction();
            });
        }

        // Keeps the reply's selected deck and its decks; a deck it does not hold stays as it was.
        private void ApplyDeckData(HTTPResponse res)
        {
            // The reply is read as a whole PrivateUserData, but only its selected deck and its
            // decks are copied. For example, with decks 0, 1 and 2 stored and a reply holding only
            // deck 1, deck 1 is replaced while decks 0 and 2 are kept.
            PrivateUserData replyData = PrivateUserData.ConvertToData(res);
            PrivateUserData privateUserData = GSingleton<StorageUser>.instance.userData.privateUserData;
            privateUserData.SetSelectedDeckNo(replyData.selectedDeckNo);
            foreach (KeyValuePair<int, OutGameDeckData> deckData in replyData.deckDataDictionary)
            {
                // The indexer adds a deck number the storage lacks and replaces one it already
                // has.
                privateUserData.deckDataDictionary[deckData.Key] = deckData.Value;
            }
        }

        // The ended league season's reward: the reply's "wealth", "items" and "leagueInfo" (as in my-info).
        public void RequestLeagueReward(System.Action responseAction)
        {
            Send(CreateRequest("league/reward"), (HTTPResponse res) =>
            {
                // Wealth and items are applied before the league data and before the callback.
                ApplyUserChanges(res);
                if (res.IsEmpty("leagueInfo") == false)
                {
                    // League data is kept only when the reply carries "leagueInfo", and it is
                    // stored through a ref link on userData.
                    LeagueUserData leagueUserData = LeagueUserData.ConvertToData(res.DecodeDic("leagueInfo"));
                    GSingleton<StorageUser>.instance.userData.SetLeagueUserDataLink(ref leagueUserData);
                }

                responseAction();
            });
        }
    }
}
