/*
 * Blink colours, with None as 0 and Red as 1.
 */
using QUADABEX;

namespace QUADABEX
{
    public enum BlinkColorType
    {
        None,
        Red
    }
}
