using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Preset chat categories; NONE, 0, means no category has been picked.
    /// </summary>
    public enum FixedChattingType
    {
        NONE, // 0
        Greeting, // 안녕
        Answer, // 대답
        Achievement, // 업적
        Request, // 도와줘
        Emoticon // 이모티콘
    }
}
