/*
 * Integer child keys for the booster pack button's animation objects, which ContentsMainView finds
 * through TREE.GetChildList and toggles in SetBoosterPackState.
 */
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    public partial class ContentsMainView : ContentsUIBase
    {
        private enum BoosterPackBtnActionPart
        {
            Empty = 1,
            GetCompleteAction = 2,
            HasOpenAction = 3,

            BattleGetAction = 4,
            AttendanceGetAction = 5,
        }

        private enum BoosterPackParts
        {
            kPointValue = 1,
            kTimer = 3,
            kReady = 4,
        }
    }
}
