using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// A chat entry in ChattingListViewer. Its parts are its children keyed by number: the
    /// backboard whose height spaces the list, the sender's nickname, how long ago it was sent and
    /// the message, each optional. Kinds with more parts derive from it and number theirs from 10
    /// on; the kingdom's system entries (join, leave, promote...) are this class as it is.
    /// </summary>
    public class BaseChatItem : MonoBehaviour
    {
        private enum BaseParts
        {
            kBackboard = 1,
            kNickNameLabel = 2,
            kTimeLabel = 3,
            kMessageLabel = 10,
        }

        protected Dictionary<int, GameObject> _parts = null;
        protected ChatMessageData _messageData = null;

        private UIWidget _backboard = null;
        private UILabel _nickNameLabel = null;
        private UILabel _timeLabel = null;
        private UILabel _messageLabel = null;
        private int _backboardBaseHeight = 0;
        private int _messageLabelBaseHeight = 0;

        public ChatMessageData messageData { get { return _messageData; } }

        public ulong messageSequence { get { return _messageData == null ? 0 : _messageData.sequence; } }

        public virtual void Initialize()
        {
            _parts = TREE.GetChildList<GameObject>(gameObject);
            _backboard = TREE.GetPart<UIWidget>(_parts, (int)BaseParts.kBackboard);
            _nickNameLabel = TREE.GetPart<UILabel>(_parts, (int)BaseParts.kNickNameLabel);
            _timeLabel = TREE.GetPart<UILabel>(_parts, (int)BaseParts.kTimeLabel);
            _messageLabel = TREE.GetPart<UILabel>(_parts, (int)BaseParts.kMessageLabel);

            if (_backboard != null)
            {
                _backboardBaseHeight = _backboard.height;
            }
            if (_messageLabel != null)
            {
                _messageLabelBaseHeight = _messageLabel.height;
            }
        }

        public bool HasObject(int key)
        {
            return _parts != null && _parts.ContainsKey(key);
        }

        /// <summary>
        /// Null is accepted and only stored; the kinds that derive from this check it after.
        /// </summary>
        public virtual void SetData(ChatMessageData messageData)
        {
            _messageData = messageData;
            if (_messageData == null)
            {
                return;
            }

            if (_nickNameLabel != null)
            {
                _nickNameLabel.text = _messageData.nickName;
            }
            if (_messageLabel != null)
            {
                _messageLabel.text = _messageData.message;
            }

            UpdateItem();
        }

        /// <summary>
        /// The entry's height in the list; an entry without a backboard takes none.
        /// </summary>
        public float GetBackboardHeight()
        {
            return _backboard == null ? 0f : _backboard.height;
        }

        /// <summary>
        /// Fits the backboard to the message: it grows or shrinks by as much as the message label
        /// did against the prefab.
        /// </summary>
        public void UpdateWidgets()
        {
            if (_backboard == null || _messageLabel == null)
            {
                return;
            }

            _backboard.height = _backboardBaseHeight + _messageLabel.height - _messageLabelBaseHeight;
        }

        /// <summary>
        /// While on, the entry refreshes itself once a second (how long ago it was sent, and what
        /// the kinds that derive from it keep current).
        /// </summary>
        public void SetUpdateCoroutine(bool isActive)
        {
            StopCoroutine("UpdateItemCoroutine");
            if (isActive && gameObject.activeInHierarchy)
            {
                StartCoroutine("UpdateItemCoroutine");
            }
        }

        private IEnumerator UpdateItemCoroutine()
        {
            while (true)
            {
                UpdateItem();
                yield return YieldUtil.GetWaitForSeconds(1f);
            }
        }

        protected virtual void UpdateItem()
        {
            if (_timeLabel == null || _messageData == null || _messageData.serverTime == null)
            {
                return;
            }

            System.TimeSpan elapsedTime = GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby) - _messageData.serverTime.Value;
            _timeLabel.text = FENNODEXUtil.GetDisplayElapsedTimeString(elapsedTime);
        }
    }
}
