/*
 * Fixed chat kinds, with NONE 0, Level 1, World 2, Trophy 3.
 */
using QUADABEX;

namespace QUADABEX
{
    public enum FixedChatType
    {
        NONE, // 0
        Level,
        World,
        Trophy, // 트로피
    }
}
