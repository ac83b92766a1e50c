/*
 * Card frames, with NONE as 0 and Ben10 as 1.
 */
using QUADABEX;

namespace QUADABEX
{
    public enum CardFrameType
    {
        NONE, // 0
        Ben10, // 벤 텐
    }
}
