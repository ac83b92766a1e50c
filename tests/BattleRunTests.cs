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
    private static readonly List<int> Deck = new List<int>() { 11, 12, 13, 14, 15, 11, 12, 13 };

    private DateTime _clock;
    private GameResult _result = GameResult.NONE;

    public BattleRunTests()
    {
        PlayerLoop.Reset();
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
    }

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
        manager.gameResultCallBack = (result, endTime, ladderPoint, shopItemNo, tilePoint, gold, battleMode) => _result = result;
        _clock = DateTime.UtcNow;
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
        UnityEngine.Random.InitState(seed);
        SingleBattleManager manager = StartTraining();
        InGameUserData me = StorageBattle.instance.GetMyUserData().inGameUserData;

        manager.selectedCardData = FirstCardInHand();
        float manaBefore = me.mana;
        Assert.True(manager.RequestSummon(LineType.Middle, 1));
        Assert.Equal(manaBefore - TableCard.GetSummonCost(manager.selectedCardData.tableNo), me.mana);

        bool summoned = false;
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            for (int frame = 1; frame < 20000 && manager.playState != PlayState.GAME_RESULT; ++frame)
            {
                // The player goes on playing the first card of the hand, a line at a time.
                if (frame % 30 == 0)
                {
                    manager.selectedCardData = FirstCardInHand();
                    manager.RequestSummon((LineType)(frame / 30 % 3 + 1), 1);
                }
                Step(manager, 0.1);
                foreach (InGameSummonDataBase unit in manager.fieldUnitList.Values)
                {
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
        Step(manager, 0.1);
        me.SetManaValue(0f);

        manager.selectedCardData = FirstCardInHand();
        Assert.False(manager.RequestSummon(LineType.Middle, 1));
        Assert.Equal(0f, me.mana);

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
        enemyCamp.ForceDead();
        Step(manager, 0.1);

        Assert.Equal(PlayState.GAME_RESULT, manager.playState);
        Assert.Equal(GameResult.Win, _result);
    }

    /// <summary>
    /// Saves a replay of a training battle's set-up (both sides' decks and camps, one summon a
    /// side) and plays it back through ReplayBattleManager, clocked by the player loop's frame time.
    /// </summary>
    [Fact]
    public void SavedReplayUnitsPlayBack()
    {
        StartTraining();
        ReplayData replay = SaveReplayOfTraining();

        PlayerLoop.Reset();
        StorageReplay.instance.SetPlayBattleReplayData(replay);
        BattleController.instance.SetBattleManager(PlayMode.REPLAY);
        ReplayBattleManager manager = (ReplayBattleManager)BattleController.instance.battleManager;
        GSingleton<StageManager>.instance.InitStage((int)replay.battleData.roomStageTier);
        manager.LoadingComplete((unit, resourceName, offset, isRandPosY) => { }, (isAlly, spawnType, summonType, line, tileNo) => { },
            (line, scoreTiles, fixedTiles) => { }, (line, tileNo, direction) => { }, (line, tileNo, direction) => { }, null);
        TableStageData stage = GSingleton<StageManager>.instance.curStageData;
        manager.SetBattleMana(stage.increaseMana, stage.burningIncreaseMana);
        manager.SetPlacementUnitList();

        HashSet<int> summonedTables = new HashSet<int>();
        for (int frame = 0; frame < 90; ++frame)
        {
            PlayerLoop.Step();
            foreach (InGameSummonDataBase unit in manager.fieldUnitList.Values)
            {
                if (unit.summonType != UnitSummonType.Camp && unit.summonType != UnitSummonType.Guardian)
                {
                    summonedTables.Add(unit.tableUnitData.no);
                }
            }
        }

        foreach (List<ReplayUnitSpawnData> spawns in replay.battleData.unitSpawnDataList.Values)
        {
            int cardTableNo = spawns[0].cardTableNo;
            Assert.Contains(TableCard.GetData(cardTableNo).unitLinkList[0], summonedTables);
        }
        Assert.Equal(PlayState.PLAYING, manager.playState);
    }

    private static ReplayData SaveReplayOfTraining()
    {
        Dictionary<int, ReplayUserData> users = new Dictionary<int, ReplayUserData>();
        Dictionary<int, List<ReplayCampData>> camps = new Dictionary<int, List<ReplayCampData>>();
        Dictionary<int, List<ReplayUnitSpawnData>> spawns = new Dictionary<int, List<ReplayUnitSpawnData>>();
        UserData[] sides = { StorageBattle.instance.GetMyUserData(), StorageBattle.instance.GetEnemiesList()[0] };
        for (int index = 0; index < sides.Length; ++index)
        {
            InGameUserData inGame = sides[index].inGameUserData;
            Protocol.User user = new Protocol.User() { UserNo = sides[index].userNo, Nick = "side" + index, Level = 1, Tier = (int)LadderTier.Prologue,
                Team = inGame.teamDirection, Cards = new List<Protocol.Card>() };
            foreach (CardData card in inGame.inGameDeckData.cardListInDeck)
            {
                user.Cards.Add(new Protocol.Card() { CardNo = card.cardNo, TableNo = card.tableNo, Level = card.level, Qty = 1 });
            }
            users.Add(index, new ReplayUserData(user, null, BattleModeType.Training));

            List<ReplayCampData> campList = new List<ReplayCampData>();
            for (int i = 0; i < inGame.placementUnitList.Count; ++i)
            {
                Unit unit = inGame.placementUnitList[i];
                campList.Add(new ReplayCampData((LineType)(i + 1), unit.TableNo, unit.Level, unit.UnitLinkStat, unit.SummonType));
            }
            camps.Add(index, campList);

            // One summon a side, a second and a half into the battle.
            spawns.Add(index, new List<ReplayUnitSpawnData>() { new ReplayUnitSpawnData(TimeSpan.TicksPerSecond * 3 / 2, LineType.Middle, 1, inGame.inGameDeckData.cardListInDeck[index].tableNo) });
        }

        List<Line> noTiles = new List<Line>();
        ReplayBattleData battle = new ReplayBattleData();
        battle.SetMana(10f);
        battle.SetSeedID(84);
        battle.SetRoomStageTier(LadderTier.Prologue);
        battle.SetLineData(noTiles, noTiles, noTiles, noTiles);
        battle.SetCampData(camps);
        battle.SetUnitSpawnDataList(spawns);

        RecordData record = new RecordData();
        record.SetOwner(sides[0].userNo);
        record.SetBattleMode(BattleModeType.Training);
        record.SetBattleResult(GameResult.Draw);
        record.SetUserList(users);

        ReplayData replay = new ReplayData();
        replay.SetRecordData(record);
        replay.SetBattleData(battle);
        return replay;
    }
}
