using QUADABEX;

/// <summary>
/// The stage of the current battle and the geometry of its lines. A line is a row of tiles; a
/// position on it is an integer X in thousandths of a field unit, with tile k's centre at
/// k * convertTileSize as the local player sees the field (his units walk toward larger X). The
/// other side numbers its tiles from its own end, so its tile k is this side's tile
/// (count - 1 - k), and its positions are mirrored around the line's middle.
/// </summary>
public class StageManager : GSingleton<StageManager>
{
    /// <summary>
    /// Position units in one field unit (as InGameSummonDataBase.curResourcePositionX divides).
    /// </summary>
    private const int POSITION_PER_FIELD_UNIT = 1000;

    private TableStageData _curStageData;

    public TableStageData curStageData { get { return _curStageData; } }

    /// <summary>
    /// Tile width in field units, as the stage table gives it. Camps stand 15 and guardians 25
    /// field units into their side's first tile (BattleManagerBase.UpdateUnitSpawnData), so a
    /// stage's tiles must be wider than 50 field units for them to stay on it.
    /// </summary>
    public int tileSize { get { return _curStageData.tileSize; } }

    /// <summary>
    /// Tile width in position units.
    /// </summary>
    public int convertTileSize { get { return _curStageData.tileSize * POSITION_PER_FIELD_UNIT; } }

    public int lineCount { get { return _curStageData.tileCountList.Count; } }

    /// <summary>
    /// Stage rows are numbered by ladder tier.
    /// </summary>
    public void InitStage(int tier)
    {
        _curStageData = TableStage.GetData(tier);
        if (_curStageData == null)
        {
            Debug.LogError("[StageManager] InitStage, no stage for tier " + tier);
        }
    }

    public int GetTileCount(LineType line)
    {
        return _curStageData.tileCountList[(int)line - 1];
    }

    /// <summary>
    /// Where units stop on a line: the last tile's centre on the far (right) side, the first
    /// tile's centre on the near side.
    /// </summary>
    public int GetLineLimitPosition(LineType line, bool isRight)
    {
        return isRight ? (GetTileCount(line) - 1) * convertTileSize : 0;
    }

    /// <summary>
    /// The position of a summon on a tile, offset forward by offsetPosX; tileNo is counted from
    /// the summoner's own end.
    /// </summary>
    public int ConvertUnitPositionFromTileNo(bool isEnemy, LineType line, int tileNo, int offsetPosX)
    {
        int position = tileNo * convertTileSize + offsetPosX;
        return isEnemy ? ConvertToEnemyPosition(line, position) : position;
    }

    /// <summary>
    /// The same place seen from the other end of the line.
    /// </summary>
    public int ConvertToEnemyPosition(LineType line, int position)
    {
        return GetLineLimitPosition(line, true) - position;
    }

    public int ReverseTileNo(LineType line, int tileNo)
    {
        return GetTileCount(line) - 1 - tileNo;
    }

    /// <summary>
    /// The distance (in field units) over which a bullet takes its unit's damage trigger time:
    /// one tile.
    /// </summary>
    public float GetBulletSpeedStandardDistance()
    {
        return tileSize;
    }

    /// <summary>
    /// The X of a line's first tile in the field, so that the line is centred.
    /// </summary>
    public float GetLineStartPosition(LineType line)
    {
        return -(GetTileCount(line) - 1) * tileSize * 0.5f;
    }
}
