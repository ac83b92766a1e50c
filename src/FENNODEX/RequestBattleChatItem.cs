/*
 * Shows a battle challenge posted in chat, with an accept button. SetData renders the message
 * either as a UI string template or as raw text, and it hides the button on the local user's own
 * posts. The button sends the challenge's mode, channel, token and sequence to the matchmaking
 * manager.
 */
using QUADABEX;

using UnityEngine;

using System;

namespace FENNODEX
{
    public class RequestBattleChatItem : BaseChatItem
    {
        private enum RequestChatParts
        {
            kMessage = 10,
            kRequestBattle = 21,
        }

        private UILabel _chatMessage;
        private UIButton _battleButton;

        private RequestBattleMessageData requesetBattleMessageData { get { return _messageData as RequestBattleMessageData; } }

        public override void Initialize()
        {
            base.Initialize();

            _chatMessage = _parts[(int)RequestChatParts.kMessage].GetComponent<UILabel>();

            _battleButton = _parts[(int)RequestChatParts.kRequestBattle].GetComponent<UIButton>();
            EventDelegate.Add(_battleButton.onClick, BattleAccept);
        }

        public override void SetData(ChatMessageData messageData)
        {
            base.SetData(messageData);

            if (messageData == null)
            {
                QUADABEX.Debug.LogError("[RequestBattleChatItem] SetData, messageData is Null");
                return;
            }

            int messageIndex = 0;
            // A numeric message is treated as a UI string id and formatted with the sender's
            // nickname as {0}, e.g. "120" uses UI string 120; any other text is shown as it is.
            if (int.TryParse(messageData.message, out messageIndex) == true)
            {
                _chatMessage.text = String.Format(TableUIString.GetUIString(messageIndex), messageData.nickName);
            }
            else
            {
                _chatMessage.text = messageData.message;
            }

            // Compared by user number, so the button is hidden for challenges the local user
            // posted.
            _battleButton.gameObject.SetActive(messageData.userNo != GSingleton<StorageUser>.instance.userNo);
        }

        void BattleAccept()
        {
            // The chat channel number is reused as the matchmaking target through a direct enum
            // cast.
            QUADABEX.MonoSingleton<MatchmakingManager>.instance.RequestCustomizedKingdomMatchAccept(requesetBattleMessageData.battleModeType, (MatchmakingProtocol.Target)requesetBattleMessageData.channel, requesetBattleMessageData.battleToken, requesetBattleMessageData.sequence);
        }
    }
}
