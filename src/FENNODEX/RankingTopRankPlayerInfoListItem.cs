/*
 * Shows one PlayerRankingData in five labels found among the object's children, and forwards
 * clicks to an action supplied by the caller. Both public setters run Initialize first, so they
 * may be called in either order and before any other setup. Initialize looks the labels up once,
 * and it wires the click handler only if the object itself carries a UIButton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// A fixed ranking slot (a top rank or the user's own row). Without data the slot shows
    /// dashes and a click does nothing; with data a click hands the player's number to the
    /// action set.
    /// </summary>
    public class RankingTopRankPlayerInfoListItem : MonoBehaviour
    {
        private enum Parts
        {
            kRankLabel = 1,
            kNickNameLabel = 2,
            kLevelLabel = 3,
            kKingdomNameLabel = 4,
            kScoreLabel = 5,
        }

        private UILabel _rankLabel = null;
        private UILabel _nickNameLabel = null;
        private UILabel _levelLabel = null;
        private UILabel _kingdomNameLabel = null;
        private UILabel _scoreLabel = null;

        private PlayerRankingData _playerRankingData = null;
        private Action<ulong> _listItemClickAction = null;

        /// <summary>
        /// Guards Initialize, so the labels are looked up and the click handler is added only on
        /// the first call.
        /// </summary>
        private bool _isInitialize = false;

        private void Initialize()
        {
            if (_isInitialize)
            {
                return;
            }

            // Children are keyed by number, and indexing a missing key throws
            // KeyNotFoundException, so the slot needs children with all five keys.
            Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(gameObject);
            _rankLabel = parts[(int)Parts.kRankLabel].GetComponent<UILabel>();
            _nickNameLabel = parts[(int)Parts.kNickNameLabel].GetComponent<UILabel>();
            _levelLabel = parts[(int)Parts.kLevelLabel].GetComponent<UILabel>();
            _kingdomNameLabel = parts[(int)Parts.kKingdomNameLabel].GetComponent<UILabel>();
            _scoreLabel = parts[(int)Parts.kScoreLabel].GetComponent<UILabel>();

            // Without a UIButton the slot only displays data, and ListItemClick is never reached.
            UIButton button = GetComponent<UIButton>();
            if (button != null)
            {
                EventDelegate.Add(button.onClick, ListItemClick);
            }

            _isInitialize = true;
        }

        public void SetListItemClickAction(Action<ulong> listItemClickAction)
        {
            Initialize();
            _listItemClickAction = listItemClickAction;
        }

        public void SetData(PlayerRankingData playerRankingData)
        {
            Initialize();
            _playerRankingData = playerRankingData;

            // Null data is the empty slot: every label gets "-". Because _playerRankingData is now
            // null, a later click is ignored.
            if (_playerRankingData == null)
            {
                _rankLabel.text = "-";
                _nickNameLabel.text = "-";
                _levelLabel.text = "-";
                _kingdomNameLabel.text = "-";
                _scoreLabel.text = "-";
                return;
            }

            _rankLabel.text = _playerRankingData.rank.ToString();
            _nickNameLabel.text = _playerRankingData.nickName;
            _levelLabel.text = _playerRankingData.level.ToString();
            // Kingdom number 0 is no kingdom.
            _kingdomNameLabel.text = (_playerRankingData.kingdomNo == 0) ? "-" : _playerRankingData.kingdomName;
            _scoreLabel.text = Util.GetPriceStringFromValue(_playerRankingData.score);
        }

        private void ListItemClick()
        {
            if (_playerRankingData == null || _listItemClickAction == null)
            {
                return;
            }

            // Only the userNo leaves the slot. The action is read at click time, so replacing it
            // through SetListItemClickAction takes effect on the next click.
            _listItemClickAction(_playerRankingData.userNo);
        }
    }
}
