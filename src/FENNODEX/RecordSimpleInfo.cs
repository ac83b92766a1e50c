/*
 * Carries a ReplayData into a record-room row and draws it. RecordSimpleData wraps the replay for
 * the list. RecordSimpleInfo reads its recordData to pick a result sprite, split the users into
 * owner and opponent, and fill in the nicknames, destroyed-camp counts and points. The opponent
 * found there is kept in _enemyUserData, and both the nickname button's menu and its profile
 * button depend on it. Watching is handed back to the caller, with the row's RecordSimpleData,
 * through the action set by SetWatchButtonClickAction.
 */
using System;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// One of the player's recorded battles for the record room.
    /// </summary>
    public class RecordSimpleData : DataStructBase
    {
        private ReplayData _replayData = null;
        public ReplayData replayData { get { return _replayData; } }

        public RecordSimpleData(ReplayData replayData_)
        {
            _replayData = replayData_;
        }
    }

    /// <summary>
    /// A recorded battle's entry: the result, both players with their destroyed camps, the points
    /// won or lost, and a watch button. Tapping the opponent opens a small menu with their
    /// profile.
    /// </summary>
    public class RecordSimpleInfo : SimpleInfoBase
    {
        /// <summary>
        /// These are sprite names set on the result UISprite according to recordData.result. Any
        /// result other than Win or Lose shows the draw sprite.
        /// </summary>
        private const string WIN_SPRITE_NAME = "victory_img_text";
        private const string LOSE_SPRITE_NAME = "defeat_img_rext";
        private const string DRAW_SPRITE_NAME = "draw_txt";

        private enum Parts
        {
            kResultSprite = 1,
            kAlliesNickLabel = 2,
            kEnemiesNickButton = 3,
            kAlliesScoreLabel = 4,
            kEnemiesScoreLabel = 5,
            kAcquiredPointLabel = 6,
            kWatchButton = 10,
            kEnemyMenu = 20,
        }

        private enum EnemyMenuParts
        {
            kProfileButton = 1,
        }

        private UISprite _resultSprite = null;
        private UILabel _alliesNickLabel = null;
        private UILabel _enemiesNickLabel = null;
        private UILabel _alliesScoreLabel = null;
        private UILabel _enemiesScoreLabel = null;
        private UILabel _acquiredPointLabel = null;
        private GameObject _enemyMenu = null;

        private RecordSimpleData _recordSimpleData = null;
        private ReplayUserData _enemyUserData = null;
        private Action<RecordSimpleData> _watchButtonClickAction = null;

        protected override void OnInitialize()
        {
            _resultSprite = GetPart<UISprite>(Parts.kResultSprite);
            _alliesNickLabel = GetPart<UILabel>(Parts.kAlliesNickLabel);
            // The opponent's nickname is on a label under the nickname button. The part is fetched
            // as a GameObject, and the first UILabel found on it or its children is used.
            _enemiesNickLabel = GetPart<GameObject>(Parts.kEnemiesNickButton).GetComponentInChildren<UILabel>();
            _alliesScoreLabel = GetPart<UILabel>(Parts.kAlliesScoreLabel);
            _enemiesScoreLabel = GetPart<UILabel>(Parts.kEnemiesScoreLabel);
            _acquiredPointLabel = GetPart<UILabel>(Parts.kAcquiredPointLabel);
            _enemyMenu = GetPart<GameObject>(Parts.kEnemyMenu);

            // The same part is fetched again as a UIButton to hook the click that toggles the
            // opponent menu.
            EventDelegate.Add(GetPart<UIButton>(Parts.kEnemiesNickButton).onClick, EnemyButtonClick);
            EventDelegate.Add(GetPart<UIButton>(Parts.kWatchButton).onClick, WatchButtonClick);
            // The profile button is found by key 1 among the menu's own children, not through
            // GetPart.
            EventDelegate.Add(TREE.GetChildList<UIButton>(_enemyMenu)[(int)EnemyMenuParts.kProfileButton].onClick, EnemyProfileButtonClick);
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            // Rows are reused for different records, so a menu left open by the previous record is
            // closed before the new data is read.
            DeactiveEnemyMenu();

            _recordSimpleData = data as RecordSimpleData;
            // Reset before the record is read, so a row without record data has no opponent, and
            // the menu and profile button do nothing.
            _enemyUserData = null;
            RecordData recordData = _recordSimpleData == null ? null : _recordSimpleData.replayData.recordData;
            if (recordData == null)
            {
                return;
            }

            // The record's owner is the player; the other user is the opponent.
            ReplayUserData alliesUserData = null;
            // If more than one user is not the owner, the last one enumerated becomes the
            // opponent. If no user matches the owner, the player's nickname shows empty.
            foreach (ReplayUserData userData in recordData.userList.Values)
            {
                if (userData.userNo == recordData.owner)
                {
                    alliesUserData = userData;
                }
                else
                {
                    _enemyUserData = userData;
                }
            }

            switch (recordData.result)
            {
                case GameResult.Win:
                    _resultSprite.spriteName = WIN_SPRITE_NAME;
                    break;
                case GameResult.Lose:
                    _resultSprite.spriteName = LOSE_SPRITE_NAME;
                    break;
                default:
                    _resultSprite.spriteName = DRAW_SPRITE_NAME;
                    break;
            }

            _alliesNickLabel.text = alliesUserData == null ? string.Empty : alliesUserData.nick;
            _enemiesNickLabel.text = _enemyUserData == null ? string.Empty : _enemyUserData.nick;
            _alliesScoreLabel.text = recordData.alliesCampDestroyCount.ToString();
            _enemiesScoreLabel.text = recordData.enemiesCampDestroyCount.ToString();
            _acquiredPointLabel.text = recordData.acquiredPoint.ToString();
        }

        public void SetWatchButtonClickAction(Action<RecordSimpleData> watchButtonClickAction)
        {
            _watchButtonClickAction = watchButtonClickAction;
        }

        public void DeactiveEnemyMenu()
        {
            if (_enemyMenu != null)
            {
                _enemyMenu.SetActive(false);
            }
        }

        private void WatchButtonClick()
        {
            if (_watchButtonClickAction != null && _recordSimpleData != null)
            {
                _watchButtonClickAction(_recordSimpleData);
            }
        }

        private void EnemyButtonClick()
        {
            // Toggles the menu. An open menu closes, and a closed one opens only when an opponent
            // is known.
            _enemyMenu.SetActive(_enemyMenu.activeSelf == false && _enemyUserData != null);
        }

        private void EnemyProfileButtonClick()
        {
            // The menu closes before the request, even when no opponent is set.
            DeactiveEnemyMenu();
            if (_enemyUserData == null)
            {
                return;
            }

            // The profile popup opens and receives its data only when the callback runs with the
            // fetched ProfileData.
            GSingleton<GameInfoNetManager>.instance.RequestAnotherUserInfo(_enemyUserData.userNo, (ProfileData profileData) =>
            {
                ProfilePopup profilePopup = PopupBase.GetPopup<ProfilePopup>(UIPopupNo.kProfilePopup);
                profilePopup.OpenPopup(true, true, true);
                profilePopup.SetProfileData(profileData);
            });
        }
    }
}
