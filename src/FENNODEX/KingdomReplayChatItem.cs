/*
 * Shows a finished kingdom battle replay as a chat entry: two player panels, each with a nickname,
 * a destroyed-camp count, a tile score and a win or lose icon, or a draw marker instead of the
 * icons. Initialize looks up the child objects by index from the base class's _parts and hooks up
 * the two buttons. SetData then pulls the record from the replay message and SetUI fills the
 * panels, so Initialize has to run first. The watch button only shows a toast with a failure
 * sound, and the info button opens a popup with the same record and the winning team.
 */
using QUADABEX;

using UnityEngine;


namespace FENNODEX
{
    public class KingdomReplayChatItem : BaseChatItem
    {
        /// <summary>
        /// Indices into _parts; the UserInfoParts indices apply to each user panel's own child
        /// list.
        /// </summary>
        private enum KingdomReplayChatParts
        {
            WatchButton = 21,
            LeftUserParent = 31,
            RightUserParent = 32,
            DrawObject = 33,
            InfoButton = 61,
        }

        private enum UserInfoParts
        {
            NickName = 1,
            Score = 2,
            WinLose = 3,
            TileScore = 4,
        }

        private readonly string WinIconName = "victory_img_text";
        private readonly string LoseIconName = "defeat_img_rext";

        private UIButton _watchBtn;

        private UILabel _leftUserNick;
        private UILabel _leftUserScore;
        private UISprite _leftUserWinLose;
        private UILabel _leftUserTileScore;

        private UILabel _rightUserNick;
        private UILabel _rightUserScore;
        private UISprite _rightUserWinLose;
        private UILabel _rightUserTileScore;

        private GameObject _drawObj;

        private UIButton _infoBtn;

        private RecordData _recordData;

        /// <summary>
        /// The as cast gives null when the message is of another type, and SetData then fails on
        /// that null before reaching SetUI.
        /// </summary>
        private KingdomReplayMessageData replayMessageData { get { return _messageData as KingdomReplayMessageData; } }

        public override void Initialize()
        {
            base.Initialize();

            _watchBtn = _parts[(int)KingdomReplayChatParts.WatchButton].GetComponent<UIButton>();
            EventDelegate.Add(_watchBtn.onClick, ReplayWatch);

            var leftUserObjectList = TREE.GetChildList<GameObject>(_parts[(int)KingdomReplayChatParts.LeftUserParent]);
            _leftUserNick = leftUserObjectList[(int)UserInfoParts.NickName].GetComponent<UILabel>();
            _leftUserScore = leftUserObjectList[(int)UserInfoParts.Score].GetComponent<UILabel>();
            _leftUserWinLose = leftUserObjectList[(int)UserInfoParts.WinLose].GetComponent<UISprite>();
            _leftUserTileScore = leftUserObjectList[(int)UserInfoParts.TileScore].GetComponent<UILabel>();

            var rightUserObjectList = TREE.GetChildList<GameObject>(_parts[(int)KingdomReplayChatParts.RightUserParent]);
            _rightUserNick = rightUserObjectList[(int)UserInfoParts.NickName].GetComponent<UILabel>();
            _rightUserScore = rightUserObjectList[(int)UserInfoParts.Score].GetComponent<UILabel>();
            _rightUserWinLose = rightUserObjectList[(int)UserInfoParts.WinLose].GetComponent<UISprite>();
            _rightUserTileScore = rightUserObjectList[(int)UserInfoParts.TileScore].GetComponent<UILabel>();

            _drawObj = _parts[(int)KingdomReplayChatParts.DrawObject];

            _infoBtn = _parts[(int)KingdomReplayChatParts.InfoButton].GetComponent<UIButton>();
            EventDelegate.Add(_infoBtn.onClick, ReplayDataInfoPopupOpen);
        }

        public override void SetData(ChatMessageData messageData)
        {
            base.SetData(messageData);

            _recordData = replayMessageData.replayRecordData;

            SetUI();
        }

        void SetUI()
        {
            // A null record leaves every label and icon as it was.
            if (_recordData == null)
            {
                QUADABEX.Debug.LogError("[KingdomReplayChatItem] SetUI, RecordData is Null...");
                return;
            }

            // The first user is drawn on the left and paired with the allies counts below, the
            // second on the right with the enemies counts; the list needs at least two users.
            ReplayUserData leftUserData = _recordData.userList[0];
            ReplayUserData rightUserData = _recordData.userList[1];

            _leftUserNick.text = leftUserData.nick;
            _rightUserNick.text = rightUserData.nick;

            _leftUserScore.text = _recordData.alliesCampDestroyCount.ToString();
            _rightUserScore.text = _recordData.enemiesCampDestroyCount.ToString();

            // Blue makes the left user the winner and Red the right user, while NONE shows the
            // draw object and hides both icons; any other value leaves the draw object and icons
            // as they were.
            switch (replayMessageData.winTeamColor)
            {
                case TeamColor.Blue:
                    _drawObj.SetActive(false);

                    _leftUserWinLose.gameObject.SetActive(true);
                    _leftUserWinLose.spriteName = WinIconName;

                    _rightUserWinLose.gameObject.SetActive(true);
                    _rightUserWinLose.spriteName = LoseIconName;
                    break;

                case TeamColor.Red:
                    _drawObj.SetActive(false);

                    _leftUserWinLose.gameObject.SetActive(true);
                    _leftUserWinLose.spriteName = LoseIconName;

                    _rightUserWinLose.gameObject.SetActive(true);
                    _rightUserWinLose.spriteName = WinIconName;
                    break;

                case TeamColor.NONE:
                    _drawObj.SetActive(true);

                    _leftUserWinLose.gameObject.SetActive(false);
                    _rightUserWinLose.gameObject.SetActive(false);
                    break;
            }

            _leftUserTileScore.text = _recordData.alliesTileScore.ToString();
            _rightUserTileScore.text = _recordData.enemiesTileScore.ToString();
        }

        void ReplayWatch()
        {
            // No replay plays here; the button only shows a UI string from the table and plays a
            // failure sound.
            FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(16),
                "Sound/Se/", "failure_sound");
        }

        void ReplayDataInfoPopupOpen()
        {
            KingdomReplayInfoPopup popup = PopupBase.GetPopup<KingdomReplayInfoPopup>(UIPopupNo.kKingdomReplayInfoPopup);
            popup.OpenDefaultPopup();
            // SetData runs after OpenDefaultPopup and takes the winning team from the message
            // rather than from the record.
            popup.SetData(_recordData, replayMessageData.winTeamColor);
        }
    }
}
