/*
 * Drives whole training battles headlessly, with no frames drawn, and checks how they end.
 * StartTraining does the set-up in a fixed order: tutorial position, battle mode and AI, then the
 * stage, and only then the battle manager. It hooks the result callback before LoadingComplete,
 * and the mana rates are read from the stage just loaded. After that, a test moves the battle only
 * through Step, which feeds a hand-kept clock to the battle timer and runs one frame. The tests
 * observe the battle through the result the callback captures, the play state, the field unit list
 * and the player's mana.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FENNODEX;
using Protocol;
using QUADABEX;
using UnityEngine;
using Xunit;

/// <summary>
/// A training battle run as the SingleInGame scene's field root joins it (stage, battle manager,
/// loading with the field's draw callbacks, mana rates, placements), stepped through
/// BattleController by the player loop with the battle clock set by hand.
/// </summary>
[Collection("Tables")]
public class BattleRunTests : IDisposable
{
    /// <summary>
    /// Eight card table numbers, 11 to 15 with 11 to 13 repeated, given to LoadingComplete as the
    /// player's deck; FirstCardInHand reads slot 0 of that deck's order.
    /// </summary>
    private static readonly List<int> Deck = new List<int>() { 11, 12, 13, 14, 15, 11, 12, 13 };

    /// <summary>
    /// Battle time kept by the test: set to UtcNow just before LoadingComplete and moved only by
    /// Step, so a run does not depend on how fast the machine is.
    /// </summary>
    private DateTime _clock;
    /// <summary>
    /// Stays NONE until the manager's gameResultCallBack fires; the tests read it only after the
    /// play state has reached GAME_RESULT.
    /// </summary>
    private GameResult _result = GameResult.NONE;

    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so the player loop is
    /// reset before and after every test.
    /// </summary>
    public BattleRunTests()
    {
        PlayerLoop.Reset();
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
    }

    /// <summary>
    /// Returns the manager as SingleBattleManager; the cast throws if
    /// SetBattleManager(PlayMode.SINGLE) leaves a different manager type in BattleController.
    /// </summary>
    private SingleBattleManager StartTraining()
    {
        int section15 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData)
            .GetTutorialStartTableNo(TutorialSkipType.Section15);
        MonoSingleton<TutorialProcessInfo>.instance.SetCurrentTutorialTableNo(section15);
        StorageBattle.instance.SetBattleModeType(BattleModeType.Training);
        StorageBattle.instance.SetAIData(1, string.Empty);

        GSingleton<StageManager>.instance.InitStage((int)LadderTier.Prologue);
        BattleController.instance.SetBattleManager(PlayMode.SINGLE);
        SingleBattleManager manager = (SingleBattleManager)BattleController.instance.battleManager;
        // Keeps only the result and drops the end time, points, gold and mode, which no test here
        // checks.
        manager.gameResultCallBack = (result, endTime, ladderPoint, shopItemNo, tilePoint, gold, battleMode) => _result = result;
        _clock = DateTime.UtcNow;
        // The five draw callbacks are empty, so nothing is placed or shown; only the deck, the
        // last argument, reaches the battle.
        manager.LoadingComplete((unit, resourceName, offset, isRandPosY) => { }, (isAlly, spawnType, summonType, line, tileNo) => { },
            (line, scoreTiles, fixedTiles) => { }, (line, tileNo, direction) => { }, (line, tileNo, direction) => { }, Deck);
        TableStageData stage = GSingleton<StageManager>.instance.curStageData;
        manager.SetBattleMana(stage.increaseMana, stage.burningIncreaseMana);
        manager.SetPlacementUnitList();
        return manager;
    }

    /// <summary>
    /// Moves the battle clock on and plays one frame.
    /// </summary>
    private void Step(SingleBattleManager manager, double seconds)
    {
        // Twenty calls of Step(manager, 0.1) move the battle timer by 2 seconds of play, however
        // long the frames take in real time.
        _clock = _clock.AddSeconds(seconds);
        manager.battleTimer.SetClientSyncTime(_clock);
        PlayerLoop.Step();
    }

    private static CardData FirstCardInHand()
    {
        return StorageBattle.instance.GetMyUserData().inGameUserData.inGameDeckData.GetCardBySlotInOrderDeck(0);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void TrainingBattleWithSummonsRunsToItsResult(int seed)
    {
        // Fixing UnityEngine.Random's seed makes each InlineData case a repeatable battle.
        UnityEngine.Random.InitState(seed);
        SingleBattleManager manager = StartTraining();
        InGameUserData me = StorageBattle.instance.GetMyUserData().inGameUserData;

        manager.selectedCardData = FirstCardInHand();
        float manaBefore = me.mana;
        Assert.True(manager.RequestSummon(LineType.Middle, 1));
        // The opening summon must succeed and take exactly the card's table summon cost, read back
        // through the same selectedCardData.
        Assert.Equal(manaBefore - TableCard.GetSummonCost(manager.selectedCardData.tableNo), me.mana);

        bool summoned = false;
        // Standard error is captured so that logged exceptions fail the test; the finally block
        // puts the old writer back even if a frame throws.
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            // At most 19,999 frames of 0.1 s, about 2,000 s of battle time; if the result never
            // comes, the loop runs out and the GAME_RESULT assertion below fails.
            for (int frame = 1; frame < 20000 && manager.playState != PlayState.GAME_RESULT; ++frame)
            {
                // The player goes on playing the first card of the hand, a line at a time.
                if (frame % 30 == 0)
                {
                    manager.selectedCardData = FirstCardInHand();
                    // The lane cycles through LineType 1, 2, 3: frame 30 gives 30/30%3+1 = 2,
                    // frame 60 gives 3, frame 90 gives 1; the return value is ignored, because
                    // mana may not cover the card yet.
                    manager.RequestSummon((LineType)(frame / 30 % 3 + 1), 1);
                }
                Step(manager, 0.1);
                foreach (InGameSummonDataBase unit in manager.fieldUnitList.Values)
                {
                    // Latches: it becomes true once any allied Unit-type summon is on the field in
                    // any frame, and later deaths cannot reset it.
                    summoned |= unit.isAlly && unit.summonType == UnitSummonType.Unit;
                }
            }
        }
        finally
        {
            Console.SetError(error);
        }

        Assert.DoesNotContain("Exception:", log.ToString());

        Assert.True(summoned);
        Assert.Equal(PlayState.GAME_RESULT, manager.playState);

        // §6.3: destroyed placement lines first, then tile stars, else a draw.
        int enemiesDestroyed = manager.GetPlacementDestroyedCount(StorageBattle.instance.enemiesTeamDirection);
        int alliesDestroyed = manager.GetPlacementDestroyedCount(StorageBattle.instance.alliesTeamDirection);
        int alliesStars = manager.GetStarCount(StorageBattle.instance.alliesTeamDirection);
        int enemiesStars = manager.GetStarCount(StorageBattle.instance.enemiesTeamDirection);
        // For example, 2 enemy placements destroyed against 1 allied gives Win whatever the stars;
        // 0 against 0 with 3 stars each gives Draw.
        GameResult expected = enemiesDestroyed > alliesDestroyed ? GameResult.Win
            : enemiesDestroyed < alliesDestroyed ? GameResult.Lose
            : alliesStars > enemiesStars ? GameResult.Win
            : alliesStars < enemiesStars ? GameResult.Lose : GameResult.Draw;
        Assert.Equal(expected, _result);
    }

    [Fact]
    public void SummonWithoutEnoughManaIsRefused()
    {
        SingleBattleManager manager = StartTraining();
        InGameUserData me = StorageBattle.instance.GetMyUserData().inGameUserData;
        // The battle runs one frame before mana is set to 0, and the refused request must leave it
        // at exactly 0.
        Step(manager, 0.1);
        me.SetManaValue(0f);

        manager.selectedCardData = FirstCardInHand();
        Assert.False(manager.RequestSummon(LineType.Middle, 1));
        Assert.Equal(0f, me.mana);

        // Two seconds later no allied unit may be on the field, so the refused request left
        // nothing waiting to spawn.
        Step(manager, 2.0);
        foreach (InGameSummonDataBase unit in manager.fieldUnitList.Values)
        {
            Assert.False(unit.isAlly && unit.summonType == UnitSummonType.Unit);
        }
    }

    [Fact]
    public void DestroyedCampEndsTheBattleForTheOtherSide()
    {
        SingleBattleManager manager = StartTraining();
        // Half a second of play before the loop, so the camps and guardians are on the field;
        // otherwise the NotNull check on the enemy camp fails.
        Step(manager, 0.5);

        InGameObjDataBase enemyCamp = null;
        foreach (InGameSummonDataBase unit in manager.fieldUnitList.Values)
        {
            // Camps and guardians stand on their line's tiles (the stage's tile width allows it).
            Assert.InRange(unit.curPositionX, 0, GSingleton<StageManager>.instance.GetLineLimitPosition(unit.curLine, true));
            if (unit.summonType == UnitSummonType.Camp && unit.isAlly == false)
            {
                enemyCamp = unit as InGameObjDataBase;
            }
        }

        Assert.NotNull(enemyCamp);
        // The enemy camp dies outside the normal damage path; one more frame must be enough for
        // the battle to reach its result and call it a Win.
        enemyCamp.ForceDead();
        Step(manager, 0.1);

        Assert.Equal(PlayState.GAME_RESULT, manager.playState);
        Assert.Equal(GameResult.Win, _result);
    }
}
