/*
 * Displays a plain chat message and, for kingdom-channel messages, a badge showing the sender's
 * kingdom member type. The badge sprite and label are optional children: Initialize fetches each
 * only when HasObject reports it, and SetData touches each only when present. The badge is filled
 * from the user data pool and shown only when that sender's kingdom data is found; otherwise it is
 * hidden, so a reused item drops an earlier badge.
 */
using UnityEngine;


namespace FENNODEX
{
    public class NormalChatItem : BaseChatItem
    {
        private enum NormalChatParts
        {
            kMessage = 10,
            kKingdomMemberTypeImage = 21,
            kKingdomMemberTypeLabel = 22
        }

        private UILabel _chatMessage;
        private UISprite _kingdomMemberTypeImageSprite;
        private UILabel _kingdomMemberTypeLabel;

        public override void Initialize()
        {
            base.Initialize();

            _chatMessage = _parts[(int)NormalChatParts.kMessage].GetComponent<UILabel>();

            // Either badge part may be absent, which leaves its field null.
            if (HasObject((int)NormalChatParts.kKingdomMemberTypeImage)) _kingdomMemberTypeImageSprite = _parts[(int)NormalChatParts.kKingdomMemberTypeImage].GetComponent<UISprite>();
            if (HasObject((int)NormalChatParts.kKingdomMemberTypeLabel)) _kingdomMemberTypeLabel = _parts[(int)NormalChatParts.kKingdomMemberTypeLabel].GetComponent<UILabel>();
        }

        public override void SetData(ChatMessageData messageData)
        {
            base.SetData(messageData);

            // The base class receives the null before this check, and afterwards the message label
            // keeps its previous text.
            if (messageData == null)
            {
                QUADABEX.Debug.LogError("[NormalChatItem] SetData, response.ChatNormal is Null");
                return;
            }

            _chatMessage.text = messageData.message;

            bool isActiveKingdomMemberType = false;

            // Only the KINGDOM target fills the badge; every other channel leaves
            // isActiveKingdomMemberType false, which hides it below.
            MessageProtocol.Target target = (MessageProtocol.Target)messageData.channel;
            switch (target)
            {
                case MessageProtocol.Target.KINGDOM:
                    {
                        UserData userData = GSingleton<UserDataPoolManager>.instance.GetUserData(messageData.userNo);

                        if (userData != null)
                        {
                            KingdomUserData kingdomUserData = userData.kingdomUserData;
                            if (kingdomUserData != null)
                            {
                                if (_kingdomMemberTypeImageSprite != null) _kingdomMemberTypeImageSprite.spriteName = FENNODEXUtil.GetKingdomMemberTypeLogoSpriteName(kingdomUserData.memberType);
                                if (_kingdomMemberTypeLabel != null) _kingdomMemberTypeLabel.text = FENNODEXUtil.GetKingdomUserMemberTypeName(kingdomUserData.memberType);

                                isActiveKingdomMemberType = true;
                            }
                        }
                        break;
                    }
            }

            if (_kingdomMemberTypeImageSprite != null) _kingdomMemberTypeImageSprite.gameObject.SetActive(isActiveKingdomMemberType);
            if (_kingdomMemberTypeLabel != null) _kingdomMemberTypeLabel.gameObject.SetActive(isActiveKingdomMemberType);
        }
    }
}
