using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// There is no NONE entry here, so the default value 0 is Compliment.
    /// </summary>
    public enum EmoticonType
    {
        Compliment,         // 칭찬의 말, 칭찬
        Sneer,              // 비웃기
        Hi,                 // 인사말
        Bye,                // 작별 인사
        Anger,              // 화남
        Provocation,        // 도발
        Sad,                // 슬픔
        Boring,             // 지루함
        /// <summary>
        /// Count equals the number of emoticons (8) and works as a loop bound or array size; keep
        /// it last.
        /// </summary>
        Count

    }
}
