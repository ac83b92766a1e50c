/*
 * Ladder tiers in two numbered blocks, a show block from zero and a league block from one hundred.
 */
using QUADABEX;

namespace QUADABEX
{
    public enum LadderTier
    {
        NONE,
        Prologue,
        Show1,
        Show2,
        Show3,
        Show4,
        Show5,
        Show6,
        Show7,
        Show8,
        Show9,
        Show10,
        Show11,
        Show12,
        Show13,
        Show14,
        Show15,
        EndShow,
        /// <summary>
        /// Explicit 100 restarts numbering: NONE through EndShow are 0–17, League1 through
        /// EndLeague are 100–110.
        /// </summary>
        League1 = 100,
        League2,
        League3,
        League4,
        League5,
        League6,
        League7,
        League8,
        League9,
        League10,
        EndLeague,
    }
}
