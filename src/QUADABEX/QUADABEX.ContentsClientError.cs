using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Errors found on the client before a request is sent. NONE, 0, means no error.
    /// </summary>
    public enum ContentsClientError
    {
        NONE, // 0
        /// <summary>
        /// The named errors 1 to 9 each cover one kind of shortage or limit.
        /// </summary>
        GoldError, // 골드가 없는 에러
        CandyError, // 캔디가 없는 에러
        TileBoosterError, // 타일이 없는 에러
        FreeBoosterError, // 부스터가 없는 에러
        LVError, // 레벨이 낮은 에러
        NotEnoughCard, //  카드 부족 에러
        /// <summary>
        /// Raised when more emoticons are picked than allowed.
        /// </summary>
        LimitEmoticon, //  이모티콘 선택 오수의 제한
        SummonCostNotEnough, // 소환 코스트 부족
        FreeBoosterHugeError, // 부스터가 없는 에러
        /// <summary>
        /// Generic codes start here at 10. The text code after each entry is the numeric value
        /// minus 9, zero-padded: ClientErrorCode00000 is 10 and maps to E_903_0001.
        /// </summary>
        ClientErrorCode00000, // E_903_0001
        ClientErrorCode00001, // E_903_0002
        ClientErrorCode00002, // E_903_0003
        ClientErrorCode00003, // E_903_0004
        ClientErrorCode00004, // E_903_0005
        ClientErrorCode00005, // E_903_0006
        ClientErrorCode00006, // E_903_0007
        ClientErrorCode00007, // E_903_0008
        ClientErrorCode00008, // E_903_0009
        ClientErrorCode00009, // E_903_0010
        ClientErrorCode00010, // E_903_0011
        ClientErrorCode00011, // E_903_0012
        ClientErrorCode00012, // E_903_0013
        ClientErrorCode00013, // E_903_0014
        ClientErrorCode00014, // E_903_0015
        ClientErrorCode00015, // E_903_0016
        ClientErrorCode00016, // E_903_0017
        ClientErrorCode00017, // E_903_0018
        ClientErrorCode00018, // E_903_0019
        ClientErrorCode00019, // E_903_0020
        ClientErrorCode00020, // E_903_0021
        ClientErrorCode00021, // E_903_0022
        ClientErrorCode00022, // E_903_0023
        ClientErrorCode00023, // E_903_0024
        ClientErrorCode00024, // E_903_0025
        /// <summary>
        /// Last code is 35, matching E_903_0026; new codes go after it so existing mappings stay
        /// valid.
        /// </summary>
        ClientErrorCode00025, // E_903_0026
    }
}
