/*
 * Builds a ranking menu with four rank rows, a hall-of-fame row and a back button, and shows the
 * player's rank in each category from the server. OnInitialize looks up each row's child widgets
 * and wires its button to a popup opener, using matching integer values in Parts, RankingType and
 * the callback array. OpenView sends a "ranking/summary" request and only calls base.OpenView from
 * the response handler, so the view appears once the ranks arrive. The rows and the response both
 * go through RankingType-keyed dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class RankingView : QUADABEX.ContentsUIBase
    {
        /// <summary>
        /// Part numbers passed to GetPart; kNormal through kHallOfFame are 1 to 5 and must stay in
        /// step with RankingType and the callback order in OnInitialize.
        /// </summary>
        private enum Parts
        {
            kNormal = 1,
            kLeague,
            kWinGame,
            kKingdom,
            kHallOfFame,

            kBackButton = 99,
        }

        public class RankItem
        {
            private enum RankParts
            {
                kRank = 1,
                kButton
            }

            public UILabel rank;
            public UIButton button;

            /// <summary>
            /// Looks up the row's children by index, 1 for the rank label and 2 for the button; a
            /// row without either child makes the dictionary lookup throw.
            /// </summary>
            public RankItem(GameObject parentObj)
            {
                Dictionary<int, GameObject> _childList = TREE.GetChildList<GameObject>(parentObj);
                rank = _childList[(int)RankParts.kRank].GetComponent<UILabel>();
                button = _childList[(int)RankParts.kButton].GetComponent<UIButton>();
            }

            public void SetRank(string ranking)
            {
                rank.text = ranking;
            }

            public void SetButtonEvent(EventDelegate.Callback ev)
            {
                EventDelegate.Add(button.onClick, ev);
            }
        }

        private Dictionary<RankingType, RankItem> _rankItemList = new Dictionary<RankingType, RankItem>();
        private RankItem _hallOfFameItem;

        /// <summary>
        /// Starts at Parts.kNormal so each value doubles as its part number (kNormal 1 to kKingdom
        /// 4); kCount is 5 and only ends the loops.
        /// </summary>
        private enum RankingType
        {
            kNormal = (int)Parts.kNormal,
            kLeague,
            kWinGame,
            kKingdom,
            kCount
        }

        /// <summary>
        /// Response field per category; every value from kNormal up to kCount must have an entry,
        /// or the response loop throws on the lookup.
        /// </summary>
        private Dictionary<RankingType, string> _decodeKeyList = new Dictionary<RankingType, string>()
        {
            { RankingType.kNormal, "normalRanking" },
            { RankingType.kWinGame, "plunderRanking" },
            { RankingType.kLeague, "leagueRanking" },
            { RankingType.kKingdom, "kingdomRanking" },
        };

        protected override void OnInitialize()
        {
            EventDelegate.Callback[] eventCallback = new EventDelegate.Callback[]
            {
                OpenNormalRanking,
                OpenLeagueRanking,
                OpenWinGame,
                OpenKingdomRanking,
                OpenHallOfFame,
            };

            // Item values 1 to 4 pick both the part and the callback at item - 1, so kLeague (2)
            // gets eventCallback[1], OpenLeagueRanking; "9999" stays shown until the summary
            // response replaces it.
            for (RankingType item = RankingType.kNormal; item < RankingType.kCount; item++)
            {
                RankItem rankItem = new RankItem(GetPart<GameObject>((int)item));
                _rankItemList.Add(item, rankItem);
                rankItem.SetButtonEvent(eventCallback[(int)item - 1]);
                rankItem.SetRank("9999");
            }

            // The hall-of-fame row sits outside the loop and has no rank text; its callback is
            // index 5 - 1 = 4, OpenHallOfFame.
            _hallOfFameItem = new RankItem(GetPart<GameObject>((int)Parts.kHallOfFame));
            _hallOfFameItem.SetButtonEvent(eventCallback[(int)Parts.kHallOfFame - 1]);

            // The same click handler serves the on-screen back button and the registered
            // back-button close action.
            UIButton backButton = parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
            EventDelegate.Add(backButton.onClick, BackButtonClick);
            SetBackButtonCloseViewAction(BackButtonClick);
        }

        public override void OpenView()
        {
            // base.OpenView is deferred to ResponseRankingSummary, so nothing shows if the request
            // never answers.
            RequestRankingSummary();
        }

        private void RequestRankingSummary()
        {
            HTTPRequest req = new HTTPRequest("ranking/summary");
            req.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
            req.EncodeStr("key", GSingleton<StorageUser>.instance.key);

            QUADABEX.NetSingleton<QUADABEX.GameHTTPHandler_Clone>.instance.SendRequest(req, ResponseRankingSummary);
        }

        private void ResponseRankingSummary(HTTPResponse res, params object[] param)
        {
            base.OpenView();

            var dic = res.DecodeDic();
            // A positive rank is shown as its number; zero, a negative value or a missing field
            // all show UI string 1048, so a reply with no fields sets every row to that string.
            for (RankingType item = RankingType.kNormal; item < RankingType.kCount; item++)
            {
                if (dic.ContainsKey(_decodeKeyList[item]))
                {
                    int ranking = dic[_decodeKeyList[item]].DecodeInt();
                    if (ranking > 0)
                    {
                        _rankItemList[item].SetRank(ranking.ToString());
                    }
                    else
                    {
                        _rankItemList[item].SetRank(QUADABEX.TableUIString.GetUIString(1048));
                    }
                }
                else
                {
                    _rankItemList[item].SetRank(QUADABEX.TableUIString.GetUIString(1048));
                }
            }
        }

        public override void CloseView()
        {
            base.CloseView();
        }

        void BackButtonClick()
        {
            // Closes every open view first and then opens the main contents view.
            QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.CloseAllOpenView();
            (QUADABEX.ContentsUIBase.GetView(QUADABEX.UIViewNo.kContentsMainView)).OpenView();
        }

        void OpenNormalRanking()
        {
            QUADABEX.PopupBase.GetPopup<MiniRankingInfoListPopup>(QUADABEX.UIPopupNo.kNormalBattleRanking).OpenWithSetData();
        }

        void OpenLeagueRanking()
        {
            QUADABEX.PopupBase.GetPopup<LeagueRankingInfoListPopup>(QUADABEX.UIPopupNo.kLeagueRankingInfoListPopup).OpenWithSetData();
        }

        void OpenWinGame()
        {
            QUADABEX.PopupBase.GetPopup<MiniRankingInfoListPopup>(QUADABEX.UIPopupNo.kWinGameBattleRanking).OpenWithSetData();
        }

        void OpenKingdomRanking()
        {
            QUADABEX.PopupBase.GetPopup<KingdomRankingInfoListPopup>(QUADABEX.UIPopupNo.kKingdomRankingInfoListPopup).OpenViewWithSetData();
        }

        void OpenHallOfFame()
        {
            // Only shows UI string 16 as a toast with the failure sound; no popup opens.
            FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
        }

        void CommingSoon()
        {
            FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
        }
    }
}
