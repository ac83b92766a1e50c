using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Plunder battle's card pick after the result: the offered cards are the view's parts (1 and
    /// on, each an InGameCard), and the winner's tap on one sends the pick. The server's reply to
    /// the pick closes the view, as does the end of the pick time: plunderModeCardSelectTime
    /// seconds past the result's end time, both on the server's clock. Then the battle goes on to
    /// its result.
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

            Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(gameObject);
            GameObject part;
            for (int i = 0; i < _cardList.Count; ++i)
            {
                if (parts.TryGetValue(i + 1, out part))
                {
                    part.GetComponentInChildren<InGameCard>().SetData(_cardList[i], _isWin ? PickCard : (EventDelegate.Callback)null);
                }
            }
        }

        private void PickCard()
        {
            ((MultiBattleManager)BattleController.instance.battleManager).RequestPlunderCard(UIButton.current.GetComponent<InGameCard>().cardData.tableNo);
        }

        private void Update()
        {
            if (_endCallback == null || BattleController.instance.battleManager == null)
            {
                return;
            }

            MultiBattleManager multiBattleManager = (MultiBattleManager)BattleController.instance.battleManager;
            // GameResult.EndTime is in milliseconds since the Unix epoch, as the battle clock converts it.
            long endTimeTicks = multiBattleManager.battleTimer.ConvertMakeTime((long)(_endCheckTime + TableInitTable.GetData(1).plunderModeCardSelectTime * 1000));
            if (multiBattleManager.plunderSelectData.isSelectComplete == false && multiBattleManager.battleTimer.GetServerTimeTicks() < endTimeTicks)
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
