/*
 * Tutorial identifiers numbered one after another from 1 to 19, with NONE = 0 as the default
 * value. Since every value is explicit, adding a member never renumbers the existing ones.
 */
namespace QUADABEX {
    public enum TutorialType {
        NONE = 0,
        TutorialStart = 1,
        BattleGuide = 2,
        BattleRuleGuide = 3,
        BattleResultGuide = 4,
        TutorialSkipStart = 5,
        FreeBoosterGuide = 6,
        BoosterGuide = 7,
        BattleDeckGuide = 8,
        CardChangeGuide = 9,
        CardUpgradeGuide = 10,
        NavigationGuide = 11,
        BattleStartNavigationGuide = 12,
        SpellStrategyGuide = 13,
        TileBoosterGuide = 14,
        RankingInfoGuide = 15,
        AchievementsGuide = 16,
        ShopGuide = 17,
        PlunderModeGuide = 18,
        KingdomGuide = 19,
    }
}
