/*
 * Shows a recorded kingdom battle: both players' nicknames, levels, camp-destroy scores, tile
 * scores, result badges and deck cards, plus the time elapsed since the record. OnInitialize
 * caches the left and right panels and creates one deck card item under each card slot parent.
 * SetData stores the record and winner colour, fills everything through SetUI, then restarts the
 * RecordTimer coroutine; ClosePopup stops that coroutine. The watch button is hidden at start, and
 * clicking it only shows a toast. Tapping a deck card opens a card info popup for that card.
 */
using QUADABEX;
using System;
using System.Collections;
using System.Collections.Generic;
using Protocol;
using UnityEngine;
using FENNODEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class KingdomReplayInfoPopup : PopupBase
    {

        /// <summary>
        /// Unnumbered members follow the previous value: WatchButton is 2 and RightUserParent is
        /// 12.
        /// </summary>
        private enum Parts
        {
            TimerLabel = 1,
            WatchButton,

            LeftUserParent = 11,
            RightUserParent,
        }

        /// <summary>
        /// Score, WinLose, TileScore and Level take 2 to 5 in order; CardParent is fixed at 11.
        /// </summary>
        private enum UserInfoParts
        {
            NickName = 1,
            Score,
            WinLose,

            TileScore,

            Level,

            CardParent = 11,
        }

        private UILabel _timeLabel;
        private UIButton _watchBtn;

        private UILabel _leftNick; // 공격자
        private UILabel _leftScore;
        private UISprite _leftWinLose;
        private UILabel _leftTileScore;
        private UILabel _leftLevel;
        private Dictionary<int, GameObject> _leftCardParentList;
        /// <summary>
        /// Keyed by the same index as the card parent list; SetUI passes each key as the deck slot
        /// number.
        /// </summary>
        private Dictionary<int, DeckInfoItem> _leftUnitCards;

        private UILabel _rightNick; // 방어자
        private UILabel _rightScore;
        private UISprite _rightWinLose;
        private UILabel _rightTileScore;
        private UILabel _rightLevel;
        private Dictionary<int, GameObject> _rightCardParentList;
        private Dictionary<int, DeckInfoItem> _rightUnitCards;

        private RecordData _recordData;
        /// <summary>
        /// RecordTimer subtracts this from DateTime.UtcNow, so the elapsed label is right only when
        /// the converted time is in UTC.
        /// </summary>
        private DateTime _recordTime;
        /// <summary>
        /// Blue marks the left side as winner, Red the right side, and NONE a draw; any other
        /// colour leaves both badges as they were.
        /// </summary>
        private TeamColor _winnerTeamColor;

        private readonly string WinIconName = "victory_img_text";
        private readonly string LoseIconName = "defeat_img_rext";
        private readonly string DrawIconName = "draw_txt";

        public KingdomReplayInfoPopup()
        {
        }

        protected override void OnInitialize()
        {
            this._timeLabel = this.parts[(int)Parts.TimerLabel].GetComponent<UILabel>();
            this._watchBtn = this.parts[(int)Parts.WatchButton].GetComponent<UIButton>();
            EventDelegate.Add(this._watchBtn.onClick, new EventDelegate.Callback(ReplayWatch));
            // The button is hidden here and nothing in this class shows it again.
            this._watchBtn.gameObject.SetActive(false);

            Dictionary<int, GameObject> leftUserInfoPart = TREE.GetChildList<GameObject>(this.parts[(int)Parts.LeftUserParent]);
            this._leftNick = leftUserInfoPart[(int)UserInfoParts.NickName].GetComponent<UILabel>();
            this._leftScore = leftUserInfoPart[(int)UserInfoParts.Score].GetComponent<UILabel>();
            this._leftWinLose = leftUserInfoPart[(int)UserInfoParts.WinLose].GetComponent<UISprite>();
            this._leftTileScore = leftUserInfoPart[(int)UserInfoParts.TileScore].GetComponent<UILabel>();
            this._leftLevel = leftUserInfoPart[(int)UserInfoParts.Level].GetComponent<UILabel>();
            this._leftCardParentList = TREE.GetChildList<GameObject>(leftUserInfoPart[(int)UserInfoParts.CardParent]);
            this._leftUnitCards = new Dictionary<int, DeckInfoItem>();
            DeckInfoItem tempObj = null;
            // One card prefab per slot parent, stored under the loop index so that key i matches
            // parent i.
            for (int i = 0; i < this._leftCardParentList.Count; ++i)
            {
                tempObj = ResourceLoader.CreatePrefab("ListItem/DeckCardInfoForMatchingPopup", this._leftCardParentList[i].transform, false)
                    .GetComponent<DeckInfoItem>();
                this._leftUnitCards.Add(i, tempObj);
            }

            Dictionary<int, GameObject> rightUserInfoPart = TREE.GetChildList<GameObject>(this.parts[(int)Parts.RightUserParent]);
            this._rightNick = rightUserInfoPart[(int)UserInfoParts.NickName].GetComponent<UILabel>();
            this._rightScore = rightUserInfoPart[(int)UserInfoParts.Score].GetComponent<UILabel>();
            this._rightWinLose = rightUserInfoPart[(int)UserInfoParts.WinLose].GetComponent<UISprite>();
            this._rightTileScore = rightUserInfoPart[(int)UserInfoParts.TileScore].GetComponent<UILabel>();
            this._rightLevel = rightUserInfoPart[(int)UserInfoParts.Level].GetComponent<UILabel>();
            this._rightCardParentList = TREE.GetChildList<GameObject>(rightUserInfoPart[(int)UserInfoParts.CardParent]);
            this._rightUnitCards = new Dictionary<int, DeckInfoItem>();
            for (int i = 0; i < this._rightCardParentList.Count; ++i)
            {
                tempObj = ResourceLoader.CreatePrefab("ListItem/DeckCardInfoForMatchingPopup", this._rightCardParentList[i].transform, false)
                    .GetComponent<DeckInfoItem>();
                this._rightUnitCards.Add(i, tempObj);
            }
        }

        public void SetData(RecordData recordData, TeamColor winTeamColor)
        {
            this._recordData = recordData;

            // The record time is converted to a long and then turned into a DateTime, which the
            // timer measures elapsed time from.
            long recordTime = Convert.ToInt64(this._recordData.recordTime);
            this._recordTime = Util.ConvertUnixTimeToDateTime(recordTime);

            this._winnerTeamColor = winTeamColor;

            this.SetUI();


            // Stopping first keeps repeated SetData calls from running two timers. Stopping by
            // name affects only coroutines that were started by the same string name, as the next
            // line does.
            base.StopCoroutine("RecordTimer");
            base.StartCoroutine("RecordTimer");
        }

        public override void ClosePopup()
        {
            // RecordTimer loops forever, so this call is what ends it when the popup closes.
            base.StopCoroutine("RecordTimer");

            base.ClosePopup();
        }

        private void SetUI()
        {
            if(null == this._recordData)
            {
                Debug.LogError("[KingdomReplayInfoPopup] SetUI, RecordData is Null...");
                return;
            }


            // Expects at least two users: element 0 fills the left panel and element 1 fills the
            // right one.
            ReplayUserData leftReplayUserData = this._recordData.userList[0];
            ReplayUserData rightReplayUserData = this._recordData.userList[1];
            this._leftNick.text = leftReplayUserData.nick;
            this._rightNick.text = rightReplayUserData.nick;

            // The left panel shows the allies' camp-destroy count and the right panel shows the
            // enemies'; the tile scores below follow the same split.
            this._leftScore.text = this._recordData.alliesCampDestroyCount.ToString();
            this._rightScore.text = this._recordData.enemiesCampDestroyCount.ToString();
            switch(this._winnerTeamColor)
            {
                case TeamColor.Blue:
                    this._leftWinLose.spriteName = this.WinIconName;
                    this._rightWinLose.spriteName = this.LoseIconName;
                    break;
                case TeamColor.Red:
                    this._leftWinLose.spriteName = this.LoseIconName;
                    this._rightWinLose.spriteName = this.WinIconName;

                    break;
                case TeamColor.NONE:
                    this._leftWinLose.spriteName = this.DrawIconName;
                    this._rightWinLose.spriteName = this.DrawIconName;
                    break;
            }
            this._leftTileScore.text = this._recordData.alliesTileScore.ToString();
            this._rightTileScore.text = this._recordData.enemiesTileScore.ToString();
            this._leftLevel.text = leftReplayUserData.level.ToString();
            this._rightLevel.text = rightReplayUserData.level.ToString();

            // The user list is copied into a new List before conversion. Element 0 and element 1
            // of the result drive the left and right decks.
            List<ReplayUserData> tempReplayUserDataList = new List<ReplayUserData>();
            for(int i = 0; i < this._recordData.userList.Count; ++i)
            {
                tempReplayUserDataList.Add(this._recordData.userList[i]);
            }


            List<UserData> tempUserDataList = FENNODEXUtil.MakeInGameUserDataList(tempReplayUserDataList);

            Dictionary<int, DeckInfoItem>.Enumerator leftEnumerator = this._leftUnitCards.GetEnumerator();
            CardData tempCardData = null;
            // Each key is used as a deck slot; an empty slot yields whatever
            // GetCardBySlotInOrderDeck returns, and tapping it is caught in CardSlotSelectEvent.
            while (leftEnumerator.MoveNext())
            {
                tempCardData = tempUserDataList[0].inGameUserData.inGameDeckData.GetCardBySlotInOrderDeck(leftEnumerator.Current.Key);

                leftEnumerator.Current.Value.SetData(tempCardData, DeckInfoItem.CardInfoItemType.kNone);
                leftEnumerator.Current.Value.SetCardInfoGaugeParentActive(false);
                // A fresh delegate is built for every slot on each SetData call.
                leftEnumerator.Current.Value.SetSlotEventDelegate(new EventDelegate(new EventDelegate.Callback(CardSlotSelectEvent)));
            }

            Dictionary<int, DeckInfoItem>.Enumerator rightEnumerator = this._rightUnitCards.GetEnumerator();
            while (rightEnumerator.MoveNext())
            {
                tempCardData = tempUserDataList[1].inGameUserData.inGameDeckData.GetCardBySlotInOrderDeck(rightEnumerator.Current.Key);

                rightEnumerator.Current.Value.SetData(tempCardData, DeckInfoItem.CardInfoItemType.kNone);
                rightEnumerator.Current.Value.SetCardInfoGaugeParentActive(false);
                rightEnumerator.Current.Value.SetSlotEventDelegate(new EventDelegate(new EventDelegate.Callback(CardSlotSelectEvent)));
            }
        }

        /// <summary>
        /// Plays no replay; it shows UI string 16 as a toast with the failure sound.
        /// </summary>
        private void ReplayWatch()
        {
            FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
        }

        /// <summary>
        /// Reads the tapped item from DeckInfoItem.current; a slot with no card logs an error and
        /// opens nothing.
        /// </summary>
        private void CardSlotSelectEvent()
        {
            DeckInfoItem deckInfoItem = DeckInfoItem.current;
            CardData targetCardData = deckInfoItem.cardData;
            if(null == targetCardData)
            {
                Debug.LogError("[KingdomReplayInfoPopup] CardSlotSelectEvent, currentCardData is null");
                return;
            }


            UserCardInfoPopup userCardInfoPopup = PopupBase.GetPopup<UserCardInfoPopup>(UIPopupNo.kUserCardInfoPopupWithoutButton);
            // The card popup is opened before its data is set, and it uses the info type so that
            // it shows no action buttons.
            userCardInfoPopup.OpenPopup(true, false);
            userCardInfoPopup.SetData(targetCardData, DeckInfoItem.CardInfoItemType.kInfo);
        }

        /// <summary>
        /// Updates the label at once, then every 60 seconds, using one cached wait object. For
        /// example, a record 90 minutes old passes a 1 h 30 min TimeSpan to
        /// GetDisplayElapsedTimeString.
        /// </summary>
        private IEnumerator RecordTimer()
        {
            WaitForSeconds wait = YieldUtil.GetWaitForSeconds(60f);


            TimeSpan tempTime;
            while (true)
            {
                tempTime = (DateTime.UtcNow - this._recordTime);

                this._timeLabel.text = FENNODEXUtil.GetDisplayElapsedTimeString(tempTime);

                yield return wait;
            }
        }
    }
}
