using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Plunder battle's card pick after the result: the offered cards are shown until the pick
    /// time (battle seconds) is over, then the battle goes on to its result.
    /// </summary>
    public class InGameUIPlunderSelect : InGameUIBase
    {
        private double _endCheckTime;
        private BattleModeType _battleMode;
        private bool _isWin;
        private List<CardData> _cardList;
        private System.Action _endCallback;

        protected override void OnInitialize()
        {
        }

        public void OpenView()
        {
            gameObject.SetActive(true);
        }

        public void SetData(double endCheckTime, BattleModeType battleMode, bool isWin, List<CardData> cardList, System.Action endCallback)
        {
            _endCheckTime = endCheckTime;
            _battleMode = battleMode;
            _isWin = isWin;
            _cardList = cardList;
            _endCallback = endCallback;
        }

        private void Update()
        {
            if (_endCallback == null || BattleController.instance.battleManager == null)
            {
                return;
            }

            if (BattleController.instance.battleManager.battleTimer.playTimeSecond < _endCheckTime)
            {
                return;
            }

            System.Action endCallback = _endCallback;
            _endCallback = null;
            gameObject.SetActive(false);
            endCallback();
        }
    }
}
