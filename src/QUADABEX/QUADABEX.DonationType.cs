/*
 * Donation targets, with NONE 0, Kingdom 1, Individual 2.
 */
using QUADABEX;

namespace QUADABEX
{
    public enum DonationType
    {
        NONE, // 0
        Kingdom, // 왕국
        Individual, // 개인
    }
}
