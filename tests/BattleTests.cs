using QUADABEX;
using Xunit;

/// <summary>
/// The battle field's set-up from the shipped tables: the stage a tier plays on and the line
/// geometry both sides share, and the unit timings the battle reads in place of the prefabs.
/// </summary>
public class BattleTests
{
    [Fact]
    public void StageOfATierGivesLinesThatBothSidesSeeMirrored()
    {
        StageManager stage = GSingleton<StageManager>.instance;
        stage.InitStage((int)LadderTier.Prologue);

        Assert.Equal(3, stage.lineCount);
        int tileCount = stage.GetTileCount(LineType.Middle);
        Assert.Equal(stage.curStageData.tileCountList[1], tileCount);

        // The other side's first tile is this side's last, at the far end of the line.
        Assert.Equal(tileCount - 1, stage.ReverseTileNo(LineType.Middle, 0));
        int farEnd = stage.GetLineLimitPosition(LineType.Middle, true);
        Assert.Equal(farEnd, stage.ConvertUnitPositionFromTileNo(true, LineType.Middle, 0, 0));
        Assert.Equal(stage.ConvertUnitPositionFromTileNo(false, LineType.Middle, tileCount - 1, 0), farEnd);

        // A summon two tiles in, pushed forward, lands where the other side sees it mirrored.
        int allyPosition = stage.ConvertUnitPositionFromTileNo(false, LineType.Middle, 2, 300);
        int enemyPosition = stage.ConvertUnitPositionFromTileNo(true, LineType.Middle, 2, 300);
        Assert.Equal(2 * stage.convertTileSize + 300, allyPosition);
        Assert.Equal(farEnd - allyPosition, enemyPosition);
        Assert.Equal(allyPosition, stage.ConvertToEnemyPosition(LineType.Middle, enemyPosition));
    }

    [Fact]
    public void UnitTimingsComeFromTheShippedSheet()
    {
        UnitControllerData castle = StorageUnit.instance.GetUnitControllerData(1);
        Assert.NotNull(castle);
        Assert.NotNull(castle.addCampData);
        Assert.True(castle.attackAnimationTime > 0f);
        Assert.Empty(castle.attackMultiTriggerTimeList);

        UnitControllerData melee = StorageUnit.instance.GetUnitControllerData(11);
        Assert.Null(melee.addCampData);
        Assert.Empty(melee.attackBulletMoveTypeList);
        Assert.Equal(BulletMoveType.Forward, StorageUnit.instance.GetUnitControllerData(12).attackBulletMoveTypeList[0]);

        Assert.Null(StorageUnit.instance.GetUnitControllerData(999));
    }
}
