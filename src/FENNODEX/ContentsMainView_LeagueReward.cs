using QUADABEX;

namespace FENNODEX
{
    public partial class ContentsMainView : ContentsUIBase
    {
        /// <summary>
        /// The reward of the league season that ended; the battle page then shows the league's
        /// state without it.
        /// </summary>
        partial void RequestLeagueReward()
        {
            GSingleton<GameInfoNetManager>.instance.RequestLeagueReward(() =>
            {
                SetLeagueMode(_isLeagueMode);
                MonoSingleton<FixedUI>.instance.UpdateUIData();
            });
        }
    }
}
