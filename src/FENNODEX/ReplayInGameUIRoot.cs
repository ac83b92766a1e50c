using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// UI root of the ReplayInGame scene: the start, timer and score views of a battle, and the
    /// replay menu (key 201), which opens when the replay reaches its recorded result.
    /// </summary>
    public class ReplayInGameUIRoot : InGameUIRootBase
    {
        protected override void Initialize()
        {
            base.Initialize();

            OpenBattleStartView();

            if (_inGameUIList.ContainsKey((int)UIInGameViewNo.kReplayMenu))
            {
                _inGameUIList[(int)UIInGameViewNo.kReplayMenu].gameObject.SetActive(false);
            }

            (MonoSingleton<BattleController>.instance.battleManager as ReplayBattleManager).replayGameResultCallBack = OpenReplayResult;
        }

        private void OpenReplayResult(GameResult result, int alliesScore, int enemiesScore, int alliesCampCheckCount, int enemiesCampCheckCount)
        {
            if (_inGameUIList.ContainsKey((int)UIInGameViewNo.kReplayMenu))
            {
                _inGameUIList[(int)UIInGameViewNo.kReplayMenu].gameObject.SetActive(true);
            }
        }
    }
}
