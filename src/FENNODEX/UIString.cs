namespace FENNODEX
{
    /// <summary>
    /// Row numbers of the UI string table (1001_UIString) by message, for the messages code names
    /// by their old message ids.
    /// </summary>
    public class UIString
    {
        public enum EtcMessageID
        {
            /// <summary>
            /// The title that error popups use.
            /// </summary>
            WARNING = 405,
            B16_NOT_NETWORK = 1100,
            B16_CHECK_URL_GOOGLEPLAY = 1101,
        }

        public enum ShopMessageID
        {
            /// <summary>
            /// The confirm button text.
            /// </summary>
            B04_20 = 311,
        }
    }

    /// <summary>
    /// Row numbers of the UI string table (1001_UIString) for the card info attack lines.
    /// </summary>
    public enum UIStringKey
    {
        CARD_INFO_ATTACK_POSSIBLE_UNIT = 1102,
        CARD_INFO_ATTACK_IMPOSSIBLE_UNIT = 1103,
        CARD_INFO_ATTACK_POSSIBLE_FLYING_UNIT = 1104,
        CARD_INFO_ATTACK_IMPOSSIBLE_FLYING_UNIT = 1105,
        CARD_INFO_ATTACK_POSSIBLE_BUILDING = 1106,
        CARD_INFO_ATTACK_IMPOSSIBLE_BUILDING = 1107,
        CARD_INFO_ATTACK_TYPE_CAN_GROUND = 1108,
        CARD_INFO_ATTACK_TYPE_CAN_FLYING = 1109,
    }
}
