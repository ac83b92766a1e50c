/*
 * Holds ContentsMainView's shared state. BattlePageOpen writes the plunder fields and _battleMode,
 * and OpenView writes the gold limit data; CheckForStartBattle, PlunderBattlePossibleCheck and the
 * speech bubbles read them.
 */
using System;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    public partial class ContentsMainView : ContentsUIBase
    {
        EventData _plunderData = null;
        TableStageControlData _plunderBattleData = null;
        ShopItemLimitData _shopItemLimitData = null;

        DateTime _dailyGoldResetTime;
        int _dailyGoldLimitCount = 0;
        bool _isShowInGameWealthDirection = false;

        string _plunderLockMessage = string.Empty;
        BattleModeType _battleMode = BattleModeType.Ladder;
    }
}
